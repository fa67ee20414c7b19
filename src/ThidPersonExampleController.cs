using UnityEngine;
using CnControls;

/// <summary>
/// Moves the player on the ground plane with the joystick and counts the distance moved in x.
/// </summary>
public class ThidPersonExampleController : MonoBehaviour
{
	public static ThidPersonExampleController _instance;
	public float speed = 10f;
	public float x;

	void Awake()
	{
		_instance = this;
	}

	void Update()
	{
		float horizontal = CnInputManager.GetAxis("Horizontal");
		float vertical = CnInputManager.GetAxis("Vertical");
		Vector3 move = new Vector3(horizontal, 0f, vertical) * (speed * Time.deltaTime);
		transform.position = transform.position + move;
		x += move.magnitude;
		StaticVariables.isRunning = horizontal != 0f || vertical != 0f;
	}
}
