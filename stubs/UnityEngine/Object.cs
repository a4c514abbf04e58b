// Stands in for UnityEngine.Object: names, Instantiate (a deep clone), Destroy at the end of the frame, and a destroyed object equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static Object Instantiate(Object original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// Only a GameObject or a Component can be cloned here; any other Object fails this
			// cast, while Unity can instantiate any Object.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = Copy(source, null, map);
			clone.name = source.name + "(Clone)";
			// Every instance field except delegates is copied, private and unserialized ones too,
			// while Unity's Instantiate copies only serialized fields.
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				// Unity doesn't copy delegates and events
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
							field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
			}
			if (clone.activeInHierarchy)
				Engine.Awake(clone);
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.isActive = source.isActive;
			if (parent is not null)
				clone.transform.SetParent(parent);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			clone.transform.localRotation = source.transform.localRotation;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component component in source.components)
				if (!(component is Transform))
					map[component] = clone.Add(component.GetType());
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, clone.transform, map);
			return clone;
		}

		// References into the original's hierarchy point at the clone's, also inside arrays and lists
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object found;
			if (value is Object original)
				return map.TryGetValue(original, out found) ? found : original;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		public static void Destroy(Object obj)
		{
			if (obj is not null)
				Engine.destroying.Add(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component component in Engine.components)
				if (type.IsInstanceOfType(component) && !component.destroyed && component.gameObject.activeInHierarchy)
					return component;
			return null;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
