// Stand-in for the Unity engine's coroutines and yield instructions: null waits a frame,
// WaitForSeconds scaled time, WaitForFixedUpdate the next fixed step; a yielded IEnumerator or
// Coroutine runs to its end first; a WWW waits until it is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal CoroutineRunner runner;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	internal sealed class CoroutineRunner
	{
		internal enum Wake { Now, Frame, FixedUpdate, EndOfFrame }

		private readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly IEnumerator root;
		internal readonly Coroutine handle = new Coroutine();
		internal readonly string methodName;
		internal bool finished;
		private Wake waitFor = Wake.Now;
		private int resumeFrame;
		private float resumeTime;
		private Coroutine waitCoroutine;
		private WWW waitWWW;

		internal CoroutineRunner(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			stack.Push(routine);
			handle.runner = this;
			string typeName = routine.GetType().Name;
			// Any routine whose type name starts with '<' gets the text up to the first '>' as its
			// name. Other routines get a null name, and StopCoroutine(string) never matches them.
			if (typeName.StartsWith("<") && typeName.IndexOf('>') > 1)
			{
				methodName = typeName.Substring(1, typeName.IndexOf('>') - 1);
			}
		}

		internal void Stop()
		{
			finished = true;
			owner.coroutines.Remove(this);
		}

		private bool Ready(Wake phase)
		{
			if (phase == Wake.Now)
			{
				return true;
			}
			if (waitFor != phase)
			{
				return false;
			}
			if (phase != Wake.Frame)
			{
				return Time.frameCount >= resumeFrame;
			}
			if (waitCoroutine != null)
			{
				return waitCoroutine.runner.finished;
			}
			if (waitWWW != null)
			{
				return waitWWW.isDone;
			}
			return Time.frameCount >= resumeFrame && Time.time >= resumeTime;
		}

		/// <summary>
		/// Resumes the routine if what it waits for has come in this phase of the frame.
		/// </summary>
		internal void Advance(Wake phase)
		{
			if (finished || !Ready(phase))
			{
				return;
			}
			waitCoroutine = null;
			waitWWW = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (finished)
				{
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					stack.Push(nested);
					continue;
				}
				resumeFrame = Time.frameCount + 1;
				resumeTime = 0f;
				waitFor = Wake.Frame;
				if (yielded is WaitForSeconds)
				{
					resumeFrame = Time.frameCount;
					resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
				}
				else if (yielded is WaitForFixedUpdate)
				{
					waitFor = Wake.FixedUpdate;
					resumeFrame = Time.frameCount;
				}
				else if (yielded is WaitForEndOfFrame)
				{
					waitFor = Wake.EndOfFrame;
					resumeFrame = Time.frameCount;
				}
				else if (yielded is Coroutine)
				{
					waitCoroutine = (Coroutine)yielded;
				}
				else if (yielded is WWW)
				{
					waitWWW = (WWW)yielded;
				}
				return;
			}
			Stop();
		}
	}
}
