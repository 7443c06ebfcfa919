// Stand-in for the Unity engine's Time: the clock of the frames that Engine runs (scaled and
// unscaled), with fixed steps for FixedUpdate.
namespace UnityEngine
{
	public sealed class Time
	{
		private static float timeValue;
		private static float deltaTimeValue;
		private static float fixedTimeValue;
		private static float realtime;
		private static bool inFixedStep;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;

		public static float time
		{
			get { return inFixedStep ? fixedTimeValue : timeValue; }
		}

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : deltaTimeValue; }
		}

		public static float fixedTime
		{
			get { return fixedTimeValue; }
		}

		public static float unscaledDeltaTime { get; private set; }

		public static int frameCount { get; private set; }

		public static float realtimeSinceStartup
		{
			get { return realtime; }
		}

		internal static void BeginFrame(float frameLength)
		{
			frameCount++;
			realtime += frameLength;
			unscaledDeltaTime = frameLength;
			deltaTimeValue = System.Math.Min(frameLength, maximumDeltaTime) * timeScale;
			timeValue += deltaTimeValue;
		}

		/// <summary>
		/// True while a fixed step is due by the frame's time; Time then reads the fixed clock.
		/// </summary>
		internal static bool NextFixedStep()
		{
			if (fixedDeltaTime <= 0f || fixedTimeValue + fixedDeltaTime > timeValue + 1e-5f)
			{
				inFixedStep = false;
				return false;
			}
			fixedTimeValue += fixedDeltaTime;
			inFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps()
		{
			inFixedStep = false;
		}
	}
}
