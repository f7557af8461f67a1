/*
 * Plays a sound chosen by string key from a list of clip groups, using the AudioSource fetched
 * from the same object in Awake. Play finds the group, may randomize the pitch, and picks a clip
 * unlike the previous one when it can. It then stores the key and clip for the next call. With
 * destroyOnFinished set, a coroutine waits until the source stops, then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioPairManager : MonoBehaviour
{
    public AudioClip lastClip;
    private string lastKey;
    public bool destroyOnFinished;
    private AudioSource audioSource;
    public bool allowSelfInterrupt;
    public List<AudioPair> audioPairs = new List<AudioPair>();

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Play(string key)
    {
        Debug.Log("Attempting to play : " + key);
        // A repeat of the key that is still sounding is ignored unless self-interrupt is allowed;
        // a different key passes this check.
        if (!allowSelfInterrupt && key == lastKey && audioSource.isPlaying)
        {
            return;
        }

        AudioPair found = audioPairs.Find(a => a.key == key);
        if (found != null)
        {
            if (found.randomizePitch)
            {
                // When randomization is off, the pitch keeps its previous value, so an earlier
                // random pitch carries over.
                audioSource.pitch = Random.Range(found.pitchMin, found.pitchMax);
            }

            AudioClip matchingClip = null;
            // The clip is drawn again while it matches the last clip, but only if the group has
            // more than one clip, so a single-clip group repeats its clip.
            do
            {
                matchingClip = found.clips[Random.Range(0, found.clips.Count)];
            } while (matchingClip == lastClip && found.clips.Count > 1);

            audioSource.loop = found.loop;
            if (found.playOneShot)
            {
                // PlayOneShot leaves the source's assigned clip unchanged and can overlap sounds
                // already playing.
                audioSource.PlayOneShot(matchingClip);
            }
            else
            {
                audioSource.clip = matchingClip;
                audioSource.Play();
            }

            lastClip = matchingClip;
            lastKey = key;

            if (destroyOnFinished)
            {
                StartCoroutine(WaitForAudioFinish());
            }
        }
        else
        {
            Debug.Log("Audio pair not found");
        }
    }

    IEnumerator WaitForAudioFinish()
    {
        // Checked once per frame until the source reports it has stopped.
        while (audioSource.isPlaying)
        {
            yield return null;
        }
        Destroy(gameObject);
    }
}
