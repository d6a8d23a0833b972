using UnityEngine;

/// <summary>
/// Toggles all child animators between normal speed and speedMultiplier.
/// </summary>
public class markerAnimations : MonoBehaviour {
    public markerAnimations otherAnimator;
    private Animator[] animators;
    private bool isFast;
    private bool isChanging;
    public float speedMultiplier = 1.5f;
	// Use this for initialization
	void Start () {
        animators = GetComponentsInChildren<Animator>();
    }
    public void ChangeAnimation() {
        // Each linked animator toggles as well, once each even where the links form a loop.
        if (isChanging) return;
        isChanging = true;
        if (otherAnimator != null) {
            otherAnimator.ChangeAnimation();
        }
        if (isFast) {
            foreach (Animator animator in animators) {
                animator.speed = 1f;
            }
            isFast = false;
        }
        else {
            foreach (Animator animator in animators) {
                animator.speed = speedMultiplier;
            }
            isFast = true;
        }
        isChanging = false;
    }
}
