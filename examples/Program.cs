// The start: plays the level as a person would and prints what the scripts did.
using System;
using UnityEngine;

static class Program
{
	static Level level;
	static string said = "";
	static int sounds;

	static void Main()
	{
		level = new Level();
		// Saved progress: group 1, level 1.
		PlayerPrefs.SetInt("GroupID", 1);
		PlayerPrefs.SetInt("LevelNO", 1);
		Frames(0.5f);
		Console.WriteLine("-- touch the ball, drag it right, let go");
		Touch(level.ball.transform.position, TouchPhase.Began);
		for (int i = 0; i < 6; i++)
			Touch(new Vector3(3, 5, 0), TouchPhase.Moved);
		Touch(new Vector3(3, 5, 0), TouchPhase.Ended);
		Frames(10);
		Console.WriteLine("-- touch the next level button");
		Touch(level.button.transform.position, TouchPhase.Began);
		Console.WriteLine("saved: group {0}, level {1}", PlayerPrefs.GetInt("GroupID"), PlayerPrefs.GetInt("LevelNO"));
	}

	static void Touch(Vector3 world, TouchPhase phase)
	{
		level.Touch(world, phase);
		Report();
	}

	static void Frames(float seconds)
	{
		for (float t = 0; t < seconds; t += Host.step)
		{
			Host.Frame();
			Report();
		}
	}

	// Prints what changed in the last frame.
	static void Report()
	{
		Ball ball = level.ball;
		string now = string.Format("ball {0}, clip \"{1}\"", ball.ballState, level.face.clips[level.face.current].name);
		if (GameObject.Find("Poof(Clone)"))
			now += ", poof";
		if (Application.levelAsked != null)
			now += ", level asked: " + Application.levelAsked;
		// Only a change of the summary prints; the assignment inside the call keeps said equal to
		// what was last printed.
		if (now != said)
			Console.WriteLine("{0,5:F2}s  {1} at {2}", Time.time, said = now, ball.transform.position);
		// Prints only clips added since the last report; a shorter list prints nothing until it
		// grows past the count.
		for (; sounds < ball.audio.played.Count; sounds++)
			Console.WriteLine("{0,5:F2}s  sound \"{1}\"", Time.time, ball.audio.played[sounds].name);
	}
}
