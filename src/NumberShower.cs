/*
 * Draws an integer as a row of digit sprites under this object, cloning a hidden child named
 * Number0 as the template and reusing digit objects through the pool key "NumberShowerNumber".
 * Each Show call first returns the previous digits to the pool. It then lays out the digits from
 * the last one backwards and pads with zeros up to toDigit. ToolSet.PointInPointSequence1D gives
 * the positions.
 */
using UnityEngine;

public class NumberShower : MonoBehaviour {
	public int alignment = 0;
	public int toDigit = 0;
	public float xOffset = 0;
	public float zOffset = -1;
	public float interval = 30;
	public string sprite = "Number";
	
	public void Show(int number) {
		GameObject example = null;
		
		//Get all numbers ready
        for (int i=transform.childCount-1; i>=0; i--) {
			// Children are walked backwards because each returned digit is moved to another
			// parent, which removes it from this transform and shifts later indices. Number0 must
			// exist: it is the template when the pool is empty and the source of the sprite scale.
			if (transform.GetChild(i).name == "Number0") {
				example = transform.GetChild(i).gameObject;
				example.SetActive(false);
			} else {
                GameObjectPool.GetInstance().Return("NumberShowerNumber", transform.GetChild(i).gameObject);
				transform.GetChild(i).parent = ResAndObj.assistLayer;
			}
        }
		
		//Generate new numbers
		int numberIndex = 0;
		
		//Number string
		string numberString = number.ToString();
		// Example: 42 with toDigit 4 gives length 4; '2' takes slot 3, '4' slot 2, and the zero
		// fill takes slots 1 and 0, showing 0042. A number longer than toDigit is never cut.
		int estimatedLength = Mathf.Max(numberString.Length, toDigit);
		float toOffset = 0;
		// A non-zero alignment shifts the whole row by the position of slot 0; a negative
		// alignment shifts it the opposite way.
		if (alignment!=0) {
			toOffset = ToolSet.PointInPointSequence1D(0, estimatedLength, 0, interval);
			if (alignment<0) toOffset =- toOffset;
		}
		for (int i=0; i<numberString.Length; i++) {
			numberIndex++;
			GameObject number0 = GameObjectPool.GetInstance().Borrow("NumberShowerNumber");
			if (number0==null) number0 = Instantiate(example) as GameObject;
			number0.name = "Number" + numberIndex;
			// Borrowed digits come back parented elsewhere with whatever transform they had, so
			// parent, position, rotation, scale and sprite are all set again.
			number0.transform.parent = transform;
			float x = ToolSet.PointInPointSequence1D(estimatedLength-numberIndex, estimatedLength, xOffset, interval) + toOffset;
			number0.transform.localPosition = new Vector3(x, 0, zOffset);
			number0.transform.localEulerAngles = Vector3.zero;
			number0.transform.localScale = Vector3.one;
			number0.GetComponent<tk2dSprite>().SetSprite(sprite + numberString[numberString.Length-i-1]);
			number0.GetComponent<tk2dSprite>().scale = example.GetComponent<tk2dSprite>().scale;	//Copy the source
			number0.SetActive(true);
		}
		
		//0 fill
		for (int i=numberIndex; i<toDigit; i++) {
			numberIndex++;
			GameObject number0 = GameObjectPool.GetInstance().Borrow("NumberShowerNumber");
			if (number0==null) number0 = Instantiate(example) as GameObject;
			number0.name = "Number" + numberIndex;
			number0.transform.parent = transform;
			float x = ToolSet.PointInPointSequence1D(estimatedLength-numberIndex, estimatedLength, xOffset, interval) + toOffset;
			number0.transform.localPosition = new Vector3(x, 0, zOffset);
			number0.transform.localEulerAngles = Vector3.zero;
			number0.transform.localScale = Vector3.one;
			number0.GetComponent<tk2dSprite>().SetSprite(sprite + "0");
			number0.GetComponent<tk2dSprite>().scale = example.GetComponent<tk2dSprite>().scale;	//Copy the source
			number0.SetActive(true);
		}
	}
}
