/*
 * Serializable settings for a keyed set of audio clips: looping, one-shot playback and a pitch
 * randomization range.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AudioPair {
	public string key;
	public List<AudioClip> clips = new List<AudioClip>();
	public bool randomizePitch;
	public bool loop;
	public bool playOneShot;
	
	private float pitch = 1f;
	public float pitchMin = 0.9f;
	public float pitchMax = 1.1f;
	
}
