using UnityEngine;

/// <summary>
/// Walks the player's CharacterController. PlayerScript starts it (StartRunning), allows and stops
/// the walk (StartMoving, StopMoving) and hands the on-screen stick's axis (GiveMovementAxis); the
/// equipment sets the speed modifier (ModifySpeed). The keyboard's dash and the pad's dash
/// direction go back to PlayerScript (Dash, SendDirection).
/// </summary>
public class PlayerMovement : MonoBehaviour {

	public float Speed = 6f;
	private float SpeedModifier = 1f;
	private bool Running;
	private bool CanMove;
	private Vector2 MovementAxis;
	private CharacterController Controller;

	void StartRunning ()
	{
		Controller = GetComponent<CharacterController>();
		Running = true;
	}

	void StartMoving ()
	{
		CanMove = true;
	}

	void StopMoving ()
	{
		CanMove = false;
	}

	void GiveMovementAxis (Vector2 newAxis)
	{
		MovementAxis = newAxis;
	}

	void ModifySpeed (float newModifier)
	{
		SpeedModifier = newModifier;
	}

	// Another client's character is placed from the network, not walked here.
	void NotLocal ()
	{
		enabled = false;
	}

	void Update ()
	{
		if(!Running || !CanMove)
		{
			return;
		}
		// The same axes PlayerScript reads: keyboard (0), pad (1), on-screen stick (2).
		Vector2 axis = MovementAxis;
		if(PlayerPrefs.GetInt("UseController") ==0)
		{
			axis = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
		}
		else if(PlayerPrefs.GetInt("UseController") ==1)
		{
			axis = new Vector2(Input.GetAxisRaw("HorizontalCon"), Input.GetAxisRaw("VerticalCon"));
		}
		if(axis.magnitude < 0.2f)
		{
			// Standing still, the controller still falls where nothing holds it up.
			Controller.SimpleMove(Vector3.zero);
			return;
		}
		// Up on the axis is away from the camera, whichever way the camera is turned.
		float yaw = Camera.main ? Camera.main.transform.eulerAngles.y : 0;
		Vector3 direction = Quaternion.Euler(0, yaw, 0) * Vector3.ClampMagnitude(new Vector3(axis.x, 0, axis.y), 1);
		gameObject.SendMessage("SendDirection", direction.normalized);
		if(PlayerPrefs.GetInt("UseController") ==0 && Input.GetKeyDown(KeyCode.LeftShift))
		{
			gameObject.SendMessage("Dash", direction.normalized);
		}
		Controller.SimpleMove(direction * Speed * SpeedModifier);
	}
}
