/*
 * Slows Time.timeScale to 0.5 while any requester holds bullet time, tracked by the static
 * BulletTimeCount. It tells every registered IEntityTimeScaled object the new scale, lowers the
 * music event and pitch on the mixer, plays a cue and fades the VR overlay. Update counts the
 * duration down in real seconds. Scale 1 comes back when the duration runs out or the last
 * requester leaves.
 */
using System.Collections.Generic;
using BitStrap;
using UnityEngine;
using TalteBex;

public class BulletTimeManager : MonoBehaviour
{
	[SerializeField]
	private AudioSource soundBulletTimeActive;
	[SerializeField]
	private AudioSource soundBulletTimeDeactive;
	
	/// <summary>
	/// Static, so the count is shared by every instance and persists across scenes.
	/// </summary>
	public static int BulletTimeCount = 0;
	
	private float timeScaleDuration;
	
	private List<IEntityTimeScaled> listTimeScaleObject = new List<IEntityTimeScaled>();

	public void AddTimeScaleObject(IEntityTimeScaled _entity)
	{
		listTimeScaleObject.Add(_entity);
	}
	
	public void RemoveTimeScaleObject(IEntityTimeScaled _entity)
	{
		listTimeScaleObject.Remove(_entity);
	}
	
	public void ActiveBulletTimeObject(IEntityTimeScaled _entity, float _durationUnscaled = 0f)
	{
		AddTimeScaleObject(_entity);
		BulletTimeCount++;
		// A zero duration has no time limit: slow motion lasts until the owner releases it.
		TimeScale(0.5f, _durationUnscaled > 0f ? _durationUnscaled : float.PositiveInfinity);
	}
	
	public void DeactiveBulletTimeObject(IEntityTimeScaled _entity)
	{
		RemoveTimeScaleObject(_entity);
		BulletTimeCount--;
		// Only the last requester leaving ends slow motion early. An infinite duration, which
		// stays infinite when decremented, ends only here.
		if(BulletTimeCount == 0) {
			timeScaleDuration = 0f;
			StopTimeScale();
		}
	}
	
	public void TimeScale(float _timeScale, float _durationUnscaled)
	{
		// Keeps the longest remaining time: with 3 s left, a 1 s request leaves it at 3 s.
		if(timeScaleDuration < _durationUnscaled) timeScaleDuration = _durationUnscaled;
		
		StartTimeScale(_timeScale);
	}
	
	private void Update()
	{
		// Unscaled time keeps the countdown in real seconds even while timeScale is 0.5.
		if(timeScaleDuration > 0f) {
			timeScaleDuration -= Time.unscaledDeltaTime;
		}
		else {
			timeScaleDuration = 0f;
			StopTimeScale();
		}
	}
	
	private void StartTimeScale(float _timeScale)
	{
		Time.timeScale = _timeScale;
		UpdateAllTimeScaleObjects(_timeScale);
		// Re-enables Update, since StopTimeScale disabled it.
		enabled = true;
		Singleton<AudioManager>.Instance.UpdateBGMEvent(-12f);
		Singleton<AudioManager>.Instance.UpdatePitch(_timeScale);
		soundBulletTimeActive.Play();
		CacheBehaviourInstance<VRGameplayBulletTime>.Instance.FadeIn();
	}
	
	private void StopTimeScale()
	{
		// Guard so the stop cue and fade-out run once, not on every frame that reaches zero.
		if(Time.timeScale == 1f) return;
		
		Time.timeScale = 1f;
		UpdateAllTimeScaleObjects(1f);
		enabled = false;
		Singleton<AudioManager>.Instance.UpdateBGMEvent(0f);
		Singleton<AudioManager>.Instance.UpdatePitch(1f);
		soundBulletTimeDeactive.Play();
		CacheBehaviourInstance<VRGameplayBulletTime>.Instance.FadeOut();
	}
	
	private void UpdateAllTimeScaleObjects(float _timeScale)
	{
		foreach(IEntityTimeScaled es in listTimeScaleObject.Each())
		{
			es.OnTimeScaleUpdate(_timeScale);
		}
	}
}
