/*
 * Pairs an Invoker's listener list with the parameter types its callbacks should take.
 * InspectorNamePostfix and ParametersSupported read parameterTypes. Fire passes its arguments
 * unchanged to every listener, with the invoker's name and debugInvoker flag, without checking
 * them against those types.
 */
using System;
using System.Reflection;

[Serializable]
public class UnityEvent
{
	public Type[] parameterTypes;
	
	public Invoker invoker;
	
	public UnityEvent()
	{
		this.parameterTypes = null;
		this.invoker = new Invoker("UnityEvent", false);
	}
	
	public UnityEvent(params Type[] parameterTypes)
	{
		this.parameterTypes = parameterTypes;
		this.invoker = new Invoker("Unity Event", false);
	}
	
	public UnityEvent(string name, bool readOnlyName, params Type[] parameterTypes)
	{
		this.invoker = new Invoker(name, readOnlyName);
		this.parameterTypes = parameterTypes;
	}
	
	public string name
	{
		get
		{
			return this.invoker.name;
		}
		set
		{
			this.invoker.name = value;
		}
	}
	
	/// <summary>
	/// Int32 and String give " ( Int32, String )"; a null array gives " ()" while an empty array
	/// gives " ( )".
	/// </summary>
	public string InspectorNamePostfix()
	{
		if (this.parameterTypes == null)
		{
			return " ()";
		}
		string postfix = " (";
		bool firstType = true;
		for (int i = 0; i < this.parameterTypes.Length; i++)
		{
			Type type = this.parameterTypes[i];
			if (firstType)
			{
				firstType = false;
			}
			else
			{
				postfix += ",";
			}
			postfix = postfix + " " + type.Name;
		}
		postfix += " )";
		return postfix;
	}
	
	/// <summary>
	/// Null and empty lists count as equal; otherwise the types must match exactly and in order, so
	/// a derived parameter type is rejected.
	/// </summary>
	public bool ParametersSupported(ParameterInfo[] parameters)
	{
		if ((parameters == null || parameters.Length == 0) && (this.parameterTypes == null || this.parameterTypes.Length == 0))
		{
			return true;
		}
		if (parameters == null || this.parameterTypes == null)
		{
			return false;
		}
		if (parameters.Length != this.parameterTypes.Length)
		{
			return false;
		}
		for (int i = 0; i < parameters.Length; i++)
		{
			if (parameters[i].ParameterType != this.parameterTypes[i])
			{
				return false;
			}
		}
		return true;
	}
	
	public void Fire(params object[] parameters)
	{
		Invoker.Listener[] listeners = this.invoker.listeners;
		if (listeners == null)
		{
			return;
		}
		for (int i = 0; i < listeners.Length; i++)
		{
			listeners[i].Fire(this.invoker.name, this.invoker.debugInvoker, parameters);
		}
	}
}
