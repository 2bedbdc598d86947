// Gameplay: moving, animator, pushing, footsteps, touch pad and camera.
using UnityEngine;
using Xunit;

public class GameplayTests
{
	/// <summary>
	/// Holding the mouse with the right pad pressed must carry the player past x = 0.5 within 30
	/// frames. A jump press must then lift it above y = 1.5 within ten more frames.
	/// </summary>
	[Fact]
	public void Moving_TouchPadWalksAndJumps()
	{
		Scene.Reset();
		Controller2D player = Scene.Stage();
		Scene.Add<UITouchPadController>();
		Host.SetMouseButton(0, true);
		UITouchPadController.Instance.OnTouchPadRightDown();
		Host.Steps(30);
		Assert.True(player.transform.position.x > 0.5f);
		UITouchPadController.Instance.OnTouchPadJumpDown();
		Host.Steps(10);
		Assert.True(player.transform.position.y > 1.5f);
	}

	/// <summary>
	/// With the axis at -1, one frame brings the ground speed to a sixth of 2.8, about 0.467. 120
	/// more frames settle it at 2.8 to three decimals. The player's forward vector must then point
	/// almost fully along -x.
	/// </summary>
	[Fact]
	public void Moving_GroundSpeedEasesToward2point8()
	{
		Scene.Reset();
		Controller2D player = Scene.Stage();
		Host.SetAxis("Horizontal", -1f);
		Host.Step();
		Assert.Equal(2.8f / 6f, player.GetSpeed(), 3);
		Host.Steps(120);
		Assert.Equal(2.8f, player.GetSpeed(), 3);
		Assert.True((player.transform.rotation * Vector3.forward).x < -0.9f);
	}

	[Fact]
	public void Moving_JumpStartsAt6point32AndLands()
	{
		Scene.Reset();
		Controller2D player = Scene.Stage();
		Host.SetKey(KeyCode.UpArrow, true);
		Host.Step();
		// The first frame with the up key gives a vertical speed of the square root of 40, about
		// 6.325.
		Assert.Equal(Mathf.Sqrt(40f), player.movement.verticalSpeed, 3);
		float top = 0f;
		// Over 90 frames the highest y is tracked. The peak must lie between 1.95 and 2.1, and the
		// player must end back at y = 1, grounded and not jumping.
		for (int i = 0; i < 90; i++)
		{
			// Jump is pressed only on the frame with i = 20. One jump sound in total shows that
			// this press starts no second jump.
			Host.SetButton("Jump", i == 20);
			Host.Step();
			top = Mathf.Max(top, player.transform.position.y);
		}
		Assert.InRange(top, 1.95f, 2.1f);
		Assert.Equal(1f, player.transform.position.y, 3);
		Assert.True(player.IsGrounded());
		Assert.False(player.IsJumping());
		Assert.Equal(1, Played("sound_jump"));
	}

	[Fact]
	public void Moving_ConveyorBeltShifts0point01PerHit()
	{
		Scene.Reset();
		Controller2D player = Scene.Stage();
		Scene.Box("ConveyorBelt", new Vector3(0f, -0.5f, 0f), new Vector3(4f, 1f, 1f));
		// Ten frames of 1/30 s on the belt move the player to x = 0.1, which is 0.01 per frame.
		// After the distance is set with false, five frames take it back to 0.05, again 0.01 per
		// frame.
		Host.Steps(10, 1f / 30f);
		Assert.Equal(0.1f, player.transform.position.x, 4);
		player.SetConveyorBeltMovingDistance(false);
		Host.Steps(5);
		Assert.Equal(0.05f, player.transform.position.x, 4);
	}

	[Fact]
	public void Moving_PlayerRidesAMovingFloor()
	{
		Scene.Reset();
		Controller2D player = Scene.Stage();
		// The collider found at (9, -0.5, 0) is moved one unit right. In one frame the player must
		// move by the same unit, to x = 1.
		Physics.OverlapSphere(new Vector3(9f, -0.5f, 0f), 0.1f)[0].transform.position += Vector3.right;
		Host.Step();
		Assert.Equal(1f, player.transform.position.x, 3);
	}

	/// <summary>
	/// The animator's parameters mirror the controller. moveSpeed equals GetSpeed, isGrounded is
	/// false two frames after Jump, and verticalVelocity equals the vertical speed. Once the game
	/// marks the player dead and stops playing, isDead is set and moveSpeed drops to 0.
	/// </summary>
	[Fact]
	public void Animator_SpeedGroundRiseDeathAndStop()
	{
		Scene.Reset();
		Controller2D player = Scene.Stage();
		Animator anim = player.GetComponent<Animator>();
		Host.SetAxis("Horizontal", 1f);
		Host.Steps(20);
		Assert.Equal(player.GetSpeed(), anim.GetFloat("moveSpeed"));
		Assert.True(anim.GetBool("isGrounded"));
		Host.SetButton("Jump", true);
		Host.Steps(2);
		Assert.False(anim.GetBool("isGrounded"));
		Assert.Equal(player.movement.verticalSpeed, anim.GetFloat("verticalVelocity"));
		GameController.Instance.isPlayerDead = true;
		GameController.Instance.isPlaying = false;
		Host.Step();
		Assert.True(anim.GetBool("isDead"));
		Assert.Equal(0f, anim.GetFloat("moveSpeed"));
	}

