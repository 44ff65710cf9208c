/*
 * Plays a random buildup clip once when the object starts.
 */
using UnityEngine.SceneManagement;
using System;
using UnityEngine;

public class pillar_Sounds : MonoBehaviour
{
    public AudioSource pillarAudioSource;
    public AudioClip[] buildupSounds;
    void Start()
    {
        play_buildupSounds();
    }

    public void play_buildupSounds()
    {

        // Integer Range excludes its maximum, so indices stay within the array.
        pillarAudioSource.PlayOneShot(buildupSounds[UnityEngine.Random.Range(0, buildupSounds.Length)]);
    }
}
