// Stands in for UnityEngine.GameObject: a named object of the scene with its Transform, components and children.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the Transform as components[0] and registers each object and component in Engine
	/// lists. It hands the object to Engine.Awake when it is activated, or when it gains a
	/// component while its hierarchy is active.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool isActive = true;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Add(typeof(Transform));
			Engine.roots.Add(transform);
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return isActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t is not null; t = t.parentTransform)
					if (!t.gameObject.isActive)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			isActive = value;
			if (value && activeInHierarchy)
				Engine.Awake(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			Component component = Add(type);
			if (activeInHierarchy)
				Engine.Awake(this);
			return component;
		}

		// A component without its Awake (a script's constructor may be private)
		internal Component Add(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T found)
					return found;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			// Own components are returned even when this object is inactive, unlike Unity, which
			// returns a component only from an active object.
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in transform.children)
			{
				if (!child.gameObject.isActive)
					continue;
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(list);
			return list.ToArray();
		}

		void Collect<T>(List<T> list)
		{
			foreach (Component component in components)
				if (component is T found)
					list.Add(found);
			foreach (Transform child in transform.children)
				if (child.gameObject.isActive)
					child.gameObject.Collect(list);
		}

		// An active object by name, or by a path matched against the end of the object's path
		public static GameObject Find(string name)
		{
			foreach (Transform root in Engine.roots.ToArray())
			{
				GameObject found = Find(root, null, name);
				if (found is not null)
					return found;
			}
			return null;
		}

		static GameObject Find(Transform t, string path, string name)
		{
			if (!t.gameObject.isActive)
				return null;
			path = path == null ? t.name : path + "/" + t.name;
			if (name.Contains("/") ? path == name || path.EndsWith("/" + name) : t.name == name)
				return t.gameObject;
			foreach (Transform child in t.children)
			{
				GameObject found = Find(child, path, name);
				if (found is not null)
					return found;
			}
			return null;
		}

		// Calls the method, public or not, on each component that has it; a string or number is converted to its parameter
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = Engine.Method(component.GetType(), methodName);
				if (method == null)
					continue;
				received = true;
				ParameterInfo[] parameters = method.GetParameters();
				object[] args = null;
				if (parameters.Length > 0)
				{
					Type type = parameters[0].ParameterType;
					object arg = value;
					if (value is IConvertible && (type == typeof(int) || type == typeof(float) || type == typeof(bool) || type == typeof(string)))
						arg = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
					args = new object[] { arg };
				}
				Engine.Call(component, method, args);
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
