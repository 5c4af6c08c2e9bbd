/*
 * Exercises the ball through whole frames. Each test builds a Level (or a special setup from
 * Slingshot or InPlay), advances the shared engine clock with Host.Frame or Host.Run, and feeds
 * touches through Level.Touch. It then checks positions, ball states, played sounds and face
 * clips. Helper's Dropped gives a level whose ball has already been released. Near compares
 * vectors within a tolerance of 0.01 unless one is given, and Clip names the face animator's
 * current clip.
 */
using UnityEngine;
using Xunit;
using static Helper;

public class BallTests
{
	[Fact]
	public void DropStartFollowsTheFingerInXThenFalls()
	{
		Level level = new Level();
		// Each test runs one frame before its first touch, as Helper.Dropped does.
		Host.Frame();
		level.Touch(level.ball.transform.position, TouchPhase.Began);
		// Ten moves toward (3, 8, 2) let the ball catch up with the finger. Only x is taken, so
		// the ball ends at (3, 5, 0) with its starting y and z unchanged.
		for (int i = 0; i < 10; i++)
			level.Touch(new Vector3(3, 8, 2), TouchPhase.Moved);
		Near(new Vector3(3, 5, 0), level.ball.transform.position);
		level.Touch(new Vector3(3, 8, 2), TouchPhase.Ended);
		// The release hides the start platform and turns off its collider, so nothing is left
		// under the ball.
		Assert.False(level.platform.renderer.enabled || level.platform.collider.enabled);
		Assert.Equal(GameState.playing, level.manager.gameState);
		Assert.Equal("start fall", Clip(level.face));
		Assert.Contains(level.fall, level.ball.audio.played);
		// Falling from y 5 for the whole half second at 9.81 gives about 5 − ½ × 9.81 × 0.5² ≈
		// 3.8, inside the checked range of 0 to 4.
		Host.Run(0.5f);
		Assert.Equal(BallState.moveMode, level.ball.ballState);
		Assert.InRange(level.ball.transform.position.y, 0, 4);
	}

	[Fact]
	public void DragIsClampedAndATouchOffTheBallOrASoundWithSoundsOffIsHarmless()
	{
		Level level = new Level();
		// With sounds off, the release at the end must leave the ball's audio source empty.
		level.manager.soundsEnabled = false;
		Host.Frame();
		// A touch at (-3, 0, 0) misses the ball, so the ball stays idle and the later drag starts
		// fresh.
		level.Touch(new Vector3(-3, 0, 0), TouchPhase.Began);
		Assert.Equal(BallState.idleMode, level.ball.ballState);
		level.Touch(level.ball.transform.position, TouchPhase.Began);
		// Dragging toward x 9 is clamped, and the ball stops at x 5.
		for (int i = 0; i < 10; i++)
			level.Touch(new Vector3(9, 5, 0), TouchPhase.Moved);
		Assert.Equal(5, level.ball.transform.position.x);
		level.Touch(new Vector3(9, 5, 0), TouchPhase.Ended);
		Assert.Empty(level.ball.audio.played);
	}

	[Fact]
	public void AReleaseInAFrameWithNoFixedStepStillLetsTheBallGo()
	{
		Level level = new Level();
		Host.Frame();
		level.Touch(level.ball.transform.position, TouchPhase.Began);
		// The third argument false gives a release in a frame where no fixed step runs. The next
		// frame must still put the ball in move mode.
		level.Touch(level.ball.transform.position, TouchPhase.Ended, false);
		Host.Frame();
		Assert.Equal(BallState.moveMode, level.ball.ballState);
	}

