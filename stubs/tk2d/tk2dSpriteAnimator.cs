// Stands in for 2D Toolkit's tk2dSpriteAnimator, tk2dSpriteAnimationClip and tk2dSpriteAnimation: every clip is blank and lasts 30 frames.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	tk2dSpriteAnimationClip clip;
	int frame;
	bool playing;

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return clip; }
	}

	public bool Playing
	{
		get { return playing; }
	}

	public void Play()
	{
		PlayFromFrame(0);
	}

	public void Play(string name)
	{
		PlayFromFrame(name, 0);
	}

	// 30 frames a second
	public void PlayFrom(float seconds)
	{
		PlayFromFrame((int)(seconds * 30));
	}

	public void PlayFromFrame(int frame)
	{
		if (clip == null)
			clip = new tk2dSpriteAnimationClip();
		this.frame = frame;
		playing = true;
	}

	public void PlayFromFrame(string name, int frame)
	{
		clip = new tk2dSpriteAnimationClip();
		clip.name = name;
		PlayFromFrame(frame);
	}

	public void Stop()
	{
		playing = false;
	}

	void Update()
	{
		// Counts one frame per Update whatever the clip or the time scale, while 2D Toolkit
		// advances by elapsed time at the clip's rate.
		if (playing && ++frame >= 30)
		{
			playing = false;
			if (AnimationCompleted != null)
				AnimationCompleted(this, clip);
		}
	}
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

public class tk2dSpriteAnimation : UnityEngine.Object
{
}
