/*
 * Plays background music through one shared AudioSource reached via ResAndObj, and sound effects
 * through a pooled list of AudioSources. The list grows only when no source is idle. Mute and
 * volume values come from the profile returned by UIMidlt. They are applied only when the Enable
 * and Set methods run, so these must be called again after the profile changes.
 * FadeOutToBackground is a coroutine and has to be started with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{ 

	private  List<AudioSource> sounds = new List<AudioSource> ();

	public void PlayBackground (AudioClip clip)
	{
		AudioSource source = ResAndObj. backgroundAudio.GetComponent<AudioSource> ();

		// Restarts only when stopped or when the clip differs, so repeated calls with the same
		// clip leave the track playing.
		if (!source.isPlaying || source.clip != clip) {
			source.clip = clip;
			source.Play ();
		}
	}

	public IEnumerator FadeOutToBackground (AudioClip clip)
	{
		AudioSource audio = ResAndObj. backgroundAudio.GetComponent<AudioSource> ();
		
		// Lowers the volume by 0.01 per frame, so a fade from 1.0 takes about 100 frames.
		while (audio.volume > 0) {
			audio.volume -= 0.01f;
			yield return 0;
		}



		//等待
		int i = 0;
		// Waits another 100 frames in silence before restoring the profile volume and starting the
		// new clip.
		while (i < 100) {
			yield return 0;
			i++;
		}
		audio.volume = UIMidlt.myMidlt.getProfile ().bgvalue;
		audio.clip = clip;
		audio.Play ();

	}

	public  void StopBackground ()
	{
		ResAndObj. backgroundAudio.GetComponent<AudioSource> ().Stop ();
	}


	public  void PlaySound (AudioClip clip)
	{
		//是否有空闲的音效播放器
		AudioSource targetSource = null;
		// Takes the first idle source; a source whose clip has finished counts as idle.
		foreach (AudioSource source in sounds) {
			if (!source.isPlaying) {
				targetSource = source;
				break;
			}
		}
		// When every source is busy, a new one is instantiated from the sound prefab. The pool
		// therefore ends up as large as the most effects that overlapped at once.
		if (targetSource == null)
			targetSource = (Instantiate (ResAndObj. soundAudio) as Transform).GetComponent<AudioSource> ();

		targetSource.name = clip.name;
		targetSource.transform.parent = ResAndObj.audios;
		targetSource.clip = clip;
		targetSource.Play ();
		if (sounds == null) {
			sounds = new List<AudioSource> ();
		}
		if (!sounds.Contains (targetSource))
			sounds.Add (targetSource);
	}

	public  void EnableBackground ()
	{
		ResAndObj. backgroundAudio.GetComponent<AudioSource> ().mute =!UIMidlt.myMidlt.getProfile ().bgmusicflag;
	}

	//启用不同的音效开关
	public  void EnableSound ()
	{
		foreach (Transform source in ResAndObj.audios) {
			// Skips the child named Background, so music muting stays with EnableBackground.
			if (source.name != "Background")
				source.GetComponent<AudioSource> ().mute = !UIMidlt.myMidlt.getProfile ().musicflag;
		}
			
	}

	public void SetBackgroundValue ()
	{
		ResAndObj.backgroundAudio.GetComponent<AudioSource> ().volume = UIMidlt.myMidlt.getProfile ().bgvalue;
	}

	public void SetSoundValue ()
	{
		foreach (Transform source in ResAndObj.audios) {
			if (source.name != "Background")
				source.GetComponent<AudioSource> ().volume = UIMidlt.myMidlt.getProfile ().musicvalue;
		}
	}

	public void ClearSounds ()
	{
	
		foreach (AudioSource source in sounds) {
			// Destroys every pooled object and empties the list; the next PlaySound starts a new
			// pool.
			Destroy (source.gameObject);
		}
		sounds.Clear ();
	}

}
