/*
 * Toggles the shared soundOn flag, which SaveManager reads every frame to set the volume, and
 * swaps this object's sprite to match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundChange : CoreAction
{
    public Sprite soundON;
    public Sprite soundOFF;
    /// <summary>
    /// Starts as true to match SaveManager's default soundOn, and afterwards changes only through
    /// Action.
    /// </summary>
    private bool isSoundPlaying = true;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The msg argument is ignored, and each call flips the state.
    /// </summary>
    public override void Action(string msg)
	{
		if (isSoundPlaying)
        {
            SaveManager.Instance.soundOn = false;
            isSoundPlaying = false;
            GetComponent<SpriteRenderer>().sprite = soundOFF;
		}
		else
        {
            SaveManager.Instance.soundOn = true;
            isSoundPlaying = true;
            GetComponent<SpriteRenderer>().sprite = soundON;
		}
	}

}
