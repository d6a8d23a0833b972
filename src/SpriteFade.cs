/*
 * Fades the sprite's alpha toward maximum or minimum in coroutines that rewrite its color as white
 * with the new alpha every tenth of a second, with isFading true while a loop runs. Start fills
 * sprite from the same GameObject, replacing any inspector value.
 */
using UnityEngine;

public class SpriteFade : MonoBehaviour
{
    /*
        Fields 
     */

    public float minimum = 0.0f;
    public float maximum = 1.0f;
    public float duration = 5.0f;

    /*
        Properties 
     */

    public bool isFading { get; private set; }

    /*
        Private Variables 
     */
    private float startTime;
    public SpriteRenderer sprite;

    // Use this for initialization
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartFadeIn()
    {
        // Running fades are not stopped first, so overlapping calls run side by side and both
        // write the color.
        StartCoroutine(FadeIn());
    }

    public void StartFadeOut()
    {
        StartCoroutine(FadeOut());
    }

    private System.Collections.IEnumerator FadeIn()
    {
        isFading = true;
        float alpha = sprite.color.a;

        startTime = Time.time;

        while (alpha < maximum)
        {
            float t = (Time.time - startTime) / duration;
            // Easing restarts from the already moved alpha each step; t reaches 1 after duration
            // seconds, where SmoothStep returns maximum and the loop ends.
            alpha = Mathf.SmoothStep(alpha, maximum, t);
            // RGB is reset to white, discarding any tint.
            sprite.color = new Color(1, 1, 1, alpha);
            yield return new WaitForSeconds(.1f);
        }

        isFading = false;
    }

    private System.Collections.IEnumerator FadeOut()
    {
        isFading = true;
        float alpha = sprite.color.a;

        startTime = Time.time;

        while (alpha > minimum)
        {
            float t = (Time.time - startTime) / duration;
            alpha = Mathf.SmoothStep(alpha, minimum, t);
            sprite.color = new Color(1, 1, 1, alpha);
            yield return new WaitForSeconds(.1f);
        }

        isFading = false;
    }
}
