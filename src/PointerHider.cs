/*
 * Each frame casts a ray up to 100 units along this object's forward axis against the layer mask.
 * It shows the pointer image while something is hit, and it shows or hides the ShowText on the hit
 * object or its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointerHider : MonoBehaviour {

	public Image pointer;
	public LayerMask mask;
	private RaycastHit hit;
	private Transform lastHitObject;
	private bool textOn = false;

	// Update is called once per frame
	void Update () {
		if(Physics.Raycast(transform.position, transform.forward, out hit, 100f,mask))
		{

			// When the gaze moves to a different object, the previous object's text is hidden
			// first, so only the current one stays shown.
			if(hit.transform != lastHitObject && lastHitObject != null 
			   && lastHitObject.GetComponentInChildren<ShowText>(true) != null)
			{
				lastHitObject.GetComponentInChildren<ShowText>(true).DisableText();
				textOn = false;
			}

			lastHitObject = hit.transform;

			if (pointer.enabled == false)
			{
				pointer.enabled = true;
			}

			if(textOn == false 
			   && hit.collider.gameObject.GetComponentInChildren<ShowText>(true) != null)
			{
				hit.collider.gameObject.GetComponentInChildren<ShowText>(true).EnableText();
				textOn = true;
			}
		}
		else
		{
			if(pointer.enabled == true)
			{
				pointer.enabled = false;
			}

			if(textOn == true 
			   && lastHitObject.GetComponentInChildren<ShowText>(true) != null)
			{
				lastHitObject.GetComponentInChildren<ShowText>(true).DisableText();
				textOn = false;
			}
		}
	}
}
