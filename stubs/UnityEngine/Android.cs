// Stands in for UnityEngine.AndroidJavaObject and AndroidJavaClass: they reach the C# class named like the Java class (stubs/android).
using System;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Calls go by reflection to public C# members of that name, so a missing one throws
	/// MissingMethodException instead of reaching Java.
	/// </summary>
	public class AndroidJavaObject
	{
		object target;
		protected Type type;

		internal AndroidJavaObject(object target, Type type)
		{
			this.target = target;
			this.type = type;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(target, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)Invoke(target, methodName, args);
		}

		protected object Invoke(object on, string methodName, object[] args)
		{
			BindingFlags flags = BindingFlags.InvokeMethod | BindingFlags.Public | (on == null ? BindingFlags.Static : BindingFlags.Instance);
			return type.InvokeMember(methodName, flags, null, on, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null, typeof(AndroidJavaClass).Assembly.GetType(className))
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(null, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return (T)Invoke(null, methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			object value = type.GetField(fieldName).GetValue(null);
			if (typeof(T) == typeof(AndroidJavaObject))
				value = new AndroidJavaObject(value, value.GetType());
			return (T)value;
		}
	}
}
