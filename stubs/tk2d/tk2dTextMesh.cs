// Stands in for 2D Toolkit's tk2dTextMesh: the text, shown in the engine's dump.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text;

	public void Commit()
	{
	}
}
