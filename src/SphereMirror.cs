using UnityEngine;

public class SphereMirror : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Vector2[] uvs = transform.GetComponent<MeshFilter> ().mesh.uv;
		
		for (int i = 0; i < uvs.Length; i++) 
		{
			// Flipping U mirrors the texture horizontally so it reads correctly from inside the
			// sphere.
			uvs[i] = new Vector2(1 - uvs[i].x, uvs[i].y);
		}
		transform.GetComponent<MeshFilter> ().mesh.uv = uvs;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
