using UnityEngine;
using Xunit;

// The scene and the engine's clock are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Helper
{
	// The level started, and its ball let go where it sits.
	public static Level Dropped()
	{
		Level level = new Level();
		Host.Frame();
		level.Touch(level.ball.transform.position, TouchPhase.Began);
		level.Touch(level.ball.transform.position, TouchPhase.Ended);
		return level;
	}

	public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
	{
		Assert.True((expected - actual).magnitude < within, actual + " is not " + expected);
	}

	public static string Clip(MegaMorphAnimator animator) { return animator.clips[animator.current].name; }
}
