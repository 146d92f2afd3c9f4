using UnityEngine;

/// <summary>
/// The player's motor: drives its Rigidbody2D from the CustomInput beside it, which the control buttons'
/// events set through SetInputX and SetInputY. The smooth values are rates per second: the larger, the
/// sooner the velocity reaches its target. The vertical power lifts along the Stooponator's Up() when the
/// player has one.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(CustomInput))]
public class PlayerEngine : MonoBehaviour
{
	public float power = 10f;
	public float speed = 10f;
	public float xSmoothGoing = 5f;
	public float xSmoothStopping = 5f;
	public float ySmoothFlying = 5f;
	public float ySmoothFalling = 5f;
	public bool verticalPowerEnable = true;

	private Rigidbody2D body;
	private CustomInput customInput;
	private Stooponator stooponator;
	private bool locked;

	void Awake()
	{
		body = GetComponent<Rigidbody2D>();
		customInput = GetComponent<CustomInput>();
		stooponator = GetComponent<Stooponator>();
	}

	void FixedUpdate()
	{
		if (locked)
		{
			return;
		}

		Vector2 velocity = body.velocity;

		// Toward input x speed; xSmoothStopping once the input is released.
		float x = customInput.input.x * speed;
		velocity.x = Mathf.Lerp(velocity.x, x, (x != 0 ? xSmoothGoing : xSmoothStopping) * Time.deltaTime);

		if (verticalPowerEnable)
		{
			// Upward input flies toward input x power; without it the speed along up is damped by
			// ySmoothFalling.
			Vector2 up = stooponator ? stooponator.Up() : Vector2.up;
			float current = Vector2.Dot(velocity, up);
			float y = customInput.input.y * power;
			velocity += up * (Mathf.Lerp(current, y, (y > 0 ? ySmoothFlying : ySmoothFalling) * Time.deltaTime) - current);
		}

		body.velocity = velocity;
	}

	public void SetInputX(float value)
	{
		customInput.input.x = value;
	}

	public void SetInputY(float value)
	{
		customInput.input.y = value;
	}

	public void Stop()
	{
		body.velocity = Vector2.zero;
	}

	/// <summary>
	/// While locked the input no longer moves the body.
	/// </summary>
	public void SetLock(bool value)
	{
		locked = value;
	}
}
