using UnityEngine;

public class AutoScale : MonoBehaviour
{

	private float baseSize = 1f;
	
	// Update is called once per frame
	private void Update ()
	{

		// Swings between 1.0 and 1.2 times baseSize, roughly every 126 frames.
		float progress = 1f + ((1f + Mathf.Sin (Time.frameCount / 20f)) * 0.1f);
		float size = baseSize * progress;
		transform.localScale = new Vector3 (size, size, 1f);
	}
}
