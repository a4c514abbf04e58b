// Stands in for UnityEngine.Time: frames and fixed steps of the stand-in engine.
namespace UnityEngine
{
	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;

		public static int frameCount { get; internal set; }
	}
}
