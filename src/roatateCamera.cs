using UnityEngine;

public class RoatateCamera : MonoBehaviour
{
	public float rotationSpeed = 0.5f;

	Touch initTouch;

	float rotX;

	float rotY;

	Vector3 orignalRot;

	public GameObject player;

	float dir=-1.0f;
	Vector3 offset;

	void Start()
	{
		// Captures the starting offset so LateUpdate keeps the camera at a fixed distance from the
		// player.
		offset = transform.position - player.transform.position;
		orignalRot = gameObject.transform.eulerAngles;
		rotX = orignalRot.x;
		rotY = orignalRot.y;
	}
	void Update()
	{
		if (Input.touchCount > 0)
		{

			Touch touch = Input.GetTouch(0);

			if (touch.phase == TouchPhase.Began)
			{
				initTouch = touch;
			}
			else if(touch.phase==TouchPhase.Moved)
			{
				// Distance is measured from the touch start, not the last frame, so rotation
				// speeds up the further the finger moves.
				float xDist = initTouch.position.x - touch.position.x;

				rotX -=  xDist * Time.deltaTime * rotationSpeed*dir;
				rotY +=  xDist * Time.deltaTime * rotationSpeed*dir;

				gameObject.transform.eulerAngles = new Vector3(rotX, rotY, 0.0f);
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				initTouch = new Touch();
			}

		}
	}

	/// <summary>
	/// Runs after the player moves this frame; LookAt then overrides the rotation set from touch.
	/// </summary>
	void LateUpdate()
	{
		transform.position = player.transform.position + offset;
		transform.LookAt(player.transform);
	}
}
