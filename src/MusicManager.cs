/*
 * Each enable plays the stinger once, waits frame by frame until it stops, then loops the loop
 * clip. Stopping coroutines first keeps two waits from overlapping.
 */
using UnityEngine;
using System.Collections;

public class MusicManager : MonoBehaviour {
	public AudioClip stinger;
	public AudioClip loop;

	public AudioSource source;

	void OnEnable()
	{
		StopAllCoroutines ();
		if(!source) source = GetComponent<AudioSource>();

		source.clip = stinger;
		source.loop = false;
		source.Play ();

		StartCoroutine (WaitForStingerFinish());
	}

	IEnumerator WaitForStingerFinish ()
	{
		while(source.isPlaying) yield return null;
		source.clip = loop;
		source.loop = true;
		source.Play ();
	}
}
