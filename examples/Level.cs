// The host's part of a game scene: one small level built with the real classes, as the game's
// scene holds it, and a finger on its screen. The start and the tests play it.
using UnityEngine;

public class Level
{
	public readonly Camera camera;
	public readonly GameManager manager;
	public readonly BallManager balls;
	public readonly Ball ball;
	public readonly MegaMorphAnimator face;
	public readonly LineRenderer trail;
	public readonly GameObject platform, floor, goal, button, hitParticle, poof;
	public readonly AudioClip hit, fall, lose, stuck, hop;

	public Level()
	{
		Host.Reset();
		camera = Make("Main Camera", "MainCamera", new Vector3(0, 0, -20)).AddComponent<Camera>();
		camera.isOrthoGraphic = true;
		camera.orthographicSize = 10;
		camera.gameObject.AddComponent<CameraMovement>().initialPos = camera.transform.position;
		manager = Make("GameManager").AddComponent<GameManager>();
		balls = Make("BallManager").AddComponent<BallManager>();
		trail = Make("TrailLine").AddComponent<LineRenderer>();
		hitParticle = Make("HitParticle");
		hitParticle.AddComponent<ParticleSystem>();
		poof = Host.Prefab(Make("Poof"));
		poof.AddComponent<ParticleSystem>();
		poof.AddComponent<CFX_AutoDestructShuriken>();
		platform = Solid("StartPlatform", "StartPlatform", new Vector3(0, 4, 0), new Vector3(3, 0.2f, 1));
		floor = Solid("Floor", "Untagged", new Vector3(0, -6, 0), new Vector3(20, 1, 1));
		goal = Make("Goal", "Goal", new Vector3(6, -5, 0));
		button = Solid("NextButton", "Untagged", new Vector3(8, 8, 0), Vector3.one);
		button.AddComponent<MenuButtons>().ID = 1;
		button.AddComponent<MobileButtonController>();

		hit = new AudioClip("hit", 0.2f);
		fall = new AudioClip("fall", 0.5f);
		lose = new AudioClip("lose", 1);
		stuck = new AudioClip("stuck", 1);
		hop = new AudioClip("hop", 0.2f);
		ball = MakeBall(new Vector3(0, 5, 0), false);
		face = ball.animator;
		balls.realBall = ball.gameObject;
	}

	// A ball as the game's ball prefab holds it: the character model is child 0, and its child 1
	// the body's renderer; then the parachute, and a copy's own trail as child 2.
	public Ball MakeBall(Vector3 position, bool copy)
	{
		GameObject body = Solid(copy ? "Copy" : "Ball", "AffectedByWind", position, Vector3.one);
		body.AddComponent<Rigidbody>().isKinematic = true;
		body.AddComponent<AudioSource>();
		GameObject model = Make("Model", "Untagged", position, body.transform);
		MegaMorphAnimator morph = model.AddComponent<MegaMorphAnimator>();
		morph.clips = new[] { Clip("idle", 0), Clip("start fall", 1), Clip("surprise 1", 2), Clip("surprise 2", 3), Clip("surprise 3", 4), Clip("sad", 5), Clip("mouth", 6) };
		Animation moves = model.AddComponent<Animation>();
		moves.AddClip("idle", 1);
		moves.AddClip("sad", 1);
		Make("Eyes", "Untagged", position, model.transform);
		Make("Skin", "Untagged", position, model.transform).AddComponent<Renderer>();
		GameObject parachute = Make("Parachute", "Untagged", position, body.transform);
		parachute.AddComponent<Renderer>();
		Make("Trail", "Untagged", position, body.transform).AddComponent<LineRenderer>();
		Ball made = body.AddComponent<Ball>();
		made.isCopy = copy;
		made.animator = morph;
		made.parachute = parachute;
		made.poof = poof;
		made.minMaxDragX = new Vector2(-5, 5);
		made.colSounds = new[] { hit };
		made.fallSound = fall;
		made.loseSound = lose;
		made.stuckSound = stuck;
		made.hopSound = hop;
		made.slingshotPrepare = new AudioClip("slingshot prepare", 0.5f);
		made.slingshotStart = new AudioClip("slingshot start", 0.5f);
		return made;
	}

	public static GameObject Make(string name, string tag = "Untagged", Vector3 position = new Vector3(), Transform parent = null)
	{
		GameObject made = new GameObject(name) { tag = tag };
		made.transform.position = position;
		made.transform.parent = parent;
		return made;
	}

	// Seen and hit: a renderer and a box collider.
	public static GameObject Solid(string name, string tag, Vector3 position, Vector3 size)
	{
		GameObject made = Make(name, tag, position);
		made.AddComponent<Renderer>();
		made.AddComponent<Collider>().size = size;
		return made;
	}

	// One second a clip.
	static MegaMorphAnimClip Clip(string name, float start) { return new MegaMorphAnimClip(name, start, start + 1); }

	// Where a world point is on the screen.
	public Vector2 ScreenPoint(Vector3 world)
	{
		Vector3 offset = (world - camera.transform.position) * (Screen.height / (2 * camera.orthographicSize));
		return new Vector2(Screen.width / 2 + offset.x, Screen.height / 2 + offset.y);
	}

	// A finger on the screen over a world point, for one frame.
	public void Touch(Vector3 world, TouchPhase phase, bool fixedStep = true)
	{
		Input.touches = new[] { new Touch { position = ScreenPoint(world), phase = phase } };
		Host.Frame(fixedStep);
		Input.touches = new Touch[0];
	}
}
