/*
 * Moves a player built on a CharacterController along the x axis, taking horizontal and jump input
 * from the keyboard or from one-shot values posted on GameController. While the game is playing,
 * each Update runs input smoothing, then gravity, then jumping. It then adds any moving-platform
 * displacement and moves the controller by direction times speed plus vertical and in-air
 * velocity, all scaled by the timeline's delta time. Collision callbacks raised during Move record
 * the platform stood on for the next frame, and DidJump and DidLand messages sent through
 * SendMessage update the jump state.
 */
using System;
using UnityEngine;

[AddComponentMenu("2D Platformer/Controller2D")]
[RequireComponent(typeof(CharacterController))]
public class Controller2D : MonoBehaviour
{
	[Serializable]
	public class PlatformerControllerMovement
	{
		/// <summary>
		/// Runtime state that is excluded from serialization; the tuning values further down are
		/// serialized.
		/// </summary>
		[NonSerialized]
		public Vector3 direction = Vector3.zero;

		[NonSerialized]
		public float verticalSpeed;

		[NonSerialized]
		public float speed;

		[NonSerialized]
		public bool isMoving;

		[NonSerialized]
		public CollisionFlags collisionFlags;

		[NonSerialized]
		public Vector3 velocity;

		[NonSerialized]
		public Vector3 inAirVelocity = Vector3.zero;

		[NonSerialized]
		public float hangTime;

		/// <summary>
		/// While this is true, ApplyGravity replaces the vertical speed with a constant 1 upward.
		/// </summary>
		public bool isInGravityArea;

		public float walkSpeed = 1f;

		public float runSpeed = 2f;

		public float inAirControlAcceleration = 1.2f;

		public float gravity = 20f;

		public float maxFallSpeed = 10f;

		public float speedSmoothing = 10f;

		public float rotationSmoothing = 10f;
	}

	[Serializable]
	public class PlatformerControllerJumping
	{
		public bool enabled = true;

		public float height = 1f;

		public float extraHeight = 1.1f;

		public float doubleJumpHeight = 2.1f;

		/// <summary>
		/// The minimum time after a jump before another jump can start.
		/// </summary>
		[NonSerialized]
		public float repeatTime = 0.04f;

		/// <summary>
		/// A jump press stays valid for this long, so a press made shortly before landing still
		/// produces a jump.
		/// </summary>
		[NonSerialized]
		public float timeout = 0.15f;

		[NonSerialized]
		public bool jumping;

		[NonSerialized]
		public bool doubleJumping;

		[NonSerialized]
		public bool canDoubleJump;

		[NonSerialized]
		public bool reachedApex;

		/// <summary>
		/// -10 marks that no press is pending, because any timeline time is past -10 + 0.15.
		/// </summary>
		[NonSerialized]
		public float lastButtonTime = -10f;

		[NonSerialized]
		public float lastTime = -1f;

		[NonSerialized]
		public float lastStartHeight;
	}

	public Chronos.Timeline timeline;

	public Transform spawnPoint;

	public PlatformerControllerMovement movement;

	public PlatformerControllerJumping jump;

	public bool canControl = true;

	public bool canMove = true;

	private CharacterController controller;

	private Transform activePlatform;

	private Vector3 activeLocalPlatformPoint;

	private Vector3 activeGlobalPlatformPoint;

	private bool areEmittersOn;

	private bool canJump;

	private Vector3 lastPlatformVelocity = Vector3.zero;

	private float lastJumpTime;

	/// <summary>
	/// Added to the position on every ConveyorBelt contact; SetConveyorBeltMovingDistance flips its
	/// sign.
	/// </summary>
	private Vector3 conveyorBeltMovingDistance = new Vector3(0.01f, 0f, 0f);

	private void Awake()
	{
		movement = new PlatformerControllerMovement();
		// These override the serialized defaults. With runSpeed at 2, full input targets 1.4 × 2 =
		// 2.8 units per second.
		movement.inAirControlAcceleration = 0.5f;
		movement.walkSpeed = 1.4f;
		movement.direction = base.transform.TransformDirection(Vector3.forward);
		controller = GetComponent<CharacterController>();
	}

