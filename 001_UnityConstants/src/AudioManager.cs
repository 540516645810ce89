/*
 * Drives music and sound effects through mixer parameters and pooled emitters. Music rotates
 * through sourcesBGM like a ring, and each new track goes on the next source. A coroutine
 * crossfades from the previous source to it, timed in unscaled time so a changed Time.timeScale
 * does not stretch the fade. Sound effects are picked from the pool for their category and played
 * at a position.
 */
using System.Collections;
using System.Collections.Generic;
using BitStrap;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : TalteBex.CacheBehaviourInstance<AudioManager>
{
	public AudioSource[] sourcesBGM;
	public PoolList sfxNormal;
	public PoolList sfxGunShot;
	public PoolList sfxExplosion;
	public PoolList sfxNoPitch;
	public AudioMixer mixer;
	
	/// <summary>
	/// These two indices are set by PlayNewBGM and read by the running FadeSwitchBGM coroutine, so
	/// a new call retargets any fade in progress.
	/// </summary>
	private int fadeOutBGMID;
	private int fadeInBGMID;
	private int indexBGM;
	private Coroutine coroutineFadeBGM;
	
	[Range(0f, 1f)]
	public float maxVolume = 0.5f;
	
	private void Awake()
	{
		TalteBex.Singleton<AudioManager>.Instance = this;
	}
	
	private void Start()
	{
		UpdateOption();
	}
	
	public void UpdateOption()
	{
		// On maps to 0 dB and off to -80 dB, the mixer's lowest level, which silences the group.
		UpdateBGMVolume(GameOption.BGM ? 0f : -80f);
		UpdateSFXVolume(GameOption.SFX ? 0f : -80f);
	}
	
	public void UpdateBGMVolume(float _amount)
	{
		mixer.SetFloat("BGMVol", _amount);
	}
	
	public void UpdateSFXVolume(float _amount)
	{
		mixer.SetFloat("SFXVol", _amount);
	}
	
	public void UpdateBGMEvent(float _amount)
	{
		mixer.SetFloat("BGMEvent", _amount);
	}
	
	public void UpdatePitch(float _amount)
	{
		mixer.SetFloat("SFXPitch", _amount);
	}
	
	public void PlayNewBGM(AudioClip _clip, float _fadeDuration = 0f, bool _loop = true)
	{
		fadeOutBGMID = indexBGM;
		// With two sources and indexBGM 1, the old track is source 1 and the new one goes on
		// source 0.
		indexBGM = (indexBGM + 1) % sourcesBGM.Length;
		fadeInBGMID = indexBGM;
		sourcesBGM[fadeInBGMID].Stop();
		sourcesBGM[fadeInBGMID].volume = 0f;
		sourcesBGM[fadeInBGMID].clip = _clip;
		sourcesBGM[fadeInBGMID].loop = _loop;
		
		if(_fadeDuration > 0f) {
			// Stops the previous fade so two coroutines never write the same sources' volumes.
			if(coroutineFadeBGM != null) StopCoroutine(coroutineFadeBGM);
			coroutineFadeBGM = StartCoroutine(FadeSwitchBGM(_fadeDuration));
		}
		else {
			// Without a fade, the old source stops at once and the new one starts at full
			// maxVolume.
			if(coroutineFadeBGM != null) StopCoroutine(coroutineFadeBGM);
			sourcesBGM[fadeInBGMID].volume = 0f;
			sourcesBGM[fadeOutBGMID].Stop();
			sourcesBGM[fadeInBGMID].volume = 1f * maxVolume;
			sourcesBGM[fadeInBGMID].Play();
		}
	}
	
	public void FadeOutCurrentBGM(float _fadeDuration)
	{
		if(_fadeDuration > 0f) {
			if(coroutineFadeBGM != null) StopCoroutine(coroutineFadeBGM);
			coroutineFadeBGM = StartCoroutine(FadeOutBGM(_fadeDuration));
		}
		else {
			StopCurrentBGM();
		}
	}
	
	/// <summary>
	/// Fades whichever source indexBGM points to on each frame.
	/// </summary>
	private IEnumerator FadeOutBGM(float _duration)
	{
		float time = 0f;
		float lerp = 0f;
		while(lerp < 1f) {
			time += Time.unscaledDeltaTime;
			lerp = time / _duration;
			// With duration 2 and maxVolume 0.5, the volume after 1 s is (1 - 0.5) * 0.5 = 0.25.
			sourcesBGM[indexBGM].volume = (1f - lerp) * maxVolume;
			yield return null;
		}
		sourcesBGM[indexBGM].volume = 0f;
		sourcesBGM[indexBGM].Stop();
	}
	
	private IEnumerator FadeSwitchBGM(float _duration)
	{
		float time = 0f;
		float lerp = 0f;
		// The new source was set to volume 0 in PlayNewBGM, so it starts silent and rises while
		// the old one falls.
		sourcesBGM[fadeInBGMID].Play();
		while(lerp < 1f) {
			time += Time.unscaledDeltaTime;
			lerp = time / _duration;
			sourcesBGM[fadeOutBGMID].volume = (1f - lerp) * maxVolume;
			sourcesBGM[fadeInBGMID].volume = lerp * maxVolume;
			yield return null;
		}
		sourcesBGM[fadeOutBGMID].volume = 0f;
		sourcesBGM[fadeOutBGMID].Stop();
		sourcesBGM[fadeInBGMID].volume = 1f * maxVolume;
	}
	
	public void StopCurrentBGM()
	{
		sourcesBGM[indexBGM].Stop();
	}
	
	public void Play(AudioClip _clip, Vector3 _pos, GameAudioCategory _category)
	{
		AudioEvent e;
		switch(_category)
		{
			case GameAudioCategory.Normal:
				e = sfxNormal.Pick<AudioEvent>();
				break;
			case GameAudioCategory.GunShot:
				e = sfxGunShot.Pick<AudioEvent>();
				break;
			case GameAudioCategory.Explosion:
				e = sfxExplosion.Pick<AudioEvent>();
				break;
			case GameAudioCategory.NoPitch:
				e = sfxNoPitch.Pick<AudioEvent>();
				break;
			// Unlisted categories fall back to the Normal pool.
			default:
				e = sfxNormal.Pick<AudioEvent>();
				break;
		}
		e.Play(_clip, _pos);
	}
}
