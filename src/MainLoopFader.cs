/*
 * Starts its AudioSource after startDelay seconds, then raises the volume from near zero to one
 * over about seven seconds.
 */
using UnityEngine;
using System.Collections;

public class MainLoopFader : MonoBehaviour {

	public float startDelay = 34f;

	AudioSource audioSource;

	IEnumerator Start()
	{
		audioSource = GetComponent<AudioSource>();

		yield return new WaitForSeconds(startDelay);
		audioSource.Play();
		float timer = 0;
		while(audioSource.volume < 1f)
		{

			timer += Time.deltaTime / 7f;
			yield return null;
			audioSource.volume = timer;
		}
	}

}
