// Stand-in for MegaFiers' MegaMorphAnimator, the morph-animation component of a third-party asset:
// named clips with start and end times; a clip plays from its start and holds at its end.
using System;
using UnityEngine;

public class MegaMorphAnimClip
{
	public string name;
	public float start;
	public float end;

	public MegaMorphAnimClip(string name, float start, float end)
	{
		this.name = name;
		this.start = start;
		this.end = end;
	}
}

public class MegaMorphAnimator : MonoBehaviour
{
	public MegaMorphAnimClip[] clips = new MegaMorphAnimClip[0];
	// Index of the clip playing.
	public int current;
	float time;
	bool playing;

	public void PlayClip(int index)
	{
		current = index;
		time = clips[index].start;
		playing = true;
	}

	public void PlayClip(string name) { PlayClip(Array.FindIndex(clips, c => c.name == name)); }
	public void Stop() { playing = false; }
	public float GetTime() { return time; }

	void Update()
	{
		if (playing)
			time = Math.Min(time + Time.deltaTime, clips[current].end);
	}
}
