// Not Unity API: the stand-in engine's own scene list, lifecycle and frame loop. Unity runs these
// itself; here the start program and the tests drive them (RunFrames), as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Invocation
		{
			internal readonly string methodName;
			internal float due;
			internal readonly float repeatRate;

			internal Invocation(string methodName, float due, float repeatRate)
			{
				this.methodName = methodName;
				this.due = due;
				this.repeatRate = repeatRate;
			}
		}

		private sealed class PendingDestroy
		{
			internal Object target;
			internal float due;
		}

		private static readonly List<GameObject> scene = new List<GameObject>();
		private static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
		private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		private static readonly List<PendingDestroy> pendingDestroy = new List<PendingDestroy>();
		private static string pendingLevel;
		private static readonly object frameLock = new object();

		/// <summary>
		/// Raised when a level has loaded (the objects not kept with DontDestroyOnLoad are gone),
		/// before OnLevelWasLoaded. Scenes are not written: whoever plays the engine's part creates
		/// the level's objects here if it wants any.
		/// </summary>
		public static event Action<string> onLevelLoaded;

		/// <summary>
		/// The lock that a frame holds; another thread that drives the game takes it too.
		/// </summary>
		public static object FrameLock
		{
			get { return frameLock; }
		}

		internal static List<GameObject> SceneObjects()
		{
			return new List<GameObject>(scene);
		}

		/// <summary>
		/// Runs frames of the given unscaled length (Time.fixedDeltaTime when not given).
		/// </summary>
		public static void RunFrames(int count)
		{
			RunFrames(count, Time.fixedDeltaTime);
		}

		public static void RunFrames(int count, float frameLength)
		{
			for (int i = 0; i < count; i++)
			{
				lock (frameLock)
				{
					Frame(frameLength);
				}
			}
		}

		/// <summary>
		/// Runs frames until the given scaled time has passed.
		/// </summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds;
			int guard = 0;
			while (Time.time < end && guard++ < 100000)
			{
				RunFrames(1);
			}
		}

		/// <summary>
		/// Destroys at once every object in the scene but those given (with their children) and
		/// those kept with DontDestroyOnLoad, and clears the input, as an empty level load would.
		/// </summary>
		public static void ClearScene(params GameObject[] keep)
		{
			lock (frameLock)
			{
				HashSet<GameObject> kept = new HashSet<GameObject>();
				foreach (GameObject go in keep)
				{
					if (go != null)
					{
						kept.Add(go.transform.root.gameObject);
					}
				}
				foreach (GameObject go in SceneObjects())
				{
					if (go.transform.parent == null && !kept.Contains(go) && !go.keptOnLoad && !go.destroyed)
					{
						DestroyNow(go);
					}
				}
				pendingDestroy.Clear();
				pendingLevel = null;
				Input.Clear();
				GUI.Clear();
			}
		}

		/// <summary>
		/// Sends OnApplicationPause to every active behaviour, as when the app goes to or comes from
		/// the background.
		/// </summary>
		public static void ApplicationPause(bool paused)
		{
			lock (frameLock)
			{
				CallAll("OnApplicationPause", paused);
			}
		}

		private static void Frame(float frameLength)
		{
			Time.BeginFrame(frameLength);
			Input.BeginFrame();
			foreach (MonoBehaviour behaviour in pendingStart.ToArray())
			{
				if (pendingStart.Contains(behaviour) && Runs(behaviour))
				{
					pendingStart.Remove(behaviour);
					Call(behaviour, "Start", null);
				}
			}
			while (Time.NextFixedStep())
			{
				CallAll("FixedUpdate", null);
				WakeCoroutines(CoroutineRunner.Wake.FixedUpdate);
			}
			Time.EndFixedSteps();
			CallAll("Update", null);
			WakeCoroutines(CoroutineRunner.Wake.Frame);
			RunInvocations();
			Animation.AdvanceAll(Time.deltaTime);
			AudioSource.AdvanceAll(Time.deltaTime);
			CallAll("LateUpdate", null);
			GUI.BeginPass();
			// In this stub OnGUI runs once per frame. Unity calls it at least twice per frame,
			// once for each GUI event such as layout and repaint.
			CallAll("OnGUI", null);
			GUI.EndPass();
			WakeCoroutines(CoroutineRunner.Wake.EndOfFrame);
			foreach (PendingDestroy pending in pendingDestroy.ToArray())
			{
				if (pending.due <= Time.time)
				{
					pendingDestroy.Remove(pending);
					DestroyNow(pending.target);
				}
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				FinishLoadLevel(level);
			}
		}

		private static bool Runs(MonoBehaviour behaviour)
		{
			return !behaviour.destroyed && behaviour.enabledValue && behaviour.owner.inScene && behaviour.owner.activeInHierarchy;
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
			{
				foreach (Component component in go.components)
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null)
					{
						list.Add(behaviour);
					}
				}
			}
			return list;
		}

		private static void CallAll(string message, object argument)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (Runs(behaviour) && !pendingStart.Contains(behaviour))
				{
					Call(behaviour, message, argument);
				}
			}
		}

		/// <summary>
		/// Calls one of the engine's messages if the behaviour's class has it. An exception is
		/// logged (LogType.Exception) and the frame goes on, as in Unity.
		/// </summary>
		internal static void Call(MonoBehaviour behaviour, string message, object argument)
		{
			MethodInfo method = Messages.FindLifecycle(behaviour.GetType(), message, argument);
			if (method == null)
			{
				return;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { argument };
			try
			{
				object result = method.Invoke(behaviour, args);
				// Any message that returns an IEnumerator is started as a coroutine in this stub.
				// Unity does this for Start, but for Update, FixedUpdate and LateUpdate it reports
				// an error instead.
				IEnumerator routine = result as IEnumerator;
				if (routine != null && !behaviour.destroyed)
				{
					behaviour.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		private static void WakeCoroutines(CoroutineRunner.Wake phase)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.destroyed || !behaviour.owner.activeInHierarchy)
				{
					continue;
				}
				foreach (CoroutineRunner runner in behaviour.coroutines.ToArray())
				{
					runner.Advance(phase);
				}
			}
		}

		private static void RunInvocations()
		{
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				foreach (Invocation invocation in behaviour.invocations.ToArray())
				{
					if (behaviour.destroyed || invocation.due > Time.time || !behaviour.invocations.Contains(invocation))
					{
						continue;
					}
					if (invocation.repeatRate > 0f)
					{
						invocation.due += invocation.repeatRate;
					}
					else
					{
						behaviour.invocations.Remove(invocation);
					}
					MethodInfo method = Messages.FindMethod(behaviour.GetType(), invocation.methodName, null);
					if (method == null)
					{
						Debug.LogError("Trying to Invoke method: " + behaviour.GetType().Name + "." + invocation.methodName + " couldn't be called.");
						continue;
					}
					try
					{
						method.Invoke(behaviour, null);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
				}
			}
		}

		/// <summary>
		/// Puts objects built outside the scene (GameObject.CreatePrefab) into it together, as a
		/// scene load does: every object is in the scene before the first Awake.
		/// </summary>
		public static void AddScene(params GameObject[] roots)
		{
			lock (frameLock)
			{
				List<GameObject> added = new List<GameObject>();
				foreach (GameObject root in roots)
				{
					if (!root.inScene)
					{
						MarkInScene(root, added);
					}
				}
				foreach (GameObject each in added)
				{
					if (each.activeInHierarchy)
					{
						AwakeAndEnable(each);
					}
				}
			}
		}

		internal static void AddToScene(GameObject go)
		{
			if (go.inScene)
			{
				return;
			}
			List<GameObject> added = new List<GameObject>();
			MarkInScene(go, added);
			foreach (GameObject each in added)
			{
				if (each.activeInHierarchy)
				{
					AwakeAndEnable(each);
				}
			}
		}

		private static void MarkInScene(GameObject go, List<GameObject> added)
		{
			go.inScene = true;
			scene.Add(go);
			added.Add(go);
			foreach (Transform child in go.transform.children)
			{
				MarkInScene(child.gameObject, added);
			}
		}

		private static void RemoveFromScene(GameObject go)
		{
			go.inScene = false;
			scene.Remove(go);
			foreach (Transform child in go.transform.children)
			{
				RemoveFromScene(child.gameObject);
			}
		}

		private static void AwakeAndEnable(GameObject go)
		{
			foreach (Component component in go.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && !behaviour.destroyed && go.activeInHierarchy)
				{
					AwakeAndEnable(behaviour);
				}
			}
		}

		private static void AwakeAndEnable(MonoBehaviour behaviour)
		{
			if (awoken.Add(behaviour))
			{
				Call(behaviour, "Awake", null);
				if (behaviour.destroyed)
				{
					return;
				}
				pendingStart.Add(behaviour);
			}
			if (behaviour.enabledValue && behaviour.owner.activeInHierarchy)
			{
				Call(behaviour, "OnEnable", null);
			}
		}

		internal static void ComponentAdded(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && component.owner.inScene && component.owner.activeInHierarchy)
			{
				AwakeAndEnable(behaviour);
			}
		}

		internal static void EnabledChanged(Behaviour behaviour, bool enabled)
		{
			MonoBehaviour mono = behaviour as MonoBehaviour;
			if (mono == null || !mono.owner.inScene || !mono.owner.activeInHierarchy || !awoken.Contains(mono))
			{
				return;
			}
			Call(mono, enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			if (!go.inScene)
			{
				return;
			}
			List<GameObject> affected = new List<GameObject>();
			CollectActiveChange(go, affected);
			foreach (GameObject each in affected)
			{
				if (active)
				{
					AwakeAndEnable(each);
					continue;
				}
				foreach (Component component in each.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && !behaviour.destroyed)
					{
						if (behaviour.enabledValue && awoken.Contains(behaviour))
						{
							Call(behaviour, "OnDisable", null);
						}
						behaviour.StopAllCoroutines();
					}
				}
			}
		}

		private static void CollectActiveChange(GameObject go, List<GameObject> affected)
		{
			affected.Add(go);
			foreach (Transform child in go.transform.children)
			{
				if (child.gameObject.activeSelfValue)
				{
					CollectActiveChange(child.gameObject, affected);
				}
			}
		}

		internal static void ParentChanged(GameObject go, bool wasActive)
		{
			GameObject root = go.transform.root.gameObject;
			if (root.inScene && !go.inScene)
			{
				AddToScene(go);
				return;
			}
			if (!root.inScene && go.inScene)
			{
				RemoveFromScene(go);
				return;
			}
			if (go.inScene && wasActive != go.activeInHierarchy)
			{
				HierarchyActiveChanged(go, go.activeInHierarchy);
			}
		}

		internal static void QueueDestroy(Object target, float delay)
		{
			PendingDestroy pending = new PendingDestroy();
			pending.target = target;
			pending.due = Time.time + delay;
			pendingDestroy.Add(pending);
		}

		internal static void DestroyNow(Object target)
		{
			if (target.destroyed)
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go != null)
			{
				// The whole hierarchy is disabled before any of its components is destroyed.
				go.SetActive(false);
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component component in go.components.ToArray())
				{
					if (!(component is Transform))
					{
						DestroyComponent(component);
					}
				}
				go.transform.destroyed = true;
				go.destroyed = true;
				if (go.transform.parent != null)
				{
					go.transform.SetParentKeepLocal(null);
				}
				scene.Remove(go);
				go.inScene = false;
				return;
			}
			Component comp = target as Component;
			if (comp is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (comp != null)
			{
				DestroyComponent(comp);
			}
			else
			{
				target.destroyed = true;
			}
		}

		private static void DestroyComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && awoken.Contains(behaviour))
			{
				if (behaviour.enabledValue && behaviour.owner.activeInHierarchy && behaviour.owner.inScene)
				{
					Call(behaviour, "OnDisable", null);
				}
				Call(behaviour, "OnDestroy", null);
			}
			if (behaviour != null)
			{
				behaviour.StopAllCoroutines();
				behaviour.invocations.Clear();
				awoken.Remove(behaviour);
				pendingStart.Remove(behaviour);
			}
			component.destroyed = true;
			component.owner.components.Remove(component);
		}

		internal static void LoadLevel(string name)
		{
			pendingLevel = name;
		}

		private static void FinishLoadLevel(string name)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (go.transform.parent == null && !go.keptOnLoad && !go.destroyed)
				{
					DestroyNow(go);
				}
			}
			Application.SetLoadedLevel(name);
			if (onLevelLoaded != null)
			{
				onLevelLoaded(name);
			}
			CallAll("OnLevelWasLoaded", Application.loadedLevel);
		}

	}
}