	private void UpdateSmoothedMovementDirection()
	{
		float horizontalInput = 0f;
		// The posted direction is used up by resetting it to 0, so each value acts for one frame.
		// Keyboard axis input then overrides it.
		if (canControl && GameController.Instance.curDirection != 0)
		{
			horizontalInput = GameController.Instance.curDirection;
			GameController.Instance.curDirection = 0;
		}
		if (Input.GetAxisRaw("Horizontal") != 0f)
		{
			horizontalInput = Input.GetAxisRaw("Horizontal");
		}
		if (!canControl)
		{
			horizontalInput = 0f;
		}
		movement.isMoving = (Mathf.Abs(horizontalInput) > 0f);
		// The direction is kept when input stops, so the player keeps facing the last way it
		// moved.
		if (movement.isMoving)
		{
			movement.direction = new Vector3(horizontalInput, 0f, 0f);
		}
		if (controller.isGrounded)
		{
			// Lerp with the factor speedSmoothing × deltaTime: at 10 and 0.02 s, speed closes 20%
			// of the gap to the target each frame.
			float smoothing = movement.speedSmoothing * timeline.deltaTime;
			float targetSpeed = Mathf.Min(Mathf.Abs(horizontalInput), 1f);
			targetSpeed *= movement.walkSpeed;
			targetSpeed *= movement.runSpeed;
			movement.speed = Mathf.Lerp(movement.speed, targetSpeed, smoothing);
			movement.hangTime = 0f;
		}
		else
		{
			float smoothing = movement.speedSmoothing * timeline.deltaTime;
			float targetSpeed = Mathf.Min(Mathf.Abs(horizontalInput), 1f);
			targetSpeed *= movement.walkSpeed;
			targetSpeed *= movement.runSpeed;
			movement.speed = Mathf.Lerp(movement.speed, targetSpeed, smoothing);
			// hangTime counts time spent in the air and resets to 0 on the ground.
			movement.hangTime += timeline.deltaTime;
			if (movement.isMoving)
			{
				// Steering in the air builds up in inAirVelocity, which is cleared only on
				// landing.
				movement.inAirVelocity += new Vector3(Mathf.Sign(horizontalInput), 0f, 0f) * timeline.deltaTime * movement.inAirControlAcceleration;
			}
		}
	}

