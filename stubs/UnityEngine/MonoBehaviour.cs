// Stands in for UnityEngine.MonoBehaviour: a script, with its coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Run(this, null, routine);
		}

		// The method may be private; its name lets StopCoroutine stop it
		public void StartCoroutine(string methodName, object value = null)
		{
			MethodInfo method = Engine.Method(GetType(), methodName);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			Engine.Run(this, methodName, (IEnumerator)method.Invoke(this, args));
		}

		public void StopCoroutine(string methodName)
		{
			Engine.Stop(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.Stop(this, null);
		}
	}
}
