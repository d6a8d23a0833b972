using UnityEngine;

public class MouseMove : MonoBehaviour {

	private Vector3 mouseOrigin;
	private bool isPanning, isRotating, isZooming;
	public GameObject hands;

	public float turnSpeed = 4.0f;		// Speed of camera turning when mouse moves in along an axis
	public float panSpeed = 4.0f;		// Speed of the camera when being panned
	public float zoomSpeed = 4.0f;		// Speed of the camera going back and forth

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Get the mouse origin
		if(Input.GetMouseButtonDown(1))
		{
			// The right button turns the camera and the middle button zooms.
			mouseOrigin = Input.mousePosition;
			isRotating = true;
		}

		if( Input.GetMouseButtonDown(2))
		{
			mouseOrigin = Input.mousePosition;
			isZooming = true;
		}

		// Disable movements on button release
		if( !Input.GetMouseButton(1) )		
			isRotating=false;
		
		if( !Input.GetMouseButton(1) ) 	
			isPanning=false;
		
		if( !Input.GetMouseButton(2) ) 	
			isZooming=false;
		
		// Rotate camera along X and Y axis
		if (isRotating)
		{
			// The offset is measured from the press point, not the last frame, so holding still
			// away from it keeps turning. A 0.25 viewport offset at turnSpeed 4 gives 1 degree per
			// frame.
			Vector3 pos = Camera.main.ScreenToViewportPoint( Input.mousePosition - mouseOrigin );

			// Pitch uses the local right axis and yaw uses world up, so turning adds no roll.
			transform.RotateAround(transform.position, transform.right, -pos.y*turnSpeed);
			transform.RotateAround(transform.position, Vector3.up, pos.x*turnSpeed);
		}
		
		// Move the camera on it's XY plane
		if (isPanning)
		{
			Vector3 pos = Camera.main.ScreenToViewportPoint( Input.mousePosition - mouseOrigin );
			
			Vector3 move = new Vector3(pos.x * panSpeed, pos.y * panSpeed, 0);
			transform.Translate(move, Space.Self);
		}
		
		// Move the camera linearly along Z axis
		if (isZooming)
		{
			Vector3 pos = Camera.main.ScreenToViewportPoint( Input.mousePosition - mouseOrigin );
			
			// Dragging up moves forward and dragging down moves back. Speed grows with distance
			// from the press point.
			Vector3 move = pos.y * zoomSpeed * transform.forward; 
			transform.Translate(move, Space.World);
		}
	}
}
