/*
 * Holding an item with an InteractableEventHandler should tilt it by rotationAngle, play its grain
 * particles and loop the SoundManager's sound. Releasing it should undo all three. A final brief
 * touch checks that the item still settles back level.
 */
using UnityEngine;
using Xunit;

public class HeldEffectTests : Stage
{
    [Fact]
    public void AHeldItemTurnsRunsParticlesAndLoopsASoundUntilReleased()
    {
        World();
        var item = Item("Sack", 0f, -3.5f);
        var effects = item.gameObject.AddComponent<InteractableEventHandler>();
        effects.rotationAngle = 30f;
        effects.grainPS = Make("Grain", 0f, -3.5f, item.transform).AddComponent<ParticleSystem>();
        effects.soundToPlay = AudioClip.Create("Pour", 44100, 1, 44100, false);
        Begin();
        var loop = SoundManager.instance;

        Host.TouchDown(At(item.transform.position));
        // The tilt is expected to reach the full 30 degrees within 0.6 s; eulerAngles.z is
        // compared to two decimal places.
        Host.Run(0.6f);
        Assert.Equal(30f, item.transform.rotation.eulerAngles.z, 2);
        Assert.True(effects.grainPS.isPlaying);
        Assert.True(loop.loopSource.isPlaying);

        Host.TouchUp();
        Host.Run(0.5f);
        Assert.Equal(0f, item.transform.rotation.eulerAngles.z, 2);
        Assert.False(effects.grainPS.isPlaying);
        Assert.False(loop.loopSource.isPlaying);

        // A touch held for only 0.1 s must still leave the item back at 0 degrees once a second
        // has passed.
        Host.TouchDown(At(item.transform.position));
        Host.Run(0.1f);
        Host.TouchUp();
        Host.Run(1f);
        Assert.Equal(0f, item.transform.rotation.eulerAngles.z, 2);
    }
}