	// The ball on a slingshot whose shoot zone is at the origin and whose own collider, behind,
	// is below it or around the ball; eased down-left, then touched.
	static Level Slingshot(Vector3 colliderSize)
	{
		Level level = new Level();
		level.ball.isSlingshotAtStart = true;
		// The slingshot's own collider sits at (0, -3, 1). Its size decides whether it lies below
		// the ball or around it. The shoot zone child is made at the origin, the point the pull is
		// measured from.
		GameObject slingshot = Level.Solid("Slingshot", "slingshot", new Vector3(0, -3, 1), colliderSize);
		Level.Make("ShootZone", "Untagged", Vector3.zero, slingshot.transform);
		// 1.6 s of easing bring the ball to about (-2.5, -2.5, 0), within 0.5. The touch is placed
		// on that position so it lands on the ball.
		Host.Run(1.6f);
		Near(new Vector3(-2.5f, -2.5f, 0), level.ball.transform.position, 0.5f);
		level.Touch(level.ball.transform.position, TouchPhase.Began);
		Assert.Equal(BallState.slingshotDrag, level.ball.ballState);
		return level;
	}

	[Fact]
	public void SlingshotPullIsLimitedAndItsImpulseClamped()
	{
		// The pull toward x -10 is limited to 3 units from the shoot zone, so the ball stops at
		// (-3, 0, 0).
		Level level = Slingshot(new Vector3(1, 2, 1));
		for (int i = 0; i < 20; i++)
			level.Touch(new Vector3(-10, 0, 0), TouchPhase.Moved);
		Near(new Vector3(-3, 0, 0), level.ball.transform.position);
		level.Touch(new Vector3(-10, 0, 0), TouchPhase.Ended);
		Assert.Equal(BallState.moveMode, level.ball.ballState);
		// Squaring a pull of 3 would give 9, so the release impulse is clamped to 3.5 in x.
		Assert.Equal(3.5f, level.ball.rigidbody.velocity.x, 3);
	}

	[Fact]
	public void ShortSlingshotPullGivesItsSquareAndInsideTheSlingshotTheBallIsNudged()
	{
		Level level = Slingshot(new Vector3(1, 2, 1));
		for (int i = 0; i < 20; i++)
			level.Touch(new Vector3(-1.5f, 0, 0), TouchPhase.Moved);
		Near(new Vector3(-1.5f, 0, 0), level.ball.transform.position);
		level.Touch(new Vector3(-1.5f, 0, 0), TouchPhase.Ended);
		// A pull of 1.5 gives 1.5 × 1.5 = 2.25, which is below the 3.5 clamp, so the square is
		// used as it is.
		Assert.Equal(2.25f, level.ball.rigidbody.velocity.x, 3);

		// A 20 by 20 by 2 collider puts the ball inside the slingshot. One move toward (3, 3, 0)
		// then shifts it only Host.step to the left instead of toward the finger.
		level = Slingshot(new Vector3(20, 20, 2));
		Vector3 from = level.ball.transform.position;
		level.Touch(new Vector3(3, 3, 0), TouchPhase.Moved);
		Near(from + Vector3.left * Host.step, level.ball.transform.position, 0.001f);
	}

	[Theory]
	[InlineData(BallControlType.X, true, false)]
	[InlineData(BallControlType.Y, false, true)]
	[InlineData(BallControlType.XY, true, true)]
	public void TiltPushesTheBallAlongItsAxes(BallControlType type, bool pushedX, bool pushedUp)
	{
		Level level = Dropped();
		level.ball.ballControl = true;
		level.ball.ballControlType = type;
		// Tilt (1, 0, -1) runs for 0.1 s. X control gives positive x velocity, and Y control gives
		// upward velocity despite gravity. The axis a type does not control must not gain positive
		// velocity.
		Input.acceleration = new Vector3(1, 0, -1);
		Host.Run(0.1f);
		Assert.Equal(pushedX, level.ball.rigidbody.velocity.x > 0);
		Assert.Equal(pushedUp, level.ball.rigidbody.velocity.y > 0);
	}

