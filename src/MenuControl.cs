/*
 * Toggles a pause menu and also serves as a gaze target. Look plays the sound and sets isAnimating
 * on both animators only on the first call after a loss, because the gaze finder calls Look every
 * frame. LookLost clears that state. Action, sent after a completed dwell, and a released mouse
 * button both call PauseChange.
 */
using System.Collections;
using UnityEngine;

public class MenuControl : CoreAction
{
    private bool isPaused;
    public float tapCooldown, globalCooldown;
    public GameObject menu, progressCircle, markers;
    public MediaPlayerCtrl player;
    public AudioSource audioOnLook;
    private bool moved;
    private Animator anim;
    public Animator anim2;

    public bool getIsPaused()
    {
        return isPaused;
    }

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            PauseChange();
        }
    }

    public override void Look(string msg)
    {
        if (!moved)
        {
            if (audioOnLook != null)
            {
                audioOnLook.Play();
                Debug.Log("Click!");
            }
            moved = true;
            if (anim != null)
            {
                anim.SetBool("isAnimating", true);
            }
            if (anim2 != null)
            {
                anim2.SetBool("isAnimating", true);
            }
        }
    }

    public override void LookLost(string msg)
    {
        if (moved)
        {
            moved = false;
            if (anim != null)
            {
                anim.SetBool("isAnimating", false);
            }
            if (anim2 != null)
            {
                anim2.SetBool("isAnimating", false);
            }
        }
    }

    public override void Action(string msg)
    {
        PauseChange();
    }

    public void PauseChange()
    {
        Debug.Log("PauseChange execution. Current IsPause bool: " + isPaused);
        // Unpausing hides the menu and progress circle, fades the sprite in, and re-enables the
        // collider so gaze raycasts can hit this object again.
        if (isPaused)
        {
            menu.SetActive(false);
            progressCircle.SetActive(false);
            GetComponent<Collider>().enabled = true;
            GetComponent<SpriteFade>().StartFadeIn();
            isPaused = false;
            Debug.Log("[isPaused] isPause change into: " + getIsPaused() + " " + isPaused);
        }
        else
        {
            menu.SetActive(true);
            progressCircle.SetActive(true);
            isPaused = true;

            // Both coroutines wait 0.1 seconds, so the collider and fades change after the menu
            // appears.
            StartCoroutine(Hide());
            StartCoroutine(Hide2());
            Debug.Log("[else] isPause change into: " + getIsPaused() + " " + isPaused);
        }
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(0.1f);
        // With the collider off, raycasts miss this object, so the gaze finder sends LookLost and
        // resets its timer. While paused, only the mouse or a direct PauseChange call can unpause.
        GetComponent<Collider>().enabled = false;
        GetComponent<SpriteFade>().StartFadeOut();
    }

    private IEnumerator Hide2()
    {
        yield return new WaitForSeconds(0.1f);
        anim2.GetComponent<SpriteFade>().StartFadeOut();
    }
}
