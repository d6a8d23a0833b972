/*
 * Each frame, the sibling Scrollbar's value is pushed into a serialized material as an angle and a
 * blended colour.
 */
using UnityEngine;
using UnityEngine.UI;
using Windows.Kinect;

[RequireComponent(typeof(Scrollbar))]
public class BindCircleForShader : MonoBehaviour

{



    [SerializeField]
    private Color start;
    [SerializeField]
    private Color end;
	[SerializeField]
	private Material CircleMaterial;

Scrollbar scrollbar
	{
		get
		{
			return GetComponent<Scrollbar>();
		}
	}



	// Update is called once per frame
	void Update ()
	{
		// A value of 0 maps to -3.14, 0.5 to 0 and 1 to 3.14, which spans roughly one full turn.
		CircleMaterial.SetFloat ("_Angle", Mathf.Lerp (-3.14f, 3.14f, scrollbar.value));
		CircleMaterial.SetColor("_Color", Color.Lerp(start, end, scrollbar.value));
	}
}