	[Fact]
	public void AHitMovesTheHitParticleSoundsAndSurprisesThenMouth()
	{
		Level level = Dropped();
		// By 1.6 s the ball has reached the floor. The engine's contact point is the ball's stop
		// position clamped into the floor's box, so the hit particle is expected at x 0 on the
		// floor's top, y -5.5.
		Host.Run(1.6f);
		Near(new Vector3(0, -5.5f, 0), level.hitParticle.transform.position, 0.05f);
		Assert.True(level.hitParticle.particleSystem.isPlaying);
		Assert.Contains(level.hit, level.ball.audio.played);
		// Face clips 2 to 4 are the surprised look. One second later the face is back on the clip
		// named mouth.
		Assert.InRange(level.face.current, 2, 4);
		Host.Run(1);
		Assert.Equal("mouth", Clip(level.face));
	}

	[Theory]
	[InlineData("Trampoline")]
	[InlineData("Slider")]
	[InlineData("ShackingSticks")]
	[InlineData("Limit")]
	[InlineData("LetalContact")]
	public void WhatTheBallHitsDecidesParticleSoundAndLoss(string kind)
	{
		Level level = new Level();
		// Each case changes only the floor, the thing the dropped ball strikes: by a component, by
		// its name or by its tag.
		if (kind == "Trampoline")
			level.floor.AddComponent<Trampoline>();
		if (kind == "Slider")
			level.floor.AddComponent<Slider>();
		if (kind == "ShackingSticks")
			level.floor.AddComponent<ShackingSticks>();
		if (kind == "Limit")
			level.floor.name = kind;
		if (kind == "LetalContact")
			level.floor.tag = kind;
		Host.Frame();
		level.Touch(level.ball.transform.position, TouchPhase.Began);
		level.Touch(level.ball.transform.position, TouchPhase.Ended);
		Host.Run(1.6f);
		// Only Trampoline and Slider move the hit particle below y -5. The hop sound is heard only
		// for Trampoline, the hit sound only for ShackingSticks and Limit, and the lose sound only
		// for LetalContact.
		bool particle = kind == "Trampoline" || kind == "Slider";
		Assert.Equal(particle, level.hitParticle.transform.position.y < -5);
		Assert.Equal(kind == "Trampoline", level.ball.audio.played.Contains(level.hop));
		Assert.Equal(kind == "ShackingSticks" || kind == "Limit", level.ball.audio.played.Contains(level.hit));
		Assert.Equal(kind == "LetalContact", level.ball.audio.played.Contains(level.lose));
	}

	[Fact]
	public void ParachuteHoldsTheFallUntilTheNextHit()
	{
		Level level = Dropped();
		Host.Run(0.2f);
		// The parachute opens at 0.2 s, while the ball is still falling.
		level.ball.OpenParachute();
		Assert.True(level.ball.parachute.renderer.enabled);
		Host.Run(1);
		Assert.Equal(BallState.parachute, level.ball.ballState);
		// One second later the fall is held between -1.25 and -1 in y, instead of growing by 9.81
		// each second.
		Assert.InRange(level.ball.rigidbody.velocity.y, -1.25f, -1);
		// Nine more seconds bring the next hit, which hides the parachute and puts the ball back
		// in move mode.
		Host.Run(9);
		Assert.False(level.ball.parachute.renderer.enabled);
		Assert.Equal(BallState.moveMode, level.ball.ballState);
	}

	[Fact]
	public void ResizeGrowsShrinksAndSwitches()
	{
		Level level = new Level();
		Host.Frame();
		// Grow multiplies the scale by 1.2. switchSize turns 1.2 back to 1, and then 1 to 0.75.
		// Shrink multiplies by 0.8, giving 0.75 × 0.8 = 0.6.
		level.ball.ResizeBall(ResizeType.grow);
		Assert.Equal(1.2f, level.ball.transform.localScale.x, 3);
		level.ball.ResizeBall(ResizeType.switchSize);
		Assert.Equal(1, level.ball.transform.localScale.x, 3);
		level.ball.ResizeBall(ResizeType.switchSize);
		Assert.Equal(0.75f, level.ball.transform.localScale.x, 3);
		level.ball.ResizeBall(ResizeType.shrink);
		Assert.Equal(0.75f * 0.8f, level.ball.transform.localScale.x, 3);
	}

