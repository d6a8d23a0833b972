/*
 * Describes a movie or photo entry; Start replaces Markers with the first child object, which must
 * exist.
 */
using UnityEngine;

public class Movie : MonoBehaviour {
	[SerializeField]
	public string path;
	public string movieName;
	public bool isPhoto;
	public bool isPhotoStereo;
	public Texture photo;
	public GameObject Markers;

	void Start()
	{
		Markers = this.transform.GetChild (0).gameObject;
	}
}
