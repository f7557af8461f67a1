// Stand-in for the Unity engine: audio that makes no sound. A clip sounds for its length of game
// time, a looping one until it is replaced, and each clip that starts prints "sound: NAME".
using System;

namespace UnityEngine
{
    // A blank placeholder with a name and a length in seconds.
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        private float level = 1f;
        private AudioClip sounding;
        private float soundingEnd;
        private float oneShotEnd;

        public float volume
        {
            get { return level; }
            set { level = Math.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying
        {
            get { return Time.time < oneShotEnd || (sounding != null && sounding == clip && (loop || Time.time < soundingEnd)); }
        }

        public void Play()
        {
            sounding = clip;
            soundingEnd = Time.time + clip.length;
            Console.WriteLine("sound: " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            oneShotEnd = Math.Max(oneShotEnd, Time.time + oneShot.length);
            Console.WriteLine("sound: " + oneShot.name);
        }
    }
}

namespace UnityEngine.Audio
{
    // No mixer here: a transition changes nothing that can be heard.
    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach)
        {
        }
    }
}
