/*
 * Hands this object's name to lookptinfo on the static HelpContral.helpinstance.
 */
using UnityEngine;

public class HelpSpriteClick : MonoBehaviour {

	public void OnClickChange(){
		HelpContral.helpinstance.lookptinfo(this.name);
	}
}
