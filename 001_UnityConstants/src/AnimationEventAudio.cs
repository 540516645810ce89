/*
 * Plays the configured audio source at the given array index; an index outside the array throws.
 */
using UnityEngine;

public class AnimationEventAudio : MonoBehaviour
{

    [SerializeField] private AudioSource[] sources;

    public void Play(int _id)
    {
        sources[_id].Play();
    }

}
