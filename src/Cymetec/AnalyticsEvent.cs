/*
 * Collects typed key/value arguments for an analytics event in one dictionary and passes them to
 * Cymetec.Bridge.SendAnalyticsEvent along with the subclass's Name(). Each Set method replaces any
 * earlier value under its key. Each typed Get returns a default (null, 0 or false) when the key is
 * absent or holds a value of another type. Send must follow the Set calls: after handing the
 * dictionary over it starts a fresh one, so the next event begins empty.
 */
using System;
using System.Collections.Generic;
using System.Reflection; 
namespace Cymetec
{
	public abstract class AnalyticsEvent
	{	
		public abstract string Name();
		private Dictionary<string, object> _arguments = new Dictionary<string, object>();
		
		protected AnalyticsEvent()
		{
		}
		
		public List<string> GetStringListArgument(string key)
		{
			if(_arguments.ContainsKey(key))
			{
				List<string> stringList = _arguments[key] as List<string>;
				if(stringList != null )
					return stringList;
			}
			return null;
		}
		
		public void SetStringListArgument(string key, List<string> value)
		{
			// Removing first lets a repeated key overwrite its value, since Dictionary.Add alone
			// throws on a duplicate key.
			if(_arguments.ContainsKey(key))
				_arguments.Remove(key);
			
			_arguments.Add(key,value);
		}
		
		public int GetIntArgument(string key)
		{
			if(_arguments.ContainsKey(key))
			{
				// The as-cast yields null when the stored value is not a boxed int (a string under
				// this key, say), so 0 comes back instead of an exception.
				int? number = _arguments[key] as int?;
				if(number.HasValue)
					return number.Value;
			}
			
			return 0;
		}
				
		
		public void SetIntArgument(string key, int value)
		{
			if(_arguments.ContainsKey(key))
				_arguments.Remove(key);
			
			_arguments.Add(key,value);
		}
		
		public bool GetBoolArgument(string key)
		{
			if(_arguments.ContainsKey(key))
			{
				bool? boolean = _arguments[key] as bool?;
				if(boolean.HasValue)
					return boolean.Value;
			}
			return false;
		}		
		
		public void SetBoolArgument(string key,bool value)
		{
			if(_arguments.ContainsKey(key))
				_arguments.Remove(key);
			
			_arguments.Add(key,value);
		}
		
		public string GetStringArgument(string key)
		{
			if(_arguments.ContainsKey(key))
				return _arguments[key] as string;
			
			return null;
		}		
		
		public void SetStringArgument(string key, string value)
		{
			// A null string removes the key instead of storing null, so GetStringArgument later
			// returns null through the absent-key path.
			if(value == null)
			{
				if(_arguments.ContainsKey(key))
					_arguments.Remove(key);
				return;
			}
			
			if(_arguments.ContainsKey(key))
				_arguments.Remove(key);
			
			_arguments.Add(key,value);
		}		
		
		public void Send()
		{
			
			PropertyInfo[] props = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
			
			foreach( PropertyInfo prop in props)
			{
				
				
				if(prop.PropertyType == typeof(System.Boolean))
				{
					bool value = (bool)prop.GetValue (this, null);
					if(!value)
						prop.SetValue (this, false, null );
					
				}
				
			}
			
			Cymetec.Bridge.SendAnalyticsEvent(Name(),_arguments);
			ResetValues();
		}
		
		public void ResetValues()
		{
			// A new dictionary is assigned rather than the old one cleared, so a dictionary
			// already handed to the bridge or returned by Values() keeps its contents.
			_arguments = new Dictionary<string, object>();
		}
		
		public Dictionary<string,object> Values()
		{
			return _arguments;
		}
		
	}
}
