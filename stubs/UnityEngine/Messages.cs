// Stand-in for the Unity engine's message dispatch: SendMessage, BroadcastMessage and the
// engine's own messages (Awake, Update, ...) find their methods by reflection, public or private.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	internal static class Messages
	{
		private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> lifecycle = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		internal static MethodInfo FindLifecycle(Type type, string name, object value)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo method;
			lock (lifecycle)
			{
				if (!lifecycle.TryGetValue(key, out method))
				{
					method = FindMethod(type, name, value);
					lifecycle[key] = method;
				}
			}
			return method;
		}

		/// <summary>
		/// A method with no parameter, or with one the value can be passed to (any reference type
		/// for null); the most derived class's first.
		/// </summary>
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo withoutArgument = null;
				foreach (MethodInfo method in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (method.Name != name)
					{
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 1 && Accepts(parameters[0].ParameterType, value))
					{
						return method;
					}
					if (parameters.Length == 0)
					{
						withoutArgument = method;
					}
				}
				if (withoutArgument != null)
				{
					return withoutArgument;
				}
			}
			return null;
		}

		private static bool Accepts(Type parameterType, object value)
		{
			if (value == null)
			{
				return !parameterType.IsValueType;
			}
			return parameterType.IsInstanceOfType(value);
		}

		internal static void Send(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component component in go.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour == null || behaviour.destroyed)
					{
						continue;
					}
					MethodInfo method = FindMethod(behaviour.GetType(), methodName, value);
					if (method == null)
					{
						continue;
					}
					received = true;
					object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
					object result;
					try
					{
						result = method.Invoke(behaviour, args);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
						continue;
					}
					IEnumerator routine = result as IEnumerator;
					if (routine != null)
					{
						behaviour.StartCoroutine(routine);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}
}
