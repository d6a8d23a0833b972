/*
 * Gaze- or click-driven button: Action either loads a video into the media player (Play) or quits
 * the application, then switches the listed objects on and off. Look and LookLost swap the
 * renderer's material as a highlight, and the player's end callback toggles the menu's pause
 * state.
 */
using UnityEngine;
using System.Collections;


public class Buttons : CoreAction {

	public ButtonsGUI button;
	public GameObject[] on;
	public GameObject[] off;
	public Material mLook;
	Material mOff;
	public Renderer rend;
	public MediaPlayerCtrl player;
	public string fileName = "video.mp4";

	// Use this for initialization
	void Start () {
		// The starting material is kept so that LookLost can restore it after Look has swapped in
		// mLook.
		mOff = rend.GetComponent<Renderer>().material;
		player.OnEnd = Ender;
		// Start fires Action for a Play button, so it loads fileName straight away.
		if (button == ButtonsGUI.Play) Action ("Starting video");
	}
	
	public override void Action(string msg)
	{
		Debug.Log (msg);
		switch (button) {
		case ButtonsGUI.Play:
			StartCoroutine(Play());
			break;
		// Every type other than Play quits.
		default:
			Application.Quit ();
			break;
		}

		Enable (true, on);
		Enable (false, off);
	}

	void Enable(bool _enable, GameObject[] _list)
	{
		if (_list.Length < 1) return;
		foreach (var o in _list)
		{
			o.SetActive (_enable); 
		}
	}

	IEnumerator Play()
	{
		Debug.Log (fileName);
		player.Load(fileName);
		yield return new WaitForSeconds(2);
	}

	public override void Look(string msg)
	{
		Debug.Log(msg);
		if(!mLook)return;
		rend.GetComponent<Renderer>().material = mLook;
	}

	public override void LookLost(string msg)
	{
		Debug.Log(msg);
		if(!mLook)return;
		rend.GetComponent<Renderer>().material = mOff;
	}

	public void Pause()
	{
		player.Pause();
	}

	public void Continue()
	{
		player.Play();
	}

	public void Ender()
	{
		Debug.Log ("FINISHED");
		GetComponent<MenuControl>().PauseChange();
	}
}
