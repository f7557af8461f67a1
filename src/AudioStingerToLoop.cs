/*
 * Plays a stinger clip once, then switches the same AudioSource to a looping clip, and fades the
 * source out when the pointer leaves the object. The starting volume is saved in Awake so each
 * restart can undo a partial fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioStingerToLoop : MonoBehaviour
{
    public AudioClip stinger;
    public AudioClip loop;
    private AudioSource audioSource;
    private float volume;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        volume = audioSource.volume;
    }

    public void StingerToLoop()
    {
        // Both coroutines stop first, so a running fade cannot keep lowering the restored volume.
        StopCoroutine("Play");
        StopCoroutine("FadeOut");
        audioSource.volume = volume;
        StartCoroutine("Play");
    }

    IEnumerator Play()
    {
        audioSource.loop = false;
        audioSource.clip = stinger;
        audioSource.Play();
        while (audioSource.isPlaying)
        {
            yield return null;
        }

        audioSource.loop = true;
        audioSource.clip = loop;
        audioSource.Play();
    }

    public void OnMouseExit()
    {
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        while (audioSource.volume > 0)
        {
            // At 2 units per second, a volume of 1 reaches zero in about half a second.
            audioSource.volume -= Time.deltaTime * 2;
            yield return null;
        }
    }
}