	/// <summary>
	/// Walking right for 120 frames into a dynamic crate at x = 1.5 must leave it moving at 0.695
	/// along x. The push sound must play only once.
	/// </summary>
	[Fact]
	public void Pushing_WalkingIntoACrateMovesIt()
	{
		Scene.Reset();
		Controller2D player = Scene.Stage();
		player.gameObject.AddComponent<PlatformerPushBodies>();
		BoxCollider crate = Scene.Box("Crate", new Vector3(1.5f, 0.5f, 0f), Vector3.one);
		Rigidbody body = crate.gameObject.AddComponent<Rigidbody>();
		Host.SetAxis("Horizontal", 1f);
		Host.Steps(120);
		Assert.Equal(0.695f, body.velocity.x, 3);
		Assert.Equal(1, Played("sound_pushobject"));
	}

	[Fact]
	public void Pushing_WeakerInAirNotBelowKinematicOrOffLayer()
	{
		Scene.Reset();
		Controller2D player = Scene.Stage();
		// pushLayers = 1 is a mask with only layer 0 set, so the crate falls outside it once it is
		// moved to layer 8 below.
		player.gameObject.AddComponent<PlatformerPushBodies>().pushLayers = 1;
		BoxCollider crate = Scene.Box("Crate", new Vector3(9f, 9f, 0f), Vector3.one);
		Rigidbody body = crate.gameObject.AddComponent<Rigidbody>();
		Host.SetAxis("Horizontal", 1f);
		Host.Steps(100);
		// A hit straight right on the ground gives 0.7. The player is then lifted three units, and
		// after one frame in the air the same hit gives 0.56, which is 0.7 times 0.8.
		Assert.Equal(0.7f, Push(player, crate, Vector3.right).x, 4);
		Assert.True(player.GetComponent<Animator>().GetBool("isPushing"));
		player.transform.position += Vector3.up * 3f;
		Host.Step();
		Assert.Equal(0.56f, Push(player, crate, Vector3.right).x, 4);
		// A hit whose direction points downward, with y = -0.8, pushes nothing.
		Assert.Equal(Vector3.zero, Push(player, crate, new Vector3(0.6f, -0.8f, 0f)));
		crate.gameObject.layer = 8;
		Assert.Equal(Vector3.zero, Push(player, crate, Vector3.right));
		crate.gameObject.layer = 0;
		// Back on layer 0 but kinematic, the crate is still not pushed.
		body.isKinematic = true;
		Assert.Equal(Vector3.zero, Push(player, crate, Vector3.right));
		// The several pushes in this test still give a single push sound.
		Assert.Equal(1, Played("sound_pushobject"));
	}

	/// <summary>
	/// A trigger hit from the ground collider must play the walk sound once. It must also spawn the
	/// registered Dust prefab at the foot's position.
	/// </summary>
	[Fact]
	public void Footsteps_GroundSpawnsDustAndPlaysWalk()
	{
		Scene.Reset();
		Controller2D player = Scene.Stage();
		PlayerFoot foot = Scene.Add<PlayerFoot>(player.gameObject);
		foot.collisionParticleEffect = Scene.Make("Dust", null, typeof(ParticleEmitter));
		Host.RegisterPrefab("Dust", foot.collisionParticleEffect);
		Host.Steps(20);
		foot.SendMessage("OnTriggerEnter", Scene.Box("Ground", new Vector3(0f, -9f, 0f), Vector3.one));
		Assert.Equal(1, Played("sound_walk"));
		Component dust = (Component)Object.FindObjectOfType(typeof(ParticleEmitter));
		Assert.True(dust.transform.position == foot.transform.position);
	}

	[Fact]
	public void Footsteps_OnlyWhilePlayingAtMostEvery0point3s()
	{
		Scene.Reset();
		Scene.Sound();
		GameController game = Scene.Game();
		PlayerFoot foot = Scene.Add<PlayerFoot>();
		Collider platform = Scene.Box("MovingPlatformer", Vector3.zero, Vector3.one);
		Host.Steps(30);
		// With isPlaying false the platform hit is ignored. A collider named Wall is ignored even
		// while playing, so no walk sound has played yet.
		game.isPlaying = false;
		foot.SendMessage("OnTriggerEnter", platform);
		game.isPlaying = true;
		foot.SendMessage("OnTriggerEnter", Scene.Box("Wall", Vector3.zero, Vector3.one));
		Assert.Equal(0, Played("sound_walk"));
		// The first platform hit sounds. A second hit 0.2 s later falls inside the 0.3 s gap and
		// stays silent, while a third at 0.35 s sounds again.
		foot.SendMessage("OnTriggerEnter", platform);
		Host.Step(0.2f);
		foot.SendMessage("OnTriggerEnter", platform);
		Assert.Equal(1, Played("sound_walk"));
		Host.Step(0.15f);
		foot.SendMessage("OnTriggerEnter", platform);
		Assert.Equal(2, Played("sound_walk"));
	}

