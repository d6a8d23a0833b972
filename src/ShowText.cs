/*
 * Shows or hides the first child of each listed Canvas, and falls back to a single canvas found
 * near this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowText : MonoBehaviour {

	public List<Canvas> myText;

	// Use this for initialization
	void Start () {
        if (myText == null)
        {
            myText = new List<Canvas>();
        }
        if (myText.Count == 0)
        {
            // Passing true lets this search include an inactive canvas anywhere under the parent,
            // including under this object.
            myText.Add(transform.parent.GetComponentInChildren<Canvas>(true));
        }
	}
	
	public void EnableText(){
		Debug.Log(myText.Count);
		foreach (Canvas canvas in myText)
        {
			Debug.Log("wolololo");
			// This toggles the canvas's first child, not the canvas itself.
			canvas.transform.GetChild(0).gameObject.SetActive(true);
		}
	}

	public void DisableText(){
		foreach (Canvas canvas in myText)
        {
			canvas.transform.GetChild(0).gameObject.SetActive(false);
		}
	}

}
