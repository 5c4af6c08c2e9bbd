/*
 * Checks the small props and effects, each on a fresh scene. A test makes only the objects it
 * needs, sets their fields and runs frames. It then reads back animation clips, particle state,
 * transforms or console output. Animated gives an object an Animation with one-second clips. Morph
 * gives a MegaMorphAnimator clips where clip 0 is mouth and clip i spans 2i to 2i + 1. Key input
 * is set on Input.keyDown before the frame that should see it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Helper;

public class PropTests
{
	static Animation Animated(string name, params string[] clips)
	{
		Animation animation = Level.Make(name).AddComponent<Animation>();
		// Each named clip is added with a length of 1.
		foreach (string clip in clips)
			animation.AddClip(clip, 1);
		return animation;
	}

	static MegaMorphAnimator Morph(GameObject owner, int clips)
	{
		MegaMorphAnimator morph = owner.AddComponent<MegaMorphAnimator>();
		// For eight clips this gives mouth from 0 to 1, clip 1 from 2 to 3, and so on up to clip 7
		// from 14 to 15.
		morph.clips = Enumerable.Range(0, clips).Select(i => new MegaMorphAnimClip(i == 0 ? "mouth" : "clip " + i, 2 * i, 2 * i + 1)).ToArray();
		return morph;
	}

	[Fact]
	public void CannonWaitsSwaysFiresNutsThenTheLemurRagesAndIdles()
	{
		Host.Reset();
		TimedNutShooting shooter = Animated("Shooter", "Move", "Idle").gameObject.AddComponent<TimedNutShooting>();
		shooter.cannon = Animated("Cannon", "Move", "Idle");
		Animation lemur = Animated("Lemur", "Move", "Idle", "Rage");
		shooter.lemur = lemur.gameObject.AddComponent<Appear>();
		shooter.lemur.lemur = lemur;
		shooter.shootPost = Level.Make("Post", "Untagged", new Vector3(0, 3, 0)).transform;
		shooter.waitTime = 1;
		shooter.shotStateTime = 2;
		shooter.shootRate = 0.3f;
		GameObject nut = Level.Solid("Nut", "Untagged", Vector3.zero, Vector3.one);
		nut.AddComponent<Rigidbody>();
		// The nut object becomes the prefab that NutManager copies, so shots appear as Nut(Clone).
		Level.Make("Nuts").AddComponent<NutManager>().nut = Host.Prefab(nut);
		// At 1.1 s shooter and cannon play Move and no nut exists. By 3.0 s a nut clone is flying
		// toward +x. By 3.2 s the lemur rages while both return to Idle, and one second later the
		// lemur idles.
		Host.Run(1.1f);
		Assert.True(shooter.animation.IsPlaying("Move") && shooter.cannon.IsPlaying("Move"));
		Assert.Null(GameObject.Find("Nut(Clone)"));
		Host.Run(1.9f);
		Assert.True(GameObject.Find("Nut(Clone)").GetComponent<Rigidbody>().velocity.x > 0);
		Host.Run(0.2f);
		Assert.True(lemur.IsPlaying("Rage"));
		Assert.True(shooter.animation.IsPlaying("Idle") && shooter.cannon.IsPlaying("Idle"));
		Host.Run(1);
		Assert.True(lemur.IsPlaying("Idle"));
	}

	[Fact]
	public void LemurReplaysMoveWhenHit()
	{
		Host.Reset();
		Animation lemur = Animated("Lemur", "Move", "Idle");
		lemur.gameObject.AddComponent<Collider>();
		lemur.gameObject.AddComponent<Appear>().lemur = lemur;
		lemur.Play("Idle");
		// The nut starts 2 above the lemur, so with unit boxes there is a gap of 1. Gravity closes
		// it in about √(2 / 9.81) ≈ 0.45 s, and the engine then sends OnCollisionEnter to both
		// objects, which replays Move.
		Level.Solid("Nut", "Untagged", new Vector3(0, 2, 0), Vector3.one).AddComponent<Rigidbody>();
		Host.Run(1);
		Assert.True(lemur.IsPlaying("Move"));
	}

	[Fact]
	public void AnimatedNutMouthsSpinsAndBobs()
	{
		Host.Reset();
		AnimatedNut nut = Level.Make("Nut", "Untagged", new Vector3(0, 1, 0)).AddComponent<AnimatedNut>();
		nut.anim = Morph(nut.gameObject, 1);
		nut.distance = 2;
		Host.Frame();
		Assert.Equal("mouth", Clip(nut.anim));
		// After one frame the nut is raised by its distance of 2, to y 3. Half a second later it
		// is back near y 1, and its z angle follows 45 degrees per second of Time.time.
		Near(new Vector3(0, 3, 0), nut.transform.position);
		Host.Run(0.5f);
		Near(new Vector3(0, 1, 0), nut.transform.position, 0.05f);
		Assert.Equal(45 * Time.time, nut.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void TryNutChompsOnlyANearNut()
	{
		Host.Reset();
		TryNut eater = Animated("Eater", "Move", "Idle").gameObject.AddComponent<TryNut>();
		eater.nut = Level.Make("Nut", "Untagged", new Vector3(1, 0, 0)).transform;
		// With the nut at x 1, within chompDistance 2, the eater plays Move. With the nut at x 3
		// it falls back to Idle.
		eater.chompDistance = 2;
		Host.Frame();
		Assert.True(eater.animation.IsPlaying("Move"));
		eater.nut.position = new Vector3(3, 0, 0);
		Host.Frame();
		Assert.True(eater.animation.IsPlaying("Idle"));
	}

	[Fact]
	public void TableBurstsAtItsHitsAndRewinds()
	{
		Host.Reset();
		Animation table = Animated("Table", "Take 001");
		table.Play("Take 001");
		TableTry tableTry = table.gameObject.AddComponent<TableTry>();
		tableTry.particle = Level.Make("Dust").AddComponent<ParticleSystem>();
		// At 0.26 s the dust is playing. At 0.36 s its time is back within 0.07, a fresh burst. At
		// 1.0 s it has stopped and the table clip is rewound to near 0.
		Host.Run(0.26f);
		Assert.True(tableTry.particle.isPlaying);
		Host.Run(0.1f);
		Assert.InRange(tableTry.particle.time, 0, 0.07f);
		Host.Run(0.64f);
		Assert.False(tableTry.particle.isPlaying);
		Assert.InRange(table["Take 001"].normalizedTime, 0, 0.05f);
	}

	[Fact]
	public void TimedBlowingHalvesMove3()
	{
		Host.Reset();
		Animated("Blower", "Move3").gameObject.AddComponent<TimedBlowing>();
		Host.Frame();
		Assert.Equal(0.5f, GameObject.Find("Blower").GetComponent<Animation>()["Move3"].speed);
	}

	[Fact]
	public void RandomDancePlaysOneDance()
	{
		Host.Reset();
		Animation dancer = Animated("Squirrel", Enumerable.Range(0, 10).Select(i => "Dancing_Squirrel@dance" + i).ToArray());
		dancer.gameObject.AddComponent<RandomDance>();
		Host.Frame();
		// Exactly one of the ten dance clips is playing.
		Assert.Single(Enumerable.Range(0, 10), i => dancer.IsPlaying("Dancing_Squirrel@dance" + i));
	}

	[Fact]
	public void SpinnersTurnAtTheirSpeed()
	{
		Host.Reset();
		Spinning spinning = Level.Make("Spinner").AddComponent<Spinning>();
		CFX2_AutoRotate rotate = Level.Make("Rotor").AddComponent<CFX2_AutoRotate>();
		Host.Run(0.5f);
		// Half a second gives 45 degrees about z, which is 90 per second, and 20 degrees about y,
		// which is 40 per second.
		Assert.Equal(45, spinning.transform.eulerAngles.z, 1);
		Assert.Equal(20, rotate.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void FaceControlPlaysTheChosenClipThenClip7()
	{
		Host.Reset();
		FaceControl face = Level.Make("Face").AddComponent<FaceControl>();
		MegaMorphAnimator morph = Morph(face.gameObject, 8);
		// Key A plays the clip picked by randomizer, here 3. After 1.1 s, clip 7 plays.
		face.randomizer = 3;
		Host.Frame();
		Input.keyDown = KeyCode.A;
		Host.Frame();
		Assert.Equal(3, morph.current);
		Host.Run(1.1f);
		Assert.Equal(7, morph.current);
	}

	[Fact]
	public void TrampolineDebugBouncesFromIdleThenIdlesAgain()
	{
		Host.Reset();
		Animation trampoline = Animated("Trampoline", "idle", "trampoline");
		MegaMorphAnimator morph = Morph(trampoline.gameObject, 2);
		// With endAnimTime 1, the trampoline clip and morph clip 1 last one second before idle and
		// clip 0 return.
		trampoline.gameObject.AddComponent<TrampolineDebug>().endAnimTime = 1;
		trampoline.Play("idle");
		Host.Frame();
		Input.keyDown = KeyCode.A;
		Host.Frame();
		Assert.True(trampoline.IsPlaying("trampoline"));
		Assert.Equal(1, morph.current);
		Host.Run(1.1f);
		Assert.True(trampoline.IsPlaying("idle"));
		Assert.Equal(0, morph.current);
	}

	[Fact]
	public void DragDebugLogsAndDrawsThePointersRay()
	{
		Level level = new Level();
		Level.Make("Debug").AddComponent<DragDebug>();
		StringWriter console = new StringWriter();
		TextWriter was = Console.Out;
		// Console output is captured for one frame only, and the old writer is put back at once so
		// later tests print normally.
		Console.SetOut(console);
		Host.Frame();
		Console.SetOut(was);
		// The logged and drawn ray starts at (-10, -10, -20) and points along +z.
		Assert.Contains("Origin: (-10.0, -10.0, -20.0), Dir: (0.0, 0.0, 1.0)", console.ToString());
		Assert.Contains("ray from (-10.0, -10.0, -20.0) along (0.0, 0.0, 1.0)", console.ToString());
	}

	[Fact]
	public void ShurikenAutoDestructSoundsThenDestroysWhenDone()
	{
		Level level = new Level();
		GameObject effect = Level.Make("Effect");
		effect.AddComponent<ParticleSystem>().Play();
		effect.AddComponent<AudioSource>();
		effect.AddComponent<CFX_AutoDestructShuriken>();
		Host.Frame();
		// The first frame plays exactly one sound. The effect still exists at 1 s and is gone by
		// 1.5 s.
		Assert.Single(effect.GetComponent<AudioSource>().played);
		Host.Run(1);
		Assert.NotNull(effect);
		Host.Run(0.5f);
		Assert.True(effect == null);
	}

	[Fact]
	public void ShurikenAutoDestructWithSoundsOffOnlyDeactivates()
	{
		Level level = new Level();
		level.manager.soundsEnabled = false;
		GameObject effect = Level.Make("Effect");
		effect.AddComponent<ParticleSystem>();
		effect.AddComponent<AudioSource>();
		effect.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		Host.Run(0.6f);
		Assert.Empty(effect.GetComponent<AudioSource>().played);
		// With sounds off nothing plays, and OnlyDeactivate leaves the object existing but
		// inactive.
		Assert.False(effect == null || effect.activeInHierarchy);
	}

	[Fact]
	public void AnObjectLeftWithNoChildrenIsDestroyed()
	{
		Host.Reset();
		GameObject holder = Level.Make("Holder");
		holder.AddComponent<CFX_AutodestructWhenNoChildren>();
		GameObject child = Level.Make("Child", "Untagged", Vector3.zero, holder.transform);
		Host.Frame();
		Assert.NotNull(holder);
		// The holder survives while it has a child and is destroyed in the frame after its last
		// child goes.
		UnityEngine.Object.Destroy(child);
		Host.Frame();
		Assert.True(holder == null);
	}

	[Fact]
	public void RandomDirIsBetweenMinAndMax()
	{
		Host.Reset();
		CFX_Demo_RandomDir dir = Level.Make("Spark").AddComponent<CFX_Demo_RandomDir>();
		dir.min = new Vector3(10, 20, 30);
		dir.max = new Vector3(20, 40, 60);
		Host.Frame();
		Vector3 angles = dir.transform.eulerAngles;
		// Each angle must fall within its min to max range, with 0.1 of slack for rounding.
		Assert.True(angles.x >= 9.9f && angles.x <= 20.1f && angles.y >= 19.9f && angles.y <= 40.1f && angles.z >= 29.9f && angles.z <= 60.1f, angles.ToString());
	}

	[Fact]
	public void RandomDirectionTranslateMovesAlongItsMaskedDirectionAndFalls()
	{
		Host.Reset();
		CFX_Demo_RandomDirectionTranslate mover = Level.Make("Spark").AddComponent<CFX_Demo_RandomDirectionTranslate>();
		mover.axis = new Vector3(1, 0, 0);
		mover.baseDir = new Vector3(0, 0, 1);
		mover.speed = 1;
		mover.gravity = true;
		Host.Run(1);
		Vector3 moved = mover.transform.position;
		Assert.InRange(moved.x, 0, 1);
		// One second at speed 1 along baseDir gives z 1, and x, the given axis, ends between 0 and
		// 1. With gravity on, the test expects y to have dropped by 9.81.
		Assert.Equal(-9.81f, moved.y, 2);
		Assert.Equal(1, moved.z, 2);
	}

	[Fact]
	public void DemoCameraOrbitsItsCenterWhileRotating()
	{
		Host.Reset();
		CFX_Demo_RotateCamera orbit = Level.Make("Camera", "Untagged", new Vector3(10, 0, 0)).AddComponent<CFX_Demo_RotateCamera>();
		orbit.rotationCenter = Level.Make("Center").transform;
		orbit.speed = 90;
		Host.Run(1);
		// Starting 10 along x and turning 90 degrees per second about the center, the camera
		// reaches (0, 0, -10) after one second.
		Near(new Vector3(0, 0, -10), orbit.transform.position, 0.05f);
		// With rotating false the camera stays put for a second. The static flag is set back
		// before the check, so later tests find it on even if the check fails.
		CFX_Demo_RotateCamera.rotating = false;
		Host.Run(1);
		CFX_Demo_RotateCamera.rotating = true;
		Near(new Vector3(0, 0, -10), orbit.transform.position, 0.05f);
	}

	[Fact]
	public void ShurikenThreadFixHoldsEmissionOneFrameThenReplays()
	{
		Host.Reset();
		GameObject effect = Level.Make("Effect");
		ParticleSystem outer = effect.AddComponent<ParticleSystem>();
		ParticleSystem inner = Level.Make("Inner", "Untagged", Vector3.zero, effect.transform).AddComponent<ParticleSystem>();
		effect.AddComponent<CFX_ShurikenThreadFix>();
		Host.Frame();
		// The first frame holds emission off on both systems and the inner one is not playing. The
		// next frame turns emission on and plays both.
		Assert.False(outer.enableEmission || inner.enableEmission || inner.isPlaying);
		Host.Frame();
		Assert.True(outer.enableEmission && inner.enableEmission && outer.isPlaying && inner.isPlaying);
	}
}
