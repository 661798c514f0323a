/*
 * Tests SwitcherObject in its object and particle modes, and StateChangerObject with sprites and
 * animation clips, each driven only by taps on the object.
 */
using UnityEngine;
using Xunit;

public class SwitcherTests : Stage
{
    [Fact]
    public void TapsTurnASwitchersObjectsOnAndOff()
    {
        World();
        var lamp = Sprite("Switch", 0f, 2f, 1f).AddComponent<SwitcherObject>();
        var lights = lamp.arrayOfToTurnOn = new[] { Sprite("Light", 3f, 2f), Sprite("Glow", 4f, 2f) };
        Begin();
        // The lights are roots, which Begin activates, so they can only be switched off
        // afterwards; the first tap is then what turns them on.
        foreach (var light in lights) light.SetActive(false);

        Tap(new Vector3(0f, 2f));
        Assert.True(lights[0].activeSelf && lights[1].activeSelf);
        Tap(new Vector3(0f, 2f));
        Assert.False(lights[0].activeSelf || lights[1].activeSelf);
    }

    [Fact]
    public void ParticleSwitchersPlayWithTheirSoundAndANonLoopingOneStaysReady()
    {
        World();
        SwitcherObject Fountain(float x)
        {
            var made = Sprite("Fountain", x, 2f, 1f).AddComponent<SwitcherObject>();
            made.isParticleSystemBased = true;
            // Only the fountain left of centre loops; each gets a one-second sound of 44100
            // samples at 44100 Hz.
            made.isParticleLoopBased = x < 0f;
            made.tappingSound = AudioClip.Create("Splash", 44100, 1, 44100, false);
            made.arrayOfParticleSystems = new[] { made.gameObject.AddComponent<ParticleSystem>() };
            return made;
        }
        var looping = Fountain(-3f);
        var once = Fountain(3f);
        Begin();
        bool Sounds(SwitcherObject s) => s.GetComponent<AudioSource>().isPlaying;
        bool Plays(SwitcherObject s) => Sounds(s) && s.GetComponent<ParticleSystem>().isPlaying;

        Tap(new Vector3(-3f, 2f));
        Assert.True(Plays(looping));
        // A second tap on the looping fountain must stop both its sound and its particles.
        Tap(new Vector3(-3f, 2f));
        Assert.False(Sounds(looping) || looping.GetComponent<ParticleSystem>().isPlaying);

        Tap(new Vector3(3f, 2f));
        Assert.True(Plays(once));
        // The one-shot fountain's one-second sound has ended by 5.1 s, and another tap must play
        // it again.
        Host.Run(5.1f);
        Assert.False(Sounds(once));
        Tap(new Vector3(3f, 2f));
        Assert.True(Plays(once));
    }

    [Fact]
    public void AStateChangerStepsThroughSpritesAndAnimationsAndWraps()
    {
        World();
        var sprites = new[] { Blank(1f, 1f), Blank(1f, 2f) };
        var clips = new[] { new AnimationClip { name = "Sit" }, new AnimationClip { name = "Jump" } };
        var flower = Sprite("Flower", -3f, 2f, 1f).AddComponent<BoxCollider2D>().gameObject.AddComponent<StateChangerObject>();
        flower.isSpriteBased = true;
        flower.arrayOfSpritesToChangeWith = sprites;
        var frog = Sprite("Frog", 3f, 2f, 1f).AddComponent<BoxCollider2D>().gameObject.AddComponent<StateChangerObject>();
        frog.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
        frog.arrayOfAnimatioinClips = clips;
        Begin();

        // Each round taps both changers; the expected indices 0, 1, 0 mean the first tap shows the
        // first entry and the third wraps back to it.
        foreach (int i in new[] { 0, 1, 0 })
        {
            Tap(new Vector3(-3f, 2f));
            Tap(new Vector3(3f, 2f));
            Assert.Same(sprites[i], flower.GetComponent<SpriteRenderer>().sprite);
            Assert.Same(clips[i], frog.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip);
        }
    }
}
