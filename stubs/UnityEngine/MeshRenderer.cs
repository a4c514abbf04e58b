// Stands in for UnityEngine.MeshRenderer: nothing is drawn, it only keeps enabled.
namespace UnityEngine
{
	public class MeshRenderer : Component
	{
		public bool enabled = true;
	}
}