	private void FixedUpdate()
	{
		// Pins z at -0.15 so the 3D controller stays on the 2D plane.
		base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, -0.15f);
	}

	private void ApplyJumping()
	{
		if (!canControl)
		{
			return;
		}
		// The guards, in order, reject a jump when there is no control, when it is still within
		// repeatTime of the last jump, or when a jump is already under way.
		if (jump.lastTime + jump.repeatTime > timeline.time)
		{
			return;
		}
		if (jump.jumping)
		{
			return;
		}
		if (jump.enabled && timeline.time < jump.lastButtonTime + jump.timeout)
		{
			SoundController.Instance.PlaySound(ESoundFX.sound_jump, false);
			lastJumpTime = timeline.time;
			// Uses v = sqrt(2gh). With height 1 and gravity 20 this is sqrt(40) ≈ 6.32, enough to
			// rise about 1 unit.
			movement.verticalSpeed = CalculateJumpVerticalSpeed(jump.height);
			movement.inAirVelocity = lastPlatformVelocity;
			// DidJump on this object sets jumping and clears lastButtonTime, so one press gives
			// exactly one jump.
			SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void ApplyGravity()
	{
		if (jump.jumping && !jump.reachedApex && !(movement.verticalSpeed > 0.0))
		{
			jump.reachedApex = true;
		}
		// On the ground a small downward speed is kept instead of zero, so Move keeps touching the
		// floor and isGrounded stays true.
		if (controller.isGrounded)
		{
			movement.verticalSpeed = -movement.gravity * timeline.deltaTime;
			jump.canDoubleJump = false;
		}
		else
		{
			movement.verticalSpeed -= movement.gravity * timeline.deltaTime;
		}
		// Caps falling speed at maxFallSpeed, which is 10 by default.
		movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);
		if (movement.isInGravityArea)
		{
			movement.verticalSpeed = 1f;
		}
	}

	private float CalculateJumpVerticalSpeed(float targetJumpHeight)
	{
		return Mathf.Sqrt(2f * targetJumpHeight * movement.gravity);
	}

	private void DidJump()
	{
		jump.jumping = true;
		jump.reachedApex = false;
		jump.lastTime = timeline.time;
		jump.lastStartHeight = base.transform.position.y;
		jump.lastButtonTime = -10f;
	}

	private void UpdateEffects()
	{
		bool wereEmittersOn = areEmittersOn;
		// Emitters run only while rising in a jump, and they are toggled only when that state
		// changes.
		areEmittersOn = (jump.jumping && movement.verticalSpeed > 0.0);
		if (wereEmittersOn != areEmittersOn)
		{
			foreach (ParticleEmitter particleEmitter in GetComponentsInChildren<ParticleEmitter>())
			{
				particleEmitter.emit = areEmittersOn;
			}
		}
	}

	private void Update()
	{
		// Nothing moves while the game is not playing.
		if (!GameController.Instance.isPlaying)
		{
			return;
		}
		if (canControl && (Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.UpArrow)))
		{
			jump.lastButtonTime = timeline.time;
			canJump = false;
		}
		if (canControl && GameController.Instance.curPlayerJump == 1)
		{
			jump.lastButtonTime = timeline.time;
			GameController.Instance.curPlayerJump = 0;
			canJump = false;
		}
		UpdateSmoothedMovementDirection();
		ApplyGravity();
		ApplyJumping();
		// activePlatform comes from the previous frame's collisions, and the platform's motion
		// since then is applied as a direct position shift.
		if (activePlatform != null)
		{
			Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
			Vector3 moveDistance = newGlobalPlatformPoint - activeGlobalPlatformPoint;
			base.transform.position += moveDistance;
			lastPlatformVelocity = Vector3.zero;
		}
		else
		{
			lastPlatformVelocity = Vector3.zero;
		}
		// Cleared before Move, so only a contact raised during this Move can set it again.
		activePlatform = null;
		Vector3 lastPosition = base.transform.position;
		Vector3 currentMovementOffset = movement.direction * movement.speed + new Vector3(0f, movement.verticalSpeed, 0f) + movement.inAirVelocity;
		currentMovementOffset *= timeline.deltaTime;
		movement.collisionFlags = controller.Move(currentMovementOffset);
		// Measured from the actual displacement, so it includes blocking by collisions and being
		// carried by a platform.
		movement.velocity = (base.transform.position - lastPosition) / timeline.deltaTime;
		if (activePlatform != null)
		{
			activeGlobalPlatformPoint = base.transform.position;
			activeLocalPlatformPoint = activePlatform.InverseTransformPoint(base.transform.position);
		}
		// Holding Fire1, or having a near-zero direction, uses a rate of 100, which turns the
		// player almost instantly.
		if (movement.direction.sqrMagnitude > 0.01 && !Input.GetButton("Fire1"))
		{
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(movement.direction), timeline.deltaTime * movement.rotationSmoothing);
		}
		else
		{
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(movement.direction), timeline.deltaTime * 100f);
		}
		if (controller.isGrounded)
		{
			movement.inAirVelocity = Vector3.zero;
			// inAirVelocity was just zeroed above, so the new direction comes from direction times
			// speed alone.
			if (jump.jumping || jump.doubleJumping)
			{
				jump.jumping = false;
				jump.doubleJumping = false;
				jump.canDoubleJump = false;
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
				Vector3 landingMovement = movement.direction * movement.speed + movement.inAirVelocity;
				if (landingMovement.sqrMagnitude > 0.01)
				{
					movement.direction = landingMovement.normalized;
				}
			}
		}
		UpdateEffects();
	}

	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Upward hits are ignored. A downward hit on an upward-facing surface, or a leftward hit
		// on a right-facing wall, makes that collider the active platform.
		if (!(hit.moveDirection.y > 0.01f))
		{
			if (hit.moveDirection.y < -0.9f && hit.normal.y > 0.9f)
			{
				activePlatform = hit.collider.transform;
			}
			if (hit.moveDirection.x < -0.9f && hit.normal.x > 0.9f)
			{
				activePlatform = hit.collider.transform;
			}
			// Matched by object name; each contact during a Move nudges the player 0.01 units
			// along x.
			if (hit.gameObject.name == "ConveyorBelt")
			{
				base.transform.position += conveyorBeltMovingDistance;
			}
		}
	}

	public void SetConveyorBeltMovingDistance(bool isRightDirection)
	{
		conveyorBeltMovingDistance = ((!isRightDirection) ? new Vector3(-0.01f, 0f, 0f) : new Vector3(0.01f, 0f, 0f));
	}

	public float GetSpeed()
	{
		return movement.speed;
	}

	public Vector3 GetVelocity()
	{
		return movement.velocity;
	}

	public bool IsMoving()
	{
		return movement.isMoving;
	}

	public bool IsJumping()
	{
		return jump.jumping;
	}

	private bool IsDoubleJumping()
	{
		return jump.doubleJumping;
	}

	private bool canDoubleJump()
	{
		return jump.canDoubleJump;
	}

	private bool IsTouchingCeiling()
	{
		return (movement.collisionFlags & CollisionFlags.CollidedAbove) != 0;
	}

	private Vector3 GetDirection()
	{
		return movement.direction;
	}

	public Vector3 GetDirection2()
	{
		return movement.direction;
	}

	public float GetHangTime()
	{
		return movement.hangTime;
	}

	private void Reset()
	{
		base.gameObject.tag = "Player";
	}

	public void SetControllable(bool controllable)
	{
		canControl = controllable;
	}

	public bool IsGrounded()
	{
		return controller.isGrounded;
	}
}
