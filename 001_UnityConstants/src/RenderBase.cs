/*
 * Base for switching a group of objects, renderers and audio sources, mostly by index. Enable and
 * Disable set whole GameObjects active or inactive, while Show and Hide only switch renderers, so
 * the objects and their scripts keep running.
 */
using UnityEngine;
using TalteBex;

public class RenderBase : CacheBehaviour {

    public GameObject[] renderObjects;
    public Renderer[] renderRenderers;
    public Animator animator;
    public AudioClip[] audioClips;
    public AudioSource[] audioSources;

    public virtual void Enable() {
        for (int i = 0; i < renderObjects.Length; i++) {
            renderObjects[i].SetActive(true);
        }
    }

    public virtual void Disable() {
        for (int i = 0; i < renderObjects.Length; i++) {
            renderObjects[i].SetActive(false);
        }
    }

    public virtual void Show() {
        for (int i = 0; i < renderRenderers.Length; i++) {
            renderRenderers[i].enabled = true;
        }
    }

    public virtual void Hide() {
        for (int i = 0; i < renderRenderers.Length; i++) {
            renderRenderers[i].enabled = false;
        }
    }

    public void SetActiveObject(int _id, bool _active) {
        renderObjects[_id].SetActive(_active);
    }

    public void PlaySound(AudioClip _clip, int _id) {
        // Replaces the source's clip, so a later PlaySound(id) replays this clip; an id outside
        // the array throws IndexOutOfRangeException, as in the other index methods.
        audioSources[_id].clip = _clip;
        audioSources[_id].Play();
    }

    public void PlaySound(int _id) {
        audioSources[_id].Play();
    }

    public void StopSound(int _id) {
        audioSources[_id].Stop();
    }

}
