/*
 * Tests which of the first two AudioSources SoundManager uses for a jingle, checking clip name,
 * playing state and volume. Each test rebuilds the scene first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundManagerTests
{
    [Fact]
    public void JingleOverTwoEqualSourcesFadesInFully()
    {
        Scene.Build();
        Frames.Run();
        // Both tests rely on component order, since the first two sources are the pair under test.
        AudioSource[] jingles = Game.instance.GetComponents<AudioSource>().Take(2).ToArray();
        jingles[1].clip = new AudioClip { name = "other" };
        jingles[1].Play();

        SoundManager.Get().PlayJingle(eMusic.SuccessJingle);
        Frames.Run(Scene.FramesPerKey);

        Assert.Equal("SuccessJingle", jingles[1].clip.name);
        Assert.True(jingles[1].isPlaying);
        Assert.Equal(1f, jingles[1].volume);
        Assert.False(jingles[0].isPlaying);
    }

    [Fact]
    public void JingleAfterACrossfadeAndBothEndedPlaysAtFullVolume()
    {
        Scene.Build();
        Frames.Run();
        AudioSource[] jingles = Game.instance.GetComponents<AudioSource>().Take(2).ToArray();
        SoundManager.Get().PlayJingle(eMusic.SuccessJingle);
        Frames.Run(Scene.FramesPerKey);
        // Source 0 dropping below half volume shows a crossfade took place.
        Assert.True(jingles[0].volume < 0.5f);
        jingles[1].Stop();

        // No frames run after this call, so full volume is expected immediately.
        SoundManager.Get().PlayJingle(eMusic.GameOverJingle);

        Assert.Equal("GameOverJingle", jingles[0].clip.name);
        Assert.Equal(1f, jingles[0].volume);
    }
}
