/*
 * Copies Controller2D and GameController state into Animator parameters every frame, naming each
 * parameter through the constants below.
 */
using UnityEngine;

public class Controller2DAnimator : MonoBehaviour
{
	private const string STR_ANI_MoveSpeed = "moveSpeed";

	private const string STR_ANI_VerticalVelocity = "verticalVelocity";

	private const string STR_ANI_isDead = "isDead";

	private const string STR_ANI_isPushing = "isPushing";

	private const string STR_ANI_isGrounded = "isGrounded";

	private Controller2D mController2D;

	private Animator mAnimator;

	private void Awake()
	{
		mController2D = GetComponent<Controller2D>();
		mAnimator = GetComponent<Animator>();
	}

	private void Update()
	{
		// moveSpeed updates only while grounded, so it holds its last ground value while in the
		// air.
		if (mController2D.IsGrounded())
		{
			mAnimator.SetFloat(STR_ANI_MoveSpeed, mController2D.movement.speed);
			mAnimator.SetBool(STR_ANI_isGrounded, true);
		}
		else
		{
			mAnimator.SetBool(STR_ANI_isGrounded, false);
		}
		if (mController2D.IsJumping())
		{
			mAnimator.SetFloat(STR_ANI_VerticalVelocity, mController2D.movement.verticalSpeed);
		}
		// isDead is set here but never cleared.
		if (GameController.Instance.isPlayerDead)
		{
			mAnimator.SetBool(STR_ANI_isDead, true);
		}
		// isPushing is always reset to false.
		mAnimator.SetBool(STR_ANI_isPushing, false);
		// This runs after the grounded update, so a zero speed takes effect whenever play stops.
		if (!GameController.Instance.isPlaying)
		{
			mAnimator.SetFloat(STR_ANI_MoveSpeed, 0f);
		}
	}
}
