/*
 * Pooled sound emitter: each Play moves it to the position, sets the clip and plays it. The first
 * overload keeps whatever mixer group was set before.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioEvent : TalteBex.CacheBehaviour
{
	public AudioSource source;
	
	public void Play(AudioClip _clip, Vector3 _pos)
	{
		transform.position = _pos;
		source.clip = _clip;
		source.Play();
	}
	
	public void Play(AudioClip _clip, Vector3 _pos, AudioMixerGroup _group)
	{
		transform.position = _pos;
		source.outputAudioMixerGroup = _group;
		source.clip = _clip;
		source.Play();
	}
}
