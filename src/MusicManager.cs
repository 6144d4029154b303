/*
 * Static audio manager using two persistent AudioSources: a looping one for background music and
 * one for one-shot effects. InitSoundInfo must run before any other call, because both sources are
 * null until it creates them. The sound and music switches are stored in PlayerPrefs and default
 * to on. Scene ids map onto five preloaded music clips, while effect clips are loaded from
 * Resources on each call by a path built from the SoundEvent.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour {
	private static AudioSource _backMusicSource = null;
	private static AudioSource _SoundSource = null;
	private static AudioClip[] clip = new AudioClip[5];
	private static GameObject gameMusicController;
	private static GameObject gameSoundController;
	/// <summary>
	/// Tracks the clip assigned to the music source, so PlayMusic swaps clips only when the index
	/// changes, and ChangeMusicEnable can resume it.
	/// </summary>
	private static int curClipIndex = 0;
	public static bool  isSoundEnable ;
	public static bool isMusicEnable;
	
	public static void InitSoundInfo() {
		gameMusicController = new GameObject();
		gameSoundController = new GameObject();
		DontDestroyOnLoad(gameMusicController);
		DontDestroyOnLoad(gameSoundController);
		
		_backMusicSource = gameMusicController.AddComponent<AudioSource>();
		_backMusicSource.loop = true;
		
		_SoundSource = gameSoundController.AddComponent<AudioSource>();
		
		// A stored 0 gives false and any other value gives true; a missing key defaults to 1,
		// which means enabled.
		isSoundEnable = System.Convert.ToBoolean(PlayerPrefs.GetInt("isSoundEnable",1));
		isMusicEnable = System.Convert.ToBoolean(PlayerPrefs.GetInt("isMusicEnable",1));
		
		clip[0] = Resources.Load("sound/UiGMG") as AudioClip;
		clip[1] = Resources.Load ("sound/forest") as AudioClip;
		clip[2] = Resources.Load ("sound/sportground") as AudioClip;
		clip[3] = Resources.Load ("sound/summer") as AudioClip;
		clip[4] = Resources.Load ("sound/winter") as AudioClip;
		
		curClipIndex = 0;
		
		_backMusicSource.clip = clip[0];
		PlayBGM(0);
	}
	
	/// <summary>
	/// Mapping: 0→0, 1→1, 2→2, 3→1, 4 and 5→3, 6→4. Any other id plays nothing and leaves the
	/// current music running.
	/// </summary>
	public static void PlayBGM(int senceid) {
		if (senceid == 0) {
			PlayMusic(0);
		}
		else if (senceid == 1) {
			PlayMusic(1);
		}
		else if (senceid == 2) {
			PlayMusic(2);
		}
		else if (senceid == 3) {
			PlayMusic(1);
		}
		else if (senceid == 4) {
			PlayMusic(3);
		}
		else if (senceid == 5) {
			PlayMusic(3);
		}
		else if (senceid == 6) {
			PlayMusic(4);
		}
	}
	
	/// <summary>
	/// While music is disabled nothing changes, not even curClipIndex, so enabling music later
	/// resumes the previously assigned clip. Play restarts the clip from the beginning.
	/// </summary>
	public static void PlayMusic(int index) {
		if (isMusicEnable) {
			if (curClipIndex != index) {
				curClipIndex = index;
				_backMusicSource.clip = clip[curClipIndex];
			}
			
			_backMusicSource.Play ();
		}
	}
	
	public static void PlaySound(string soundPath) {
		if (isSoundEnable) {
			AudioClip tmpclip = Resources.Load (soundPath) as AudioClip;
			_SoundSource.PlayOneShot(tmpclip);
		}
	}

	/// <summary>
	/// A coroutine form that must be started with StartCoroutine on some MonoBehaviour; it waits
	/// delay seconds and then delegates.
	/// </summary>
	public static IEnumerator PlaySoundWithEvent (float delay, SoundEvent type, int condData = -1) {
		yield return new WaitForSeconds(delay);
		PlaySoundWithEvent(type, condData);
	}
	
	/// <summary>
	/// Builds "sound/" plus a clip name. For getArrowPoints the name includes condData, so 8 gives
	/// "sound/point8_male". Events not listed fall back to "back".
	/// </summary>
	public static void PlaySoundWithEvent(SoundEvent type, int condData = -1) {
		
		if (isSoundEnable) {
			string soundPath = "sound/";
			switch (type) {
			case SoundEvent.back:
				soundPath += "back";
				break;
			case SoundEvent.clickBtn:
				soundPath += "botton";
				break;
			case SoundEvent.classicMatchFinish:
				soundPath += "findfinish";
				break;
			case SoundEvent.classicMatching:
				soundPath += "findopponent";
				break;
			case SoundEvent.classicMatchBegin:
				soundPath += "findingbegin";
				break;
			case SoundEvent.borderFlyIn:
				soundPath += "jump-back";
				break;
			case SoundEvent.borderFlyOut:
				soundPath += "jump-to";
				break;
			case SoundEvent.reward:
				soundPath += "reward";
				break;
			case SoundEvent.finishAndWin:
				soundPath += "piglevelwin";
				break;
			case SoundEvent.finish:
				soundPath += "finish";
				break;
			case SoundEvent.finishAndLose:
				soundPath += "lose";
				break;
			case SoundEvent.compeleteOnmeMission:
				soundPath += "win_1";
				break;
			case SoundEvent.compeleteAllMissions:
				soundPath += "completetask";
				break;
			case SoundEvent.winTrainCup:
				soundPath += "cupwin";
				break;
			case SoundEvent.classicCupAppear:
				soundPath += "cupappear";
				break;
			case SoundEvent.classicCupCollect:
				soundPath += "cupcollect";
				break;
			case SoundEvent.getArrowPoints:
				soundPath += "point" + condData + "_male";
				break;
			case SoundEvent.classicWin:
				soundPath += "you_win_male";
				break;
			case SoundEvent.classicLose:
				soundPath += "you_lose_male";
				break;
			case SoundEvent.collectACoin:
				soundPath += "Coin";
				break;
			case SoundEvent.goNextSence:
				soundPath += "bottonA";
				break;
			case SoundEvent.backNextSence:
				soundPath += "bottonB";
				break;
			case SoundEvent.sliderItem:
				soundPath += "Slide";
				break;
			case SoundEvent.ready:
				soundPath += "ready";
				break;
			case SoundEvent.go:
				soundPath += "go";
				break;
			case SoundEvent.arrowShot:
				soundPath += "Arrow Shot";
				break;
			case SoundEvent.arrowShotPerf:
				soundPath += "Arrow Shot2";
				break;
			case SoundEvent.clickPanel:
				soundPath += "click_1";
				break;
			case SoundEvent.clickItem:
				soundPath += "click_2";
				break;
			case SoundEvent.sale:
				soundPath += "sale";
				break;
			case SoundEvent.speedUp:
				soundPath += "moveQuickly";
				break;
			case SoundEvent.niceShoot:
				soundPath += "niceshoot";
				break;
			case SoundEvent.missTarget:
				soundPath += "shootmiss";
				break;
			case SoundEvent.failfinish:
				soundPath += "failfinish";
				break;
			case SoundEvent.applause:
				soundPath += "applause";
				break;
			case SoundEvent.huanhu:
				soundPath += "huanhu";
				break;
			case SoundEvent.heartbeat:
				soundPath += "heartbeat";
				break;
			case SoundEvent.cutdown:
				soundPath += "cutdown";
				break;
			case SoundEvent.unlock:
				soundPath += "unlock";
				break;
			case SoundEvent.excting:
				soundPath += "excting";
				break;
			case SoundEvent.hitBalloon:
				soundPath += "hitBallon";
				break;
			case SoundEvent.hitError:
				soundPath += "hitError";
				break;
			case SoundEvent.hitBoli:
				soundPath += "hitBoli";
				break;
			case SoundEvent.changegift:
				soundPath += "changegift";
				break;
			case SoundEvent.hitGround:
				soundPath += "hitGround";
				break;
			default:
				soundPath += "back";
				break;
			}
			
			AudioClip tmpclip = Resources.Load(soundPath) as AudioClip;
			_SoundSource.PlayOneShot (tmpclip);
		}
	}
	
	public static void StopMusic() {
		if (_backMusicSource.isPlaying) {
			_backMusicSource.Stop();
		}
	}
	
	public static void StopSound() {
		if (_SoundSource.isPlaying) {
			_SoundSource.Stop();
		}		
	}
	
	
	/// <summary>
	/// isEnable records the new state: turning sound off stops current effects and stores 0, and
	/// turning it on stores 1.
	/// </summary>
	public static void ChangeSoundEnable() {
		int isEnable = 1;
		if (isSoundEnable) {
			StopSound();
			isEnable = 0;
		}
		isSoundEnable = !isSoundEnable;
		
		PlayerPrefs.SetInt("isSoundEnable",isEnable);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// The flag is flipped first; turning music back on calls PlayMusic(curClipIndex), which
	/// restarts the track.
	/// </summary>
	public static void ChangeMusicEnable() {
		int isEnable = 1;
		isMusicEnable = !isMusicEnable;
		if (!isMusicEnable) {
			StopMusic ();
			isEnable = 0;
		} else {
			PlayMusic(curClipIndex);
		}
		
		PlayerPrefs.SetInt("isMusicEnable",isEnable);
		PlayerPrefs.Save ();
	}
	
}
