using UnityEngine;

public class RotateAround : MonoBehaviour {

	MenuControl mcontrol; //Control pausing state and what key (Esc in this case) toggle it.
    public bool isRotating = true;
	public SpriteFade sprite;
	BoxCollider MenuHitbox; //Invisible box attached to the camera which will stop its rotation when near
	SpriteRenderer MenuSprite; //Sprite rendered only when MenuHitbox is shown
	public SpriteFade spriteleft;
	public Vector3 axis = Vector3.right; // the point to rotate the GameObject around

	///Rotation Angle in x which will toggle the MenuHitbox on or off, also with range between that will need to be looked at between which areas
	///the rotation of the camera will be allowed or otherwise will be stopped. 
	///X axis is the camera's vertical forward and backward axis, where 0=looking forward, 270=looking down, etc.
    [SerializeField]
	private float stopRotationAngle = 25;

	///Main idea regarding the above variable: when the camera's rotation in any axis is within the range of the variable(25-270, let's say),
	///the isRotating boolean will turn off, restricting the rotation of the Menu GameObject, and also making the hitbox (that equals a bit
	///over the size of the Menu) available for collisions. When the Menu GameObject stops following the camera's rotation, it's left to be
	///either looked at and clicked to resume the movie playing by turning off the hitbox, or ignored and then the camera will turn away from
	///the stopRotationAngle which turns off the Hitbox again and turns back on the rotation.

	// Use this for initialization
	void Start () 
	{
		MenuHitbox = transform.GetChild (0).gameObject.GetComponent<BoxCollider> ();
		MenuSprite = transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ();
		mcontrol = GameObject.FindObjectOfType<MenuControl>();
	}

	void LateUpdate () 
	{
		// eulerAngles.x runs from 0 to 360, and looking up gives values near 360. With the
		// threshold at 25, x=40 (looking down) stops following and x=300 keeps following.
		if(Camera.main.transform.rotation.eulerAngles.x > stopRotationAngle
		   && Camera.main.transform.rotation.eulerAngles.x < 270)
		{
			isRotating = false;
		}
		else
		{
			isRotating = true;
			// Leaving the stop range hides the menu only when not paused, so a paused menu stays
			// visible.
			if(MenuHitbox.enabled && mcontrol != null && !mcontrol.getIsPaused())
			{
				MenuHitbox.enabled = false;
				// Running coroutines are stopped first so a pending fade-in cannot fight this
				// fade-out.
				sprite.StopAllCoroutines ();
				spriteleft.StopAllCoroutines ();
				sprite.StartFadeOut ();
				spriteleft.StartFadeOut ();

			}
		}

		if(isRotating  && mcontrol != null && !mcontrol.getIsPaused())
		{
			// Following is held while the sprite fades so the menu doesn't jump mid-fade.
			if(sprite.isFading == false)
			{
				Vector3 newRot = Camera.main.transform.rotation.eulerAngles;
				// Only yaw is copied, so the menu stays level and circles the viewer horizontally.
				newRot.x = 0;
				newRot.z = 0;
				this.transform.rotation = Quaternion.Euler(newRot);
			}
		}
		else if(MenuHitbox.enabled == false  && mcontrol != null && !mcontrol.getIsPaused())
		{

			// The hitbox check lets this run once per entry into the stop range. It makes the menu
			// clickable and fades it in.
			MenuHitbox.enabled = true;
			sprite.StopAllCoroutines ();
			spriteleft.StopAllCoroutines ();
			sprite.StartFadeIn ();
			spriteleft.StartFadeIn ();
		}




	}
}
