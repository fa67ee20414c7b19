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
				float yDist = initTouch.position.y - touch.position.y;

				rotX -=  yDist * Time.deltaTime * rotationSpeed*dir;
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
	/// Runs after the player moves this frame; the offset turns by the rotation set from touch, so
	/// the camera circles the player and LookAt keeps it in view.
	/// </summary>
	void LateUpdate()
	{
		transform.position = player.transform.position + Quaternion.Euler(rotX, rotY, 0f) * Quaternion.Inverse(Quaternion.Euler(orignalRot.x, orignalRot.y, 0f)) * offset;
		transform.LookAt(player.transform);
	}
}
