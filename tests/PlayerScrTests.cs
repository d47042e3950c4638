/*
 * Builds a player body with a CharacterController, plus a camera carrying FpsCameraScr, then calls
 * Update directly, one frame at a time. Input axes stand in for a stick, and each test reads the
 * player's public speeds, flags and position. Because Input and Time are static, the constructor
 * clears the axes left by earlier tests. The tests expect speeds of 5 and 10 even though they
 * never set moveSpeed or runSpeed.
 */
using UnityEngine;
using Xunit;

// Time and Input are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerScrTests {
	PlayerScr player;

	public PlayerScrTests () {
		Input.axes.Clear();
		GameObject camera = new GameObject("FpsCamera");
		camera.AddComponent<FpsCameraScr>();
		GameObject body = new GameObject("Player");
		body.AddComponent<CharacterController>();
		player = body.AddComponent<PlayerScr>();
		player.startMoveVelocity = 10;
		player.jumpForce = 8;
		player.reduceJumpVelocity = 16;
		player.fpsCamera = camera.transform;
		player.Awake();
		// Taken after Awake, which the first test expects to have set the rate to 60.
		Time.deltaTime = 1f / Application.targetFrameRate;
		player.Start();
	}

	void Frames (int count) {
		for (int i = 0; i < count; i++) player.Update();
	}

	Vector3 Position { get { return player.transform.position; } }

	[Fact]
	public void WalksAlongItsFacingAndSlowsToRest () {
		Assert.Equal(60, Application.targetFrameRate);
		// A +90 degree turn about y maps forward (0,0,1) onto +x, so walking should move along x
		// while z stays 0.
		player.transform.Rotate(Vector3.up * 90);
		// A small push of 0.2 is expected not to start walking.
		Input.axes["Vertical"] = 0.2f;
		Frames(10);
		Assert.False(player.walking);
		Assert.Equal(0, Position.x);

		Input.axes["Vertical"] = 1;
		Frames(29);
		Assert.True(player.currentMoveVelocity < 5);
		Frames(1);
		// The speed reaches 5 on exactly the 30th frame, 0.5 s in, and stays below 5 on the 29th.
		Assert.Equal(5, player.currentMoveVelocity, 3);
		Assert.True(Position.x > 1);
		Assert.Equal(0, Position.z, 4);

		Input.axes["Vertical"] = 0;
		Frames(40);
		Assert.Equal(0, player.currentMoveVelocity);
		Assert.False(player.walking || player.stopWalking);
		float restX = Position.x;
		Frames(5);
		// Once at rest, the player must not drift.
		Assert.Equal(restX, Position.x);
	}

	[Fact]
	public void StrafesAlongItsRightVector () {
		Input.axes["Horizontal"] = 1;
		Frames(30);
		Assert.Equal(5, player.currentStrafeVelocity, 3);
		Assert.True(Position.x > 1);
		Input.axes["Horizontal"] = 0;
		Frames(40);
		Assert.Equal(0, player.currentStrafeVelocity);
		Assert.False(player.stopStrafingRight);

		float restX = Position.x;
		Input.axes["Horizontal"] = -1;
		Frames(30);
		Assert.Equal(-5, player.currentStrafeVelocity, 3);
		Assert.True(Position.x < restX - 1);
		// With no turn, the right vector is (1,0,0), so z stays exactly 0.
		Assert.Equal(0, Position.z);
		Input.axes["Horizontal"] = 0;
		Frames(40);
		Assert.Equal(0, player.currentStrafeVelocity);
		Assert.False(player.stopStrafingLeft);
	}

	[Fact]
	public void RunsUpToRunSpeedAndBackToMoveSpeed () {
		player.running = true;
		Input.axes["Vertical"] = 1;
		Frames(60);
		Assert.Equal(10, player.currentMoveVelocity, 3);
		player.running = false;
		Frames(30);
		Assert.Equal(5, player.currentMoveVelocity, 3);
	}

	[Fact]
	public void ReadsNoAxisWhilePaused () {
		// The pause flag is reached through the camera's component, the same path the player
		// script is given.
		player.fpsCamera.GetComponent<FpsCameraScr>().gamePaused = true;
		Input.axes["Vertical"] = 1;
		Frames(10);
		Assert.False(player.walking);
		Assert.Equal(0, Position.z);
	}

	[Fact]
	public void EveryStopFlagClearsAtRest () {
		Input.axes["Vertical"] = -1;
		Frames(30);
		Input.axes["Vertical"] = 0;
		Frames(40);
		Assert.Equal(0, player.currentMoveVelocity);
		Assert.False(player.stopWalking || player.stopWalkingBack);
		// Each reversal releases the stick while the speed still has the other sign.
		foreach (float side in new float[] { 1, -1 }) {
			Input.axes["Horizontal"] = side;
			Frames(30);
			Input.axes["Horizontal"] = -side;
			Frames(5);
			Input.axes["Horizontal"] = 0;
			Frames(40);
			Assert.Equal(0, player.currentStrafeVelocity);
			Assert.False(player.stopStrafingLeft || player.stopStrafingRight);
		}
	}

	[Fact]
	public void JumpsFromTheFloorAndLands () {
		// One frame first lets Move mark the controller grounded, since isGrounded starts false.
		Frames(1);
		player.jumping = true;
		player.currentJumpVelocity = 0;
		float lastY = 0;
		// The push falls from jumpForce to 0 over jumpForce / reduceJumpVelocity = 0.5 s.
		for (int i = 0; i < 28; i++) {
			Frames(1);
			Assert.True(Position.y > lastY);
			lastY = Position.y;
		}
		// 28 rising frames plus this one make 29, and the push is still above 0. The next frame,
		// the 30th at 0.5 s, brings it to 0.
		Frames(1);
		Assert.True(player.fakeJumpVelocity > 0);
		Frames(1);
		Assert.Equal(0, player.fakeJumpVelocity, 4);
		// The stub controller clamps y at 0, so this loop ends on landing.
		while (Position.y > 0) {
			Assert.True(player.jumping);
			Frames(1);
		}
		Assert.False(player.jumping);
	}

	[Fact]
	public void ReverseTriggerIsKnownByName () {
		// The trigger is recognised by the name "ReverseTrigger", the same name the example gives
		// its collider.
		player.OnTriggerStay(new GameObject("Wall").AddComponent<Collider>());
		Assert.False(player.inReverseTrigger);
		player.OnTriggerStay(new GameObject("ReverseTrigger").AddComponent<Collider>());
		Assert.True(player.inReverseTrigger);
		player.OnTriggerExit();
		Assert.False(player.inReverseTrigger);
	}
}
