/*
 * Navigation hotspot: Action resumes from pause, loads the Menu scene, switches to another movie
 * through SaveManager, or otherwise quits, and then toggles the on and off object lists. Look and
 * LookLost play a sound, scale the object and switch its marker animation once per gaze, guarded
 * by the moved flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Navigator : CoreAction {

	public Navigation type;
	public GameObject GUIController;
	public GameObject[] on;
	public GameObject[] off;
	[SerializeField]
	private string movieNameToPlay;
	public AudioSource audioOnLook;
	public bool isZoomOn;
	private bool moved = false;
	private float cd = 0;
	private MenuControl menuController;
	private float tapCooldown = 0f;
	private bool tapped = false;
	private markerAnimations mAnim;
	

	// Use this for initialization
	void Start () 
	{
		mAnim = GetComponent<markerAnimations> ();	
		menuController = GameObject.FindObjectOfType<MenuControl> ();
		// An empty inspector value falls back to the GameObject's name as the movie to play.
		if (movieNameToPlay == string.Empty) {
			movieNameToPlay = this.name;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{


	}

	public override void Action(string msg)
	{
		Debug.Log (msg);
		switch (type) {
		case Navigation.Resume:
			if(!tapped && menuController != null)
			{
				menuController.PauseChange();
			}
			break;
		case Navigation.Menu:
			SceneManager.LoadScene("Menu");
			break;
		case Navigation.ChangeVideo:
			if(SaveManager.Instance != null)
			{
				Enable(true,on);
				Enable(false,off);
				SaveManager.Instance.ChangeMovie(movieNameToPlay);
			}
			else
			{
				Debug.LogError("No sava manager instance");
			}
			break;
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

	public override void Look(string msg)
	{
		// The moved flag makes repeated Look calls act only once; scaling by 1.1 here and dividing
		// in LookLost takes a scale of 1 to 1.1 and back to 1.
		if(!moved)
		{
			if(audioOnLook != null)audioOnLook.Play();
			if(isZoomOn)transform.localScale *= 1.1f;
			moved = true;
			if(mAnim != null)
			{
				mAnim.ChangeAnimation();
			}
		}
	}
	
	public override void LookLost(string msg)
	{
		if(moved)
		{
			if(isZoomOn)transform.localScale /= 1.1f;
			moved = false;
			if(mAnim != null)
			{
				mAnim.ChangeAnimation();
			}
		}
	}
}
