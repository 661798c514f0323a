using UnityEngine;
using Xunit;

public class SwitcherTests : Stage
{
    static AudioClip Click => AudioClip.Create("Click", 44100, 1, 44100, false);

    [Fact]
    public void TapsTurnASwitchersObjectsOnAndOff()
    {
        World();
        var lamp = Sprite("Switch", 0f, 2f, 1f).AddComponent<SwitcherObject>();
        lamp.arrayOfToTurnOn = new[] { Sprite("Light", 3f, 2f), Sprite("Glow", 4f, 2f) };
        Begin();
        foreach (var light in lamp.arrayOfToTurnOn) light.SetActive(false);

        Tap(new Vector3(0f, 2f));
        Assert.True(lamp.arrayOfToTurnOn[0].activeSelf && lamp.arrayOfToTurnOn[1].activeSelf);
        Tap(new Vector3(0f, 2f));
        Assert.False(lamp.arrayOfToTurnOn[0].activeSelf || lamp.arrayOfToTurnOn[1].activeSelf);
    }

    [Fact]
    public void ParticleSwitchersPlayWithTheirSoundAndANonLoopingOneStaysReady()
    {
        World();
        SwitcherObject Fountain(float x, bool loop)
        {
            var made = Sprite("Tap", x, 2f, 1f).AddComponent<SwitcherObject>();
            made.isParticleSystemBased = true;
            made.isParticleLoopBased = loop;
            made.tappingSound = Click;
            made.arrayOfParticleSystems = new[] { made.gameObject.AddComponent<ParticleSystem>() };
            return made;
        }
        var looping = Fountain(-3f, true);
        var once = Fountain(3f, false);
        Begin();
        var sound = looping.GetComponent<AudioSource>();

        Tap(new Vector3(-3f, 2f));
        Assert.True(looping.arrayOfParticleSystems[0].isPlaying);
        Assert.True(sound.isPlaying);
        Tap(new Vector3(-3f, 2f));
        Assert.False(looping.arrayOfParticleSystems[0].isPlaying);
        Assert.False(sound.isPlaying);

        Tap(new Vector3(3f, 2f));
        Assert.True(once.GetComponent<AudioSource>().isPlaying);
        Host.Run(5.1f);
        Assert.False(once.GetComponent<AudioSource>().isPlaying);
        Tap(new Vector3(3f, 2f));
        Assert.True(once.arrayOfParticleSystems[0].isPlaying);
        Assert.True(once.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AStateChangerStepsThroughSpritesAndAnimationsAndWraps()
    {
        World();
        var sprites = new[] { Blank(1f, 1f), Blank(1f, 2f) };
        var flower = Sprite("Flower", -3f, 2f, 1f).AddComponent<StateChangerObject>();
        flower.gameObject.AddComponent<BoxCollider2D>();
        flower.isSpriteBased = true;
        flower.arrayOfSpritesToChangeWith = sprites;
        var clips = new[] { new AnimationClip { name = "Sit" }, new AnimationClip { name = "Jump" } };
        var frog = Sprite("Frog", 3f, 2f, 1f).AddComponent<StateChangerObject>();
        frog.gameObject.AddComponent<BoxCollider2D>();
        frog.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
        frog.arrayOfAnimatioinClips = clips;
        Begin();

        foreach (int i in new[] { 0, 1, 0 })
        {
            Tap(new Vector3(-3f, 2f));
            Tap(new Vector3(3f, 2f));
            Assert.Same(sprites[i], flower.GetComponent<SpriteRenderer>().sprite);
            Assert.Same(clips[i], frog.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip);
        }
    }
}
