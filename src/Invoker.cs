using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A named event set up in the inspector: firing it calls each of its listeners.
/// </summary>
[Serializable]
public class Invoker
{
	/// <summary>
	/// One target method to call when the invoker fires: a message sent to the target object, or,
	/// with no target, a static method of the named class.
	/// </summary>
	[Serializable]
	public class Listener
	{
		public GameObject target;
		public string staticClassName = string.Empty;
		public string methodName = string.Empty;

		MethodInfo staticMethod;

		/// <summary>
		/// Finds the static callback, its overload without parameters, once; a listener with a target
		/// needs nothing found.
		/// </summary>
		public void Initialise()
		{
			if (staticMethod != null || target != null || staticClassName == string.Empty || methodName == string.Empty)
			{
				return;
			}
			Type type = Type.GetType(staticClassName);
			if (type != null)
			{
				staticMethod = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			}
		}

		/// <summary>
		/// A message carries the first parameter, as SendMessage takes one value; a static callback
		/// gets them all. An unbound listener logs an error, so a missing connection shows when the
		/// event is tested.
		/// </summary>
		public void Fire(string invokerName, bool debugInvoker, object[] parameters)
		{
			if (target != null && methodName != string.Empty)
			{
				if (debugInvoker)
				{
					Debug.Log(invokerName + ": sending " + methodName + " to " + target.name + ".");
				}
				if (parameters != null && parameters.Length > 0)
				{
					target.SendMessage(methodName, parameters[0], SendMessageOptions.RequireReceiver);
				}
				else
				{
					target.SendMessage(methodName, SendMessageOptions.RequireReceiver);
				}
				return;
			}

			Initialise();
			if (staticMethod != null)
			{
				if (debugInvoker)
				{
					Debug.Log(invokerName + ": calling " + staticClassName + "." + methodName + ".");
				}
				staticMethod.Invoke(null, staticMethod.GetParameters().Length == 0 ? null : parameters);
				return;
			}

			Debug.LogError(invokerName + ": a listener is not bound to a target or a static method (" + staticClassName + "." + methodName + ").");
		}
	}

	public string name;
	public bool readOnlyName;
	public bool debugInvoker;
	public Listener[] listeners = new Listener[0];

	public Invoker(string name, bool readOnlyName)
	{
		this.name = name;
		this.readOnlyName = readOnlyName;
	}

	/// <summary>
	/// Called after loading, when the static callbacks can be found; a listener not yet
	/// initialised finds its callback when it first fires.
	/// </summary>
	public void InitialiseInvokers()
	{
		if (listeners == null)
		{
			return;
		}
		for (int i = 0; i < listeners.Length; i++)
		{
			listeners[i].Initialise();
		}
	}

	/// <summary>
	/// An invoker with no listeners is valid and does nothing.
	/// </summary>
	public void Fire(bool debug)
	{
		if (listeners == null)
		{
			return;
		}
		for (int i = 0; i < listeners.Length; i++)
		{
			listeners[i].Fire(name, debug || debugInvoker, new object[0]);
		}
	}
}
