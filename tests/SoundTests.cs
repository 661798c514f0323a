/*
 * Checks SoundManager's two sources: a touched item's tappingSound goes to effectSource and stops
 * by itself, and PlayLoop keeps loopSource playing until StopLoop.
 */
using UnityEngine;
using Xunit;

public class SoundTests : Stage
{
    /// <summary>
    /// 22050 samples at 44100 Hz make a half-second clip, so it has ended by the 0.5 s check.
    /// </summary>
    readonly AudioClip clip = AudioClip.Create("Ding", 22050, 1, 44100, false);

    [Fact]
    public void ATappedItemsSoundPlaysOnce()
    {
        World();
        var bell = Item("Bell", -3f, -3f);
        bell.tappingSound = clip;
        Begin();

        Host.TouchDown(At(bell.transform.position));
        var effect = SoundManager.instance.effectSource;
        Assert.Same(clip, effect.clip);
        Assert.True(effect.isPlaying);
        Host.TouchUp();
        Host.Run(0.5f);
        Assert.False(effect.isPlaying);
    }

    [Fact]
    public void ALoopPlaysUntilStopped()
    {
        World();
        Begin();
        var sound = SoundManager.instance;

        sound.PlayLoop(clip);
        Host.Run(2f);
        Assert.True(sound.loopSource.isPlaying);
        sound.StopLoop();
        Assert.False(sound.loopSource.isPlaying);
    }
}
