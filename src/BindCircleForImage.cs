/*
 * Each frame, the sibling Scrollbar's value sets a radial image fill and a colour blend; Start
 * sets up the fill mode once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Scrollbar))]
public class BindCircleForImage : MonoBehaviour
{

    [SerializeField]
	private Image CircleImage;

	[SerializeField]
	private Color start;
	[SerializeField]
	private Color end;
	[SerializeField]
	private Color current;
	Scrollbar scrollbar
	{
		get
		{
			return GetComponent<Scrollbar>();
		}
	}


	void Start ()
	{
		CircleImage.type = Image.Type.Filled;
		CircleImage.fillMethod = Image.FillMethod.Radial360;
		CircleImage.fillOrigin = (int)Image.Origin360.Bottom;
	}

	void Update()
	{
		// A value of 0 still gives fillAmount 0.001, so a sliver stays drawn; 0.4 gives 0.4.
		CircleImage.fillAmount = Mathf.Max(scrollbar.value, 0.001f);

		CircleImage.color = Color.Lerp(start, end, scrollbar.value);
		// Mirrors the blended colour into a serialized field.
		current = Color.Lerp(start, end, scrollbar.value);
	}
}
