/*
 * Orbits this camera around a target while the right mouse button is held. Mouse movement turns
 * yaw and pitch, the scroll wheel changes distance, and the pose is rebuilt from these each frame.
 * Using LateUpdate means the camera sees the target after every Update has run.
 */
using UnityEngine;

public class TouchZoom : MonoBehaviour {
	
	public Transform target;
	
	/// <summary>
	/// Accumulated yaw and pitch in degrees; UpdateTransform reads the aux copies.
	/// </summary>
	float x  = 0.0f;
	float y  = 0.0f;
	float auxX=0.0f;
	float auxY=0.0f;

public float Distance = 3.0f;
public float MinDistance = 1.0f;
public float MaxDistance = 5.0f;
public float ZoomSpeed = 0.25f;
public float xSpeed = 250.0f;
public float ySpeed = 120.0f;
public float yMinLimit = -20f;
public float yMaxLimit = 80f;
public float dampSpeed=2.0f;


void UpdateTransform()
{
	
	Quaternion temporaryRot;
	temporaryRot = Quaternion.Euler(auxY, auxX, 0);

	// With zero angles and Distance 3, the camera sits 3 units along -Z from the target, facing
	// it.
	Vector3 position = (temporaryRot) * new Vector3(0.0f, 0.0f, -Distance) + target.position;
		
		
		transform.position = position;
		
		transform.rotation = temporaryRot;
	
}

/// <summary>
/// Always false, so input is handled whenever a target is set.
/// </summary>
bool HandleSelection(Vector3 screenPoint) 
{
      return false;
}

void LateUpdate() {	


	if (target) {
		// If not, rotate and zoom the camera based on user input!
		if (HandleSelection(Input.mousePosition)==false) {
           if (Input.GetMouseButton(1)) {
		   	// With xSpeed 250, a Mouse X delta of 1 gives 5 degrees of yaw.
		   	x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
		   	y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
	    	y = ClampAngle(y, yMinLimit, yMaxLimit);
		   
			// Zoom is read only while the right button is held.
			Distance-=Input.GetAxis("Mouse ScrollWheel")*ZoomSpeed;
		   	Distance = Mathf.Clamp(Distance, MinDistance, MaxDistance);
		   	
			auxX=x;
		   	auxY=y;
			

		   UpdateTransform ();
		   
		    }
		
		    
		   }
		
	}
}

/// <summary>
/// Wraps by 360 once, then clamps: 400 becomes 40, which stays inside -20 to 80.
/// </summary>
static float ClampAngle (float angle, float min, float max){
	if (angle < -360)
		angle += 360;
	if (angle > 360)
		angle -= 360;
	return Mathf.Clamp (angle, min, max);
}

}
