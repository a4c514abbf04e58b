/*
 * Checks what Play.Start builds and how the audio controller, object pool, Android tools and
 * profile saves behave. The audio tests drive AudioController on the Audios object and read the
 * AudioSources it keeps as children. The pool test borrows and returns objects under one key. The
 * save test calls each save method, restarts, and compares which values came back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

public class StartTests
{
	[Fact]
	public void TheStartBuildsTheFirstScene()
	{
		Play.Start();
		GameObject manager = GameObject.Find("Manager");
		Assert.NotNull(manager.GetComponent<UIMidlt>());
		Assert.NotNull(manager.GetComponent<PurchaseController>());
		Assert.NotNull(GameObject.Find("Audios/Background"));
		Assert.NotNull(GameObject.Find("homeUI(Clone)"));
		Profile profile = manager.GetComponent<Profile>();
		// A fresh profile opens only the first level of stage 0, with no golden rabbits and
		// background music on.
		Assert.Equal(1, profile.levelProgress[0][0]);
		Assert.Equal(0, profile.levelProgress[0][1]);
		Assert.Equal(0, profile.goldenRabbit);
		Assert.True(profile.bgmusicflag);
	}

	[Fact]
	public void TheBattlesMusicPlaysUntilItIsStopped()
	{
		Play.Start();
		Play.Battle(0, 0, 0);
		AudioSource background = ResAndObj.backgroundAudio.GetComponent<AudioSource>();
		Engine.Frames(200);
		Assert.Same(ResAndObj.audioBGStage, background.clip);
		Assert.True(background.isPlaying);
	}

	[Fact]
	public void TheBackgroundRestartsOnlyForAnotherClipAndFadesToTheNext()
	{
		Play.Start();
		AudioController ac = ResAndObj.audios.GetComponent<AudioController>();
		AudioSource background = ResAndObj.backgroundAudio.GetComponent<AudioSource>();
		ac.StopBackground();
		ac.PlayBackground(ResAndObj.audioBGStage);
		Assert.True(background.isPlaying);
		// Switching clips restarts playback with the new one.
		ac.PlayBackground(ResAndObj.audioBGBoss);
		Engine.Frames(100);
		Assert.Same(ResAndObj.audioBGBoss, background.clip);
		Assert.True(background.isPlaying);

		UIMidlt.myMidlt.getProfile().bgvalue = 0.5f;
		// With bgvalue 0.5, the volume is still about 0.5 after 49 frames and at or below 0 after
		// 149. The boss clip stays until frame 204, when the stage clip plays at 0.5.
		ac.StartCoroutine("FadeOutToBackground", ResAndObj.audioBGStage);
		Engine.Frames(49);
		Assert.Equal(0.5f, background.volume, 0.005f);
		Engine.Frames(100);
		Assert.True(background.volume <= 0f);
		Assert.Same(ResAndObj.audioBGBoss, background.clip);
		Engine.Frames(55);
		Assert.Same(ResAndObj.audioBGStage, background.clip);
		Assert.Equal(0.5f, background.volume);
		Assert.True(background.isPlaying);
		ac.StopBackground();
		Assert.False(background.isPlaying);
	}

	[Fact]
	public void SoundSourcesAreReusedAndFollowTheProfile()
	{
		Play.Start();
		AudioController ac = ResAndObj.audios.GetComponent<AudioController>();
		Profile profile = UIMidlt.myMidlt.getProfile();
		ac.PlaySound(ResAndObj.audioBomb);
		ac.PlaySound(ResAndObj.audioPickUp);
		// The background plus two sounds make three children.
		Assert.Equal(3, ResAndObj.audios.childCount);
		Engine.Frames(121);
		ac.PlaySound(ResAndObj.audioLast);
		ac.PlaySound(ResAndObj.audioEscape);
		// After 121 frames both sounds have finished, and the count stays 3 because their sources
		// carry the new sounds under the new names.
		Assert.Equal(3, ResAndObj.audios.childCount);
		AudioSource last = GameObject.Find("Audios/Last").GetComponent<AudioSource>();
		Assert.True(last.isPlaying);
		Assert.True(GameObject.Find("Audios/Escape").GetComponent<AudioSource>().isPlaying);

		profile.musicflag = false;
		profile.musicvalue = 0.3f;
		profile.bgvalue = 0.6f;
		ac.EnableBackground();
		ac.EnableSound();
		ac.SetBackgroundValue();
		ac.SetSoundValue();
		AudioSource background = ResAndObj.backgroundAudio.GetComponent<AudioSource>();
		// musicflag false mutes sounds, and musicvalue and bgvalue set the sound and background
		// volumes; bgmusicflag false then mutes the background.
		Assert.True(last.mute);
		Assert.False(background.mute);
		Assert.Equal(0.3f, last.volume);
		Assert.Equal(0.6f, background.volume);
		profile.bgmusicflag = false;
		ac.EnableBackground();
		Assert.True(background.mute);

		ac.ClearSounds();
		Engine.Frames(1);
		// ClearSounds leaves only the background after a frame, and a new sound still gets a
		// playing source.
		Assert.Equal(1, ResAndObj.audios.childCount);
		ac.PlaySound(ResAndObj.audioBomb);
		Engine.Frames(1);
		Assert.True(GameObject.Find("Audios/Bomb").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ThePoolDropsADestroyedFrontAndForgetsInvalidatedObjects()
	{
		Play.Start();
		GameObjectPool pool = GameObjectPool.GetInstance();
		GameObject a = new GameObject("A");
		GameObject b = new GameObject("B");
		pool.Return("Test", a);
		pool.Return("Test", b);
		Object.Destroy(a);
		Engine.Frames(1);
		// The pool hands out in return order: the destroyed A comes back as null first, then B,
		// then nothing.
		Assert.Null(pool.Borrow("Test"));
		Assert.Same(b, pool.Borrow("Test"));
		Assert.Null(pool.Borrow("Test"));
		pool.Return("Test", b);
		// Invalidate removes B from the pool, so it is not handed out again.
		pool.Invalidate("Test", b);
		Assert.Null(pool.Borrow("Test"));
		pool.Return("Test", b);
		pool.Clear();
		Engine.Frames(1);
		// Clear destroys pooled objects, and Unity's == reports the destroyed B as null.
		Assert.True(b == null);
		Assert.Null(pool.Borrow("Test"));
	}

	[Fact]
	public void AndroidToolsReachTheJavaSideAndPayAnswersUnpaid()
	{
		Play.Start();
		Listener listener = new GameObject("Listener", typeof(Listener)).GetComponent<Listener>();
		AndroidTools tools = AndroidTools.Instance;
		// Each call answers by sending a string to the named object's Answer method. getPrice maps
		// 0, 15 and 19 to 12, 2 and 10.
		tools.pay(15, "Listener", "Answer");
		tools.doBilling(true, 15, "Listener", "Answer");
		tools.getIsKeFuNew("Listener", "Answer");
		tools.exit("Listener", "Answer");
		tools.refresh("Listener", "Answer");
		Assert.Equal(new[] {"1", "1", "0", "cancel", "refresh"}, listener.answers);
		Assert.Equal(new[] {12, 2, 10}, new[] {tools.getPrice(0), tools.getPrice(15), tools.getPrice(19)});
	}

	class Listener : MonoBehaviour
	{
		/// <summary>
		/// Answers are kept in arrival order.
		/// </summary>
		public List<string> answers = new List<string>();

		void Answer(string answer)
		{
			answers.Add(answer);
		}
	}

	[Fact]
	public void EachSaveKeepsItsOwnValuesForTheNextStart()
	{
		Play.Start();
		Profile profile = UIMidlt.myMidlt.getProfile();
		profile.goldenRabbit = 7;
		profile.bossChallengeCounter[1][2] = 0;
		profile.bgvalue = 0.4f;
		// SaveItem keeps the golden rabbits, but the boss counter comes back as 3 and bgvalue as
		// 1, so neither was saved.
		profile.SaveItem();
		profile = Restart();
		Assert.Equal(7, profile.goldenRabbit);
		Assert.Equal(3, profile.bossChallengeCounter[1][2]);
		Assert.Equal(1f, profile.bgvalue);

		profile.bossChallengeCounter[1][2] = 0;
		profile.bgvalue = 0.4f;
		// SaveBoss stores the boss counter but not bgvalue.
		profile.SaveBoss();
		profile = Restart();
		Assert.Equal(0, profile.bossChallengeCounter[1][2]);
		Assert.Equal(1f, profile.bgvalue);

		profile.culPetState[1, 1] = 2;
		profile.bgvalue = 0.4f;
		profile.musicflag = false;
		// SaveAll stores the pet state, bgvalue and musicflag, and the golden rabbits from the
		// first save remain.
		profile.SaveAll();
		profile = Restart();
		Assert.Equal(2, profile.culPetState[1, 1]);
		Assert.Equal(0.4f, profile.bgvalue);
		Assert.False(profile.musicflag);
		Assert.Equal(7, profile.goldenRabbit);
	}
}
