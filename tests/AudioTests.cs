/*
 * Tests the audio behaviours by building each one on a GameObject that also carries an AudioSource
 * and then checking that source's clip, pitch, volume, loop flag and play state. Simulated time is
 * advanced with Engine.RunFrames, so timing checks bracket the moment a change happens between two
 * calls. Sounds temporarily redirects Console.Out, so one-shot playback can be checked by the
 * "sound: name" lines it writes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    public AudioTests()
    {
        // xUnit creates a new instance for each test, so Engine.Clear runs before every test
        // method.
        Engine.Clear();
    }

    /// <summary>
    /// The default length of one second sets the timings below: 1.05 or 1.1 seconds of RunFrames
    /// always passes the end of a default clip.
    /// </summary>
    private static AudioClip Clip(string name, float length = 1f)
    {
        return new AudioClip { name = name, length = length };
    }

    private static AudioPair Pair(string key, params string[] clips)
    {
        // Every clip in a pair gets the default one-second length.
        return new AudioPair { key = key, clips = clips.Select(c => Clip(c)).ToList() };
    }

    // An inactive object whose components are set up, then activated, as a scene would wake it.
    private static T Wake<T>(Action<T> setup) where T : MonoBehaviour, new()
    {
        GameObject go = new GameObject(typeof(T).Name);
        // The object stays inactive while setup runs, so fields such as MusicManager's stinger and
        // loop are set before activation starts playback, as asserted right after Wake.
        go.SetActive(false);
        // The AudioSource is added before T, so setups can fetch it with GetComponent, as the
        // fader and OneShotTest setups do.
        go.AddComponent<AudioSource>();
        T behaviour = go.AddComponent<T>();
        setup(behaviour);
        go.SetActive(true);
        return behaviour;
    }

    // What the stand-in's audio sources print while play runs.
    internal static string Sounds(Action play)
    {
        TextWriter console = Console.Out;
        StringWriter sounds = new StringWriter();
        Console.SetOut(sounds);
        try
        {
            play();
        }
        finally
        {
            // Restoring the writer in finally keeps the real console for later tests even when
            // play throws.
            Console.SetOut(console);
        }
        // Each sound is written as its own line, so callers Trim before comparing with a single
        // line.
        return sounds.ToString();
    }

    [Fact]
    public void PlayNeverRepeatsTheLastClipAndKeepsPitchInRange()
    {
        AudioPair step = Pair("step", "a", "b", "c");
        step.randomizePitch = true;
        step.pitchMin = 0.8f;
        step.pitchMax = 1.2f;
        // Self-interrupt is on so each of the thirty Plays starts at once instead of waiting for
        // the one-second clip, which the next test shows.
        AudioPairManager apm = Wake<AudioPairManager>(m => { m.allowSelfInterrupt = true; m.audioPairs.Add(step); m.audioPairs.Add(Pair("shot", "s")); });
        AudioSource source = apm.GetComponent<AudioSource>();

        for (int i = 0; i < 30; i++)
        {
            AudioClip last = apm.lastClip;
            apm.Play("step");
            // last is read before the call, so with three clips this checks that no Play picks the
            // clip that just played.
            Assert.NotSame(last, apm.lastClip);
            Assert.Same(apm.lastClip, source.clip);
            Assert.InRange(source.pitch, 0.8f, 1.2f);
        }

        AudioClip clip = source.clip;
        // The assertions show that a one-shot still prints its clip but leaves source.clip on the
        // last step clip.
        apm.audioPairs[1].playOneShot = true;
        Assert.Equal("sound: s", Sounds(() => apm.Play("shot")).Trim());
        Assert.Same(clip, source.clip);
    }

    [Fact]
    public void TheSameKeyWaitsUntilItEndsUnlessSelfInterruptIsAllowed()
    {
        AudioPairManager apm = Wake<AudioPairManager>(m => m.audioPairs.Add(Pair("bell", "a", "b")));
        apm.Play("bell");
        AudioClip first = apm.lastClip;
        // The one-second clip is still playing, so the same key plays nothing and lastClip keeps
        // its value.
        Assert.Equal("", Sounds(() => apm.Play("bell")));
        Assert.Same(first, apm.lastClip);

        // Passing 1.05 seconds lets the clip end; with only two clips, the next Play must pick the
        // other one.
        Engine.RunFrames(1.05f);
        apm.Play("bell");
        Assert.NotSame(first, apm.lastClip);

        apm.allowSelfInterrupt = true;
        Assert.NotEqual("", Sounds(() => apm.Play("bell")));

        // An unknown key plays nothing, and a manager with no pairs doesn't start its source
        // either.
        Assert.Equal("", Sounds(() => apm.Play("missing")));
        AudioPairManager silent = Wake<AudioPairManager>(m => { });
        silent.Play("missing");
        Assert.False(silent.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void DestroyOnFinishedDestroysTheObjectOnceTheClipEnds()
    {
        AudioPairManager apm = Wake<AudioPairManager>(m => { m.destroyOnFinished = true; m.audioPairs.Add(Pair("door", "creak")); });
        apm.Play("door");
        Engine.RunFrames(0.9f);
        // The object is checked through its bool conversion: it still exists 0.9 seconds into the
        // one-second clip and is gone by 1.1 seconds.
        Assert.True(apm.gameObject);
        Engine.RunFrames(0.2f);
        Assert.False(apm.gameObject);
    }

    [Fact]
    public void MusicManagerPlaysItsStingerThenItsLoop()
    {
        AudioClip stinger = Clip("stinger");
        AudioClip loop = Clip("loop", 2f);
        MusicManager music = Wake<MusicManager>(m => { m.stinger = stinger; m.loop = loop; });
        // Activation alone starts the stinger, with no call needed.
        Assert.Same(stinger, music.source.clip);
        Assert.True(music.source.isPlaying);

        Engine.RunFrames(1.1f);
        Assert.Same(loop, music.source.clip);
        // Five seconds is longer than the two-second loop, so playback must keep repeating it.
        Engine.RunFrames(5f);
        Assert.True(music.source.isPlaying);

        // A second activation starts again from the stinger.
        music.gameObject.SetActive(false);
        music.gameObject.SetActive(true);
        Assert.Same(stinger, music.source.clip);
        Engine.RunFrames(1.1f);
        Assert.Same(loop, music.source.clip);
    }

    [Fact]
    public void MainLoopFaderWaitsForItsDelayThenFadesInOverAboutSevenSeconds()
    {
        // The source starts silent and looping, so the fader's work is to start it and raise its
        // volume.
        MainLoopFader fader = Wake<MainLoopFader>(f => { AudioSource s = f.GetComponent<AudioSource>(); s.volume = 0f; s.loop = true; s.clip = Clip("main"); });
        AudioSource source = fader.GetComponent<AudioSource>();
        // Playback starts between 33.9 and 34.1 seconds after activation.
        Engine.RunFrames(33.9f);
        Assert.False(source.isPlaying);
        Engine.RunFrames(0.2f);
        Assert.True(source.isPlaying);
        Engine.RunFrames(6.5f);
        // At 6.5 seconds the volume is still short of full, and it reaches 1 by 7.1 seconds.
        Assert.InRange(source.volume, 0.8f, 0.99f);
        Engine.RunFrames(0.6f);
        Assert.Equal(1f, source.volume);
    }

    [Fact]
    public void StingerToLoopPlaysTheStingerThenLoopsAndFadesOutOnMouseExit()
    {
        AudioClip stinger = Clip("stinger");
        AudioClip loop = Clip("loop", 2f);
        AudioStingerToLoop music = Wake<AudioStingerToLoop>(m => { m.stinger = stinger; m.loop = loop; });
        AudioSource source = music.GetComponent<AudioSource>();
        music.StingerToLoop();
        Assert.Same(stinger, source.clip);
        Assert.False(source.loop);

        Engine.RunFrames(1.1f);
        Assert.Same(loop, source.clip);
        Assert.True(source.loop);

        // The fade reaches zero between 0.3 and 0.6 seconds after the mouse leaves.
        music.OnMouseExit();
        Engine.RunFrames(0.3f);
        Assert.InRange(source.volume, 0.1f, 0.9f);
        Engine.RunFrames(0.3f);
        Assert.Equal(0f, source.volume);

        // Calling StingerToLoop again brings the volume back to 1 within 0.1 seconds.
        music.StingerToLoop();
        Engine.RunFrames(0.1f);
        Assert.Equal(1f, source.volume);
    }

    [Fact]
    public void OneShotTestStartsItsThreeClipsTwoTenthsOfASecondApart()
    {
        AudioClip[] clips = { Clip("a"), Clip("b"), Clip("c") };
        OneShotTest test = Wake<OneShotTest>(t => { t.source = t.GetComponent<AudioSource>(); t.ac = clips[0]; t.ac2 = clips[1]; t.ac3 = clips[2]; });
        // Each window below covers one start time: a by 0.02 seconds, b between 0.17 and 0.27, and
        // c between 0.37 and 0.47.
        Assert.Equal("sound: a", Sounds(() => Engine.RunFrames(0.02f)).Trim());
        Assert.Equal("", Sounds(() => Engine.RunFrames(0.15f)));
        Assert.Equal("sound: b", Sounds(() => Engine.RunFrames(0.1f)).Trim());
        Assert.Equal("", Sounds(() => Engine.RunFrames(0.1f)));
        Assert.Equal("sound: c", Sounds(() => Engine.RunFrames(0.1f)).Trim());
    }
}