	[Fact]
	public void TrailGainsAPointEachUpdateTimeWhileTheBallMoves()
	{
		Level level = Dropped();
		// Trail points sit one unit toward +z from the ball.
		Vector3 start = level.ball.transform.position + Vector3.forward;
		Host.Run(1.2f);
		Near(start, level.trail.points[0]);
		// Four points exist by 1.2 s. Two more seconds, ending with the ball at rest, add none,
		// and the last point matches the resting position.
		Assert.Equal(4, level.trail.points.Count);
		Host.Run(2);
		Assert.Equal(4, level.trail.points.Count);
		Near(level.ball.transform.position + Vector3.forward, level.trail.points[3]);
	}

	[Fact]
	public void AStuckBallIsLostThenTheLevelRestarts()
	{
		Level level = new Level();
		// The star, the item with its sparkle, the movable block and the crate are all put into a
		// changed state below, and the restart must return each one.
		GameObject star = Level.Solid("Star", "Item", Vector3.zero, Vector3.one);
		star.AddComponent<Stars>();
		GameObject item = Level.Solid("Item", "Item", Vector3.zero, Vector3.one);
		ParticleSystem sparkle = Level.Make("Sparkle", "Untagged", Vector3.zero, item.transform).AddComponent<ParticleSystem>();
		GameObject block = Level.Solid("Block", "movableobjects", new Vector3(-8, 0, 0), Vector3.one);
		block.AddComponent<TurnToDestructable>();
		GameObject crate = Level.Solid("Crate", "crates", new Vector3(8, 0, 0), Vector3.one);
		crate.AddComponent<Crate>();
		Host.Frame();
		// The grown ball must come back at scale 1 after the restart.
		level.ball.ResizeBall(ResizeType.grow);
		level.Touch(level.ball.transform.position, TouchPhase.Began);
		level.Touch(level.ball.transform.position, TouchPhase.Ended);
		// Hiding the star and item, moving the block and crate to y -20 and setting two stars
		// create the state the reset must undo.
		star.renderer.enabled = star.collider.enabled = item.collider.enabled = false;
		block.transform.position = crate.transform.position = new Vector3(0, -20, 0);
		level.manager.stars = 2;
		// 6.5 s after the release, the ball has lain still long enough to count as stuck: sad face
		// and stuck sound.
		Host.Run(6.5f);
		Assert.Equal("sad", Clip(level.face));
		Assert.Contains(level.stuck, level.ball.audio.played);
		// One second later a Poof effect clone exists. One more second and the level has been
		// reset.
		Host.Run(1);
		Assert.NotNull(GameObject.Find("Poof(Clone)"));
		Host.Run(1);
		Assert.Equal(BallState.idleMode, level.ball.ballState);
		// The reset leaves the ball kinematic and idle at (0, 5, 0), with the camera aimed at it
		// again.
		Assert.True(level.ball.rigidbody.isKinematic);
		Near(new Vector3(0, 5, 0), level.ball.transform.position);
		Near(Vector3.one, level.ball.transform.localScale);
		Assert.Equal("idle", Clip(level.face));
		Assert.True(level.platform.renderer.enabled && level.platform.collider.enabled);
		Assert.True(star.renderer.enabled && star.collider.enabled && item.collider.enabled && sparkle.isPlaying);
		Near(new Vector3(-8, 0, 0), block.transform.position);
		Near(new Vector3(8, 0, 0), crate.transform.position);
		Assert.Equal(0, level.manager.stars);
		Assert.Same(level.ball.gameObject, level.camera.GetComponent<CameraMovement>().GetTarget());
	}

