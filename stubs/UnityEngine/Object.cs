// Stand-in for the Unity engine's Object: names, destruction, null semantics for destroyed objects,
// and Instantiate as a copy of the whole hierarchy with its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceID = 1;
		private readonly int instanceID = nextInstanceID++;
		private string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
			{
				return;
			}
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				// The root of whatever hierarchy the target is in is kept here, even when a child
				// or a component on a child is passed. Unity keeps only root GameObjects, or
				// components on them, and logs a warning for any other object.
				go.transform.root.gameObject.keptOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, (Transform t) => { t.position = position; t.rotation = rotation; });
		}

		private static Object Instantiate(Object original, Action<Transform> place)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneHierarchy(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform))
				{
					Serialization.CopyFields(from, (Component)pair.Value, map);
				}
				if (from is Animation)
				{
					((Animation)pair.Value).CopyClipsFrom((Animation)from);
				}
			}
			Transform root = clone.transform;
			root.localScale = source.transform.localScale;
			if (place != null)
			{
				place(root);
			}
			else
			{
				root.position = source.transform.position;
				root.rotation = source.transform.rotation;
			}
			Engine.AddToScene(clone);
			return map[original];
		}

		private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name, true);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeSelfValue = source.activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component copy = clone.CreateComponent(component.GetType());
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null)
				{
					((Behaviour)copy).enabledValue = behaviour.enabled;
				}
				map[component] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneHierarchy(child.gameObject, map);
				childClone.transform.SetParentKeepLocal(clone.transform);
			}
			return clone;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component component in go.components)
				{
					if (type.IsInstanceOfType(component))
					{
						found.Add(component);
					}
				}
			}
			return found.ToArray();
		}

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			// Not a UnityEngine.Object at all; a destroyed one still compares (as null), as in Unity.
			if (other != null && ReferenceEquals(obj, null))
			{
				return false;
			}
			return this == obj;
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}
	}

	/// <summary>
	/// What Unity's serializer does for the stand-in: fills the serialized fields of a new component
	/// (never null arrays, lists, strings or serializable classes) and copies them into a clone,
	/// pointing references inside the copied hierarchy at their copies.
	/// </summary>
	internal static class Serialization
	{
		private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(InstanceFields | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsNotSerialized)
					{
						continue;
					}
					// A built-in component's settings are the engine's own fields: all of them.
					if (field.IsPublic || field.IsDefined(typeof(SerializeField), true) || t.Assembly == typeof(Object).Assembly)
					{
						yield return field;
					}
				}
			}
		}

		private static bool IsSerializableClass(Type type)
		{
			return type.IsClass && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && type.Namespace != "System";
		}

		internal static void FillDefaults(object target, int depth)
		{
			// Nested serializable classes are filled only down to depth 7 here, where the
			// component itself is depth 0. Unity's serializer goes on to a depth limit of 10.
			if (depth > 7)
			{
				return;
			}
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				if (field.GetValue(target) != null)
				{
					continue;
				}
				object value = NewDefault(field.FieldType, depth);
				if (value != null)
				{
					field.SetValue(target, value);
				}
			}
		}

		private static object NewDefault(Type type, int depth)
		{
			if (type == typeof(string))
			{
				return string.Empty;
			}
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(type);
			}
			if (type == typeof(AnimationCurve) || IsSerializableClass(type))
			{
				object value = Activator.CreateInstance(type);
				FillDefaults(value, depth + 1);
				return value;
			}
			return null;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in SerializedFields(from.GetType()))
			{
				if (IsSerializableType(field.FieldType))
				{
					field.SetValue(to, CopyValue(field.GetValue(from), map, 0));
				}
			}
		}

		private static bool IsSerializableType(Type type)
		{
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(type.GetGenericArguments()[0]);
			}
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsValueType && (type.IsSerializable || type.Namespace == "UnityEngine")) || typeof(Object).IsAssignableFrom(type) || type == typeof(AnimationCurve) || IsSerializableClass(type);
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > 7)
			{
				return value;
			}
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, depth + 1));
				}
				return copy;
			}
			if (value is AnimationCurve)
			{
				// A copied curve comes out as a new AnimationCurve with no keys here. Unity's
				// Instantiate copies the curve's keys.
				return new AnimationCurve();
			}
			if (IsSerializableClass(type))
			{
				object copy = Activator.CreateInstance(type);
				foreach (FieldInfo field in SerializedFields(type))
				{
					if (IsSerializableType(field.FieldType))
					{
						field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
					}
				}
				return copy;
			}
			return value;
		}
	}
}
