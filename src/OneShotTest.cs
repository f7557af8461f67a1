/*
 * At start, plays three clips through one AudioSource as overlapping one-shots, 0.2 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class OneShotTest : MonoBehaviour {

	public AudioClip ac;
	public AudioClip ac2;
	public AudioClip ac3;
	public AudioSource source;
	
	// Use this for initialization
	IEnumerator Start () {
		source.PlayOneShot(ac);
		yield return new WaitForSeconds(0.2f);
		source.PlayOneShot(ac2);
		yield return new WaitForSeconds(0.2f);
		source.PlayOneShot(ac3);
	}
	

}