	[Fact]
	public void TouchPad_LeftWinsOneJumpPerPressLiftClears()
	{
		Scene.Reset();
		Scene.Sound();
		GameController game = Scene.Game();
		UITouchPadController pad = Scene.Add<UITouchPadController>();
		Host.SetMouseButton(0, true);
		// Left and right held together give direction -1, so left wins. Releasing left falls back
		// to the right pad, which is still held, and gives 1.
		pad.OnTouchPadLeftDown();
		pad.OnTouchPadRightDown();
		pad.OnTouchPadJumpDown();
		Host.Step();
		Assert.Equal(-1, game.curDirection);
		// curPlayerJump is 1 on the press frame and 0 on the next, though the jump pad is still
		// held. Only releasing it and pressing again gives another 1.
		Assert.Equal(1, game.curPlayerJump);
		pad.OnTouchPadLeftUp();
		Host.Step();
		Assert.Equal(1, game.curDirection);
		Assert.Equal(0, game.curPlayerJump);
		pad.OnTouchPadJumpUp();
		pad.OnTouchPadJumpDown();
		Host.Step();
		Assert.Equal(1, game.curPlayerJump);
		pad.OnTouchPadJumpUp();
		// Lifting the mouse clears the direction. Pressing the mouse again does not bring back the
		// right pad that was held before.
		Host.SetMouseButton(0, false);
		Host.Step();
		Assert.Equal(0, game.curDirection);
		Host.SetMouseButton(0, true);
		Host.Step();
		Assert.Equal(0, game.curDirection);
	}

	/// <summary>
	/// The camera sits on the target at z = -10. A left wall collider found around (-30, 5) carries
	/// a mesh with vertex 3 at (-20, 35, -1.01) and a black material.
	/// </summary>
	[Fact]
	public void Camera_FollowsAndBuildsBlackWalls()
	{
		Scene.Reset();
		FollowCamera2D cam = Follow(new Vector3(3f, 4f, 0f));
		Assert.True(cam.transform.position == new Vector3(3f, 4f, -10f));
		Collider left = Physics.OverlapSphere(new Vector3(-30f, 5f, 0f), 0.1f)[0];
		Assert.True(left.GetComponent<MeshFilter>().mesh.vertices[3] == new Vector3(-20f, 35f, -1.01f));
		Assert.True(left.GetComponent<MeshRenderer>().material.color == Color.black);
	}

	/// <summary>
	/// Far targets are clamped to the bounds. (100, -100) puts the camera at (11.125, 0), and
	/// (-100, 100) puts it at (-11.125, 12.5).
	/// </summary>
	[Theory]
	[InlineData(100f, -100f, 11.125f, 0f)]
	[InlineData(-100f, 100f, -11.125f, 12.5f)]
	public void Camera_StaysInBoundsHalfHeightKeptAtTop(float x, float y, float camX, float camY)
	{
		Scene.Reset();
		FollowCamera2D cam = Follow(new Vector3(x, y, 0f));
		Assert.Equal(camX, cam.transform.position.x, 3);
		Assert.Equal(camY, cam.transform.position.y, 3);
	}

	/// <summary>
	/// Counts the entries of the host's sound log that equal the clip name, so each repeated play
	/// counts.
	/// </summary>
	internal static int Played(string clip)
	{
		return Host.SoundsPlayed.FindAll(s => s == clip).Count;
	}

	/// <summary>
	/// Sends one controller hit straight to the player and returns the crate velocity that hit
	/// caused.
	/// </summary>
	static Vector3 Push(Controller2D player, Collider crate, Vector3 direction)
	{
		// Zeroing the velocity first means the returned value comes from this hit alone, not from
		// earlier pushes or physics.
		crate.attachedRigidbody.velocity = Vector3.zero;
		player.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = crate, moveDirection = direction });
		return crate.attachedRigidbody.velocity;
	}

	// The start's camera following a target there, after its Start.
	static FollowCamera2D Follow(Vector3 target)
	{
		FollowCamera2D cam = Scene.FollowCamera(Scene.Make("Target"));
		// The target is moved before the step, so the camera's Start and first follow already see
		// it there.
		cam.target.transform.position = target;
		Host.Step();
		return cam;
	}
}
