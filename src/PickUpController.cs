/*
 * Coroutine that animates a pickup: it rises one unit per frame for 50 frames, then keeps rising
 * for 30 more while the alpha of every child sprite falls, and finally disables all child
 * renderers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PickUpController : MonoBehaviour {

	public PickUpController() {
	}

    public IEnumerator ToFadeOutDestroy() {
        for (int i = 0; i < 50; i++) {
            transform.Translate(0, 1, 0);
            yield return 0;
        }

        for (int i = 0; i < 30; i++) {
            transform.Translate(0, 1, 0);
            Color color = GetComponent<tk2dSprite>().color;
            // i/30 runs from 0 to 29/30, so alpha never reaches 0 in this loop, which is why the
            // renderers are switched off afterwards. Child sprites also take the root sprite's
            // RGB.
            color.a = Mathf.Lerp(1, 0, i/30.0f);
            foreach (tk2dSprite sprite in GetComponentsInChildren<tk2dSprite>()) {
                sprite.color = color;
            }
            yield return 0;
        }

        foreach (MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>()) {
            renderer.enabled = false;
        }
    }

}
