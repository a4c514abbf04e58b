// Stands in for UnityEngine.RuntimeInitializeOnLoadMethodAttribute: Engine.Start calls such static methods of the game.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
	}
}