	[Fact]
	public void TheStuckTimeStartsAgainWhenTheBallMoves()
	{
		Level level = Dropped();
		Host.Run(5);
		// After 5 s at rest the ball is thrown upward. Three more seconds make 8 s in all, past
		// 6.5, yet no stuck sound plays, because the stuck time restarted when the ball moved.
		level.ball.rigidbody.velocity = Vector3.up * 5;
		Host.Run(3);
		Assert.DoesNotContain(level.stuck, level.ball.audio.played);
	}

	[Fact]
	public void ABallOutOfViewIsLostAndRestartIsAtOnce()
	{
		Level level = Dropped();
		// At y -30 the ball is out of view. The lose sound follows in the same frame, and 1.1 s
		// later the ball is idle at its start again.
		level.ball.transform.position = new Vector3(0, -30, 0);
		Host.Frame();
		Assert.Contains(level.lose, level.ball.audio.played);
		Host.Run(1.1f);
		Assert.Equal(BallState.idleMode, level.ball.ballState);
		Near(new Vector3(0, 5, 0), level.ball.transform.position);

		level = Dropped();
		Host.Run(0.5f);
		// Restart acts at once, with no wait, and still leaves a Poof clone.
		level.ball.Restart();
		Assert.Equal(BallState.idleMode, level.ball.ballState);
		Near(new Vector3(0, 5, 0), level.ball.transform.position);
		Assert.NotNull(GameObject.Find("Poof(Clone)"));
	}

	// Copies in play beside the real ball, all falling.
	static Ball[] InPlay(int copies)
	{
		Level level = Dropped();
		Ball[] all = new Ball[copies + 1];
		all[0] = level.ball;
		for (int i = 1; i <= copies; i++)
		{
			// Copy i starts at (2i, 5, 0), beside the real ball at x 0. Move mode and a
			// non-kinematic body let it fall like a released ball.
			all[i] = level.MakeBall(new Vector3(2 * i, 5, 0), true);
			all[i].ballState = BallState.moveMode;
			all[i].rigidbody.isKinematic = false;
		}
		Host.Frame();
		return all;
	}

	[Fact]
	public void ALostCopyLeavesPlayARealBallHidesAndTheLastLosesTheLevel()
	{
		// With two copies, losing the real ball only hides it and sets it idle, and losing a copy
		// deactivates that copy. The last ball lost plays the lose sound, and after 1.1 s the real
		// ball is shown again at its start.
		Ball[] balls = InPlay(2);
		balls[0].FindClonesOrLose();
		Assert.False(balls[0].renderer.enabled);
		Assert.Equal(BallState.idleMode, balls[0].ballState);
		balls[1].FindClonesOrLose();
		Assert.False(balls[1].gameObject.activeInHierarchy);
		balls[2].FindClonesOrLose();
		Host.Run(1.1f);
		Assert.Contains(balls[2].loseSound, balls[2].audio.played);
		Assert.False(balls[2].gameObject.activeInHierarchy);
		Assert.True(balls[0].renderer.enabled);
		Near(new Vector3(0, 5, 0), balls[0].transform.position);
	}

	[Fact]
	public void WithOneCopyTheRealBallHidesAndALostCopyJustLeaves()
	{
		// With one copy, a lost copy just leaves while the real ball stays visible. A lost real
		// ball hides its renderer and collider while the copy plays on, and no lose sound follows.
		Ball[] balls = InPlay(1);
		balls[1].FindClonesOrLose();
		Assert.False(balls[1].gameObject.activeInHierarchy);
		Assert.True(balls[0].renderer.enabled);

		balls = InPlay(1);
		balls[0].FindClonesOrLose();
		Assert.False(balls[0].renderer.enabled || balls[0].collider.enabled);
		Assert.True(balls[1].gameObject.activeInHierarchy);
		Host.Run(1.1f);
		Assert.DoesNotContain(balls[0].loseSound, balls[0].audio.played);
	}
}
