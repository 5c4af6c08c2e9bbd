/*
 * Checks the level-wide pieces: the following camera and its limits, the background, a wind zone,
 * the menu buttons and the streamed-level loader. Tests that need the ball build a Level. The
 * others call Host.Reset and make only the objects under test with Level.Make or Level.Solid.
 * Moves between levels are read back from the PlayerPrefs keys GroupID and LevelNO and from
 * Application.levelAsked.
 */
using UnityEngine;
using Xunit;
using static Helper;

public class LevelTests
{
	// The level's camera with limits and a top limit to turn off, starting far back.
	static CameraMovement Limited(Level level, Vector2 minMaxY)
	{
		// An object named limitTop must be deactivated by the camera's first frame.
		GameObject limitTop = Level.Make("limitTop");
		CameraMovement follow = level.camera.GetComponent<CameraMovement>();
		follow.minMaxX = new Vector2(-10, 10);
		follow.minMaxY = minMaxY;
		// Starting 40 back in z lets the tests see the camera hold and then close in to z -20.
		follow.initialPos = new Vector3(1, 2, -40);
		Host.Frame();
		Assert.False(limitTop.activeInHierarchy);
		return follow;
	}

	[Fact]
	public void CameraHoldsThenEasesInThenFollowsTheBall()
	{
		Level level = new Level();
		CameraMovement follow = Limited(level, new Vector2(-10, 10));
		// At 2.9 s the camera is still at its start. At 3.9 s its z is between -21 and -20. At 4.9
		// s it is at the ball's x and y, (0, 5).
		Host.Run(2.9f);
		Near(new Vector3(1, 2, -40), follow.transform.position);
		Host.Run(1);
		Assert.InRange(follow.transform.position.z, -21, -20);
		Host.Run(1);
		Near(new Vector3(0, 5, -20), follow.transform.position, 0.1f);
		level.Touch(level.ball.transform.position, TouchPhase.Began);
		level.Touch(level.ball.transform.position, TouchPhase.Ended);
		// Two seconds after the release, the camera has followed the falling ball down to y -5.
		Host.Run(2);
		Near(new Vector3(0, -5, -20), follow.transform.position, 0.1f);
	}

	[Fact]
	public void CameraStaysInItsLimitsAndFollowsTheVisibleBallNearestTheGoal()
	{
		Level level = new Level();
		// A lower y limit of -2 is what clamps the camera later in this test.
		CameraMovement follow = Limited(level, new Vector2(-2, 10));
		Ball copy = level.MakeBall(new Vector3(5, 5, 0), true);
		Host.Run(5);
		level.manager.GameStart();
		Host.Run(1);
		// After game start the camera follows the copy at (5, 5, 0).
		Assert.Same(copy.gameObject, follow.GetTarget());
		Near(new Vector3(5, 5, -20), follow.transform.position, 0.1f);
		copy.renderer.enabled = false;
		// Hiding the copy leaves only the real ball. At (-8, -8) its y is clamped to the lower
		// limit -2, giving (-8, -2, -20), while x -8 lies inside -10 to 10.
		level.ball.transform.position = new Vector3(-8, -8, 0);
		Host.Run(1);
		Assert.Same(level.ball.gameObject, follow.GetTarget());
		Near(new Vector3(-8, -2, -20), follow.transform.position, 0.1f);
	}

	[Fact]
	public void BackgroundTakesOneOfItsTexturesAtItsDepth()
	{
		Level level = new Level();
		BackgroundChange background = Level.Solid("Background", "Untagged", Vector3.zero, Vector3.one).AddComponent<BackgroundChange>();
		background.bgrounds = new[] { new Texture2D(), new Texture2D() };
		// A depth of 7 becomes the background's z.
		background.backgroundDepth = 7;
		Host.Frame();
		Assert.Same(background.bgrounds[background.bgSelect], background.renderer.material.mainTexture);
		Near(new Vector3(0, 0, 7), background.transform.position);
	}

	[Fact]
	public void BlowZonePushesOnlyWhatTheWindAffects()
	{
		Host.Reset();
		BlowZone zone = Level.Make("Wind").AddComponent<BlowZone>();
		// A 50-unit trigger box around the origin holds both bodies, which are 5 apart and do not
		// touch. The engine sends the zone OnTriggerStay for each body inside, but only the one
		// tagged AffectedByWind gains x velocity.
		zone.gameObject.AddComponent<Collider>().size = new Vector3(50, 50, 50);
		zone.collider.isTrigger = true;
		zone.windForce = new Vector3(5, 0, 0);
		Rigidbody blown = Level.Solid("Ball", "AffectedByWind", Vector3.zero, Vector3.one).AddComponent<Rigidbody>();
		Rigidbody still = Level.Solid("Rock", "Untagged", new Vector3(5, 0, 0), Vector3.one).AddComponent<Rigidbody>();
		Host.Run(0.5f);
		Assert.True(blown.velocity.x > 0);
		Assert.Equal(0, still.velocity.x);
	}

	[Fact]
	public void TouchingTheNextButtonMovesToTheNextLevel()
	{
		Level level = new Level();
		// From level 1 of group 1, the button asks for the GAME scene and stores level 2, leaving
		// the group unchanged.
		PlayerPrefs.SetInt("GroupID", 1);
		PlayerPrefs.SetInt("LevelNO", 1);
		Host.Frame();
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		level.Touch(level.button.transform.position, TouchPhase.Began);
		Assert.Equal("GAME", Application.levelAsked);
		Assert.Equal(2, PlayerPrefs.GetInt("LevelNO"));
		Assert.Equal(1, PlayerPrefs.GetInt("GroupID"));
	}

	[Fact]
	public void PastTheLastLevelTheNextGroupStartsAndOtherButtonsLoadMenuOrReload()
	{
		Level level = new Level();
		PlayerPrefs.SetInt("GroupID", 1);
		// From level 9, the click moves on to group 2 and stores level 0.
		PlayerPrefs.SetInt("LevelNO", 9);
		Vector3 onButton = level.ScreenPoint(level.button.transform.position);
		Host.Click(onButton);
		Assert.Equal(0, PlayerPrefs.GetInt("LevelNO"));
		Assert.Equal(2, PlayerPrefs.GetInt("GroupID"));
		// ID 0 asks for the menu scene Level_Manager. ID 2 asks for the loaded level again, here
		// 3.
		level.button.GetComponent<MenuButtons>().ID = 0;
		Host.Click(onButton);
		Assert.Equal("Level_Manager", Application.levelAsked);
		level.button.GetComponent<MenuButtons>().ID = 2;
		Application.loadedLevel = 3;
		Host.Click(onButton);
		Assert.Equal(3, Application.levelAsked);
	}

	[Fact]
	public void LoadStreamedLevelPutsLevelAndGroupBackToOne()
	{
		Host.Reset();
		PlayerPrefs.SetInt("LevelNO", 4);
		PlayerPrefs.SetInt("GroupID", 3);
		// The loader puts both keys back to 1 in its first frame.
		Level.Make("Loader").AddComponent<LoadStreamedLevel>();
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("LevelNO"));
		Assert.Equal(1, PlayerPrefs.GetInt("GroupID"));
	}
}
