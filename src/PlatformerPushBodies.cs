using UnityEngine;

public class PlatformerPushBodies : MonoBehaviour
{

	private float lastSoundTime;
	private Controller2D controller;
	private Animator mAnimator;
	public float pushPower = 0.5f;
	public LayerMask pushLayers = -1;
	private float pushPowerFix = 1f;
	// Use this for initialization
	void Start()
	{
		controller = GetComponent<Controller2D>();
		mAnimator = GetComponent<Animator>();
	}


	/// <summary>
	/// Unity calls this when this object's character controller hits a collider while moving. Only
	/// non-kinematic rigidbodies on pushLayers, hit from the side or above, get pushed.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		Rigidbody body = hit.collider.attachedRigidbody;
		// no rigidbody
		if (body == null || body.isKinematic)
			return;

		// only push objects on the push layers
		LayerMask hitObjLayer = 1 << body.gameObject.layer;
		// Layer 8 gives mask 256; a zero AND means the layer is not in pushLayers. The default of
		// -1 sets every bit, so every layer passes.
		if (((int)hitObjLayer & pushLayers.value) == 0) return;

		// We dont want to push objects below us
		if (hit.moveDirection.y < -0.3f)
			return;

		// The push sound plays at most once every 1.5 seconds.
		if ((Time.time - lastSoundTime) < 1.5f)
		{
		}
		else
		{
			SoundController.Instance.PlaySound(ESoundFX.sound_pushobject);
			lastSoundTime = Time.time;
		}

		// Airborne pushes are 80% as strong. Speed is capped at walkSpeed, so moving faster never
		// pushes harder.
		pushPowerFix = controller.IsGrounded() ? 1f : 0.8f;
		// Calculate push direction from move direction,
		// we only push objects to the sides never up and down
		Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
		// If you know how fast your character is trying to move,
		// then you can also multiply the push velocity by that.
		body.velocity = pushDir * pushPowerFix * pushPower * Mathf.Min(controller.GetSpeed(), controller.movement.walkSpeed);

		mAnimator.SetBool("isPushing", true);

		// not moving enough? stop the pushing animation
		if (controller.GetSpeed() < 0.1f)
		{
			mAnimator.SetBool("isPushing", false);
		}
	}
}
