/*
 * Checks GoToNextSceneDirect, GoToNextSceneScript with ScreenFader, and DoorScripts with
 * ShowImage. Saves are counted from "State is Saving" lines in the captured console. The splash
 * animator's current clip shows whether the splash is opening or closing. LoadsAfterTwoSeconds
 * checks that Barn becomes active between 1.9 and 2.1 s after a next click.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EasyMobile;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneChangeTests : Stage
{
    readonly StringWriter log = new StringWriter();
    public SceneChangeTests() => Console.SetOut(log);
    /// <summary>
    /// Splitting on the phrase gives one more piece than there are matches, hence the minus one.
    /// </summary>
    int Saves => log.ToString().Split("State is Saving").Length - 1;
    static Scene Scene => SceneManager.GetActiveScene();
    /// <summary>
    /// Name of the clip on layer 0; indexing the first entry throws if no clip is playing.
    /// </summary>
    static string Clip(Animator a) => a.GetCurrentAnimatorClipInfo(0)[0].clip.name;

    Animator Splash()
    {
        // The clips are named Close and Open so Clip can tell which one the splash plays.
        var clips = new[] { "Close", "Open" }.Select(n => new AnimationClip { name = n }).ToArray();
        var splash = Make("Splash").AddComponent<SplashController>();
        (splash.closingAnimation, splash.openingAnimation) = (clips[0], clips[1]);
        var animator = splash.gameObject.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
        return animator;
    }

    void Ads()
    {
        Make("Ads").AddComponent<TsAdsManager>();
        // FirstTimeFlag is a private static of TsAdsManager, so it outlives each test; it is set
        // to false through reflection before ads are shown.
        typeof(TsAdsManager).GetField("FirstTimeFlag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    void LoadsAfterTwoSeconds()
    {
        Host.Run(1.9f);
        Assert.Equal("Test", Scene.name);
        Host.Run(0.2f);
        Assert.Equal("Barn", Scene.name);
    }

    [Fact]
    public void NextButtonsSaveOnceHideButtonsCloseTheSplashAndShowAdsInTurn()
    {
        World();
        var splash = Splash();
        Ads();
        var home = Make("Home");
        // Three next buttons, each going to Barn with an ad and each hiding the same home object,
        // so each click's ad can be checked in turn.
        var next = Enumerable.Range(0, 3).Select(_ =>
        {
            var go = Make("Next").AddComponent<Button>().gameObject.AddComponent<GoToNextSceneDirect>();
            go.nextSceneName = "Barn";
            go.showAdNext = true;
            go.arrayOfButtonsToHide = new[] { home };
            return go.GetComponent<Button>().onClick;
        }).ToArray();
        Begin();
        Assert.Equal("Open", Clip(splash));

        // With AdsCount at 4, successive clicks are expected to show a Vungle ad, then Unity Ads,
        // then an AudienceNetwork interstitial.
        GoToNextSceneDirect.AdsCount = 4;
        // Three clicks on the first button must save only once, hide home and switch the splash to
        // its closing clip.
        for (int i = 0; i < 3; i++) next[0].Invoke();
        Assert.Equal(1, Saves);
        Assert.False(home.activeSelf);
        Assert.Equal("Close", Clip(splash));
        Assert.Equal("playAd ", Vungle.Asked.Last());
        next[1].Invoke();
        Assert.Equal("Show defaultVideoAndPictureZone", Advertisement.Asked.Last());
        next[2].Invoke();
        Assert.Equal("ShowInterstitialAd AudienceNetwork", Advertising.Asked.Last());
        LoadsAfterTwoSeconds();
    }

    [Fact]
    public void NextWithFadePlaysItsParticlesFadesOutAndInAndLoadsThroughLoadingScene()
    {
        foreach (bool ad in new[] { false, true })
        {
            Host.Reset("Test");
            Ads();
            Make("Fader").AddComponent<ScreenFader>().FadingSpeed = 2f;
            var next = Make("Next").AddComponent<Button>();
            var go = next.gameObject.AddComponent<GoToNextSceneScript>();
            go.hit = next.gameObject.AddComponent<ParticleSystem>();
            go.sceneNumber = 3;
            go.showAdNext = ad;
            Begin();
            // The fader starts nearly opaque (alpha between 0.96 and 0.97) and must be clear
            // within 0.6 s.
            Assert.InRange(GUI.color.a, 0.96f, 0.97f);
            Host.Run(0.6f);
            Assert.Equal(0f, GUI.color.a);
            // Two quick clicks must start the hit particles; after 1 s the screen is fully faded
            // and the loading scene in between reports build index -1, and 1.1 s later scene 3 is
            // active.
            next.onClick.Invoke();
            next.onClick.Invoke();
            Assert.True(go.hit.isPlaying);
            Host.Run(1f);
            Assert.Equal(1f, GUI.color.a);
            Assert.Equal(-1, Scene.buildIndex);
            Host.Run(1.1f);
            Assert.Equal(3, Scene.buildIndex);
            // Only the run with showAdNext set may have asked Unity Ads to show anything.
            Assert.Equal(ad ? new[] { "Show defaultVideoAndPictureZone" } : new string[0], Advertisement.Asked.Where(a => a.StartsWith("Show")));
        }
    }

    [Fact]
    public void ADoorTogglesOnATapOnTheVisibleDoorAndItsNextButtonShowsThePromo()
    {
        World();
        var splash = Splash();
        var door = Make("Door").AddComponent<DoorScripts>();
        GameObject[] parts = { door.closeDoor = Sprite("Shut", 0f, 0f, 2f), door.openDoor = Sprite("Open", 4f, 0f, 2f), (door.nextButton = Make("Next").AddComponent<Button>()).gameObject };
        door.nextSceneName = "Barn";
        var promo = Make("Show").AddComponent<ShowImage>();
        var image = (promo.promoImage = Make("Image", parent: promo.transform).AddComponent<RawImage>()).gameObject;
        image.AddComponent<Button>();
        image.SetActive(false);
        GameManager.Instance.boolyesno = "yes";
        var texture = GameManager.Instance.texture = new Texture2D(4, 4);
        Begin();
        string Shown() => string.Concat(parts.Select(p => p.activeSelf ? 1 : 0));
        // Each entry is a tap x followed by the expected digits for shut door, open door and next
        // button. x 4 hits the open sprite and x 0 the shut one. A tap where a hidden door sits
        // changes nothing, as the repeated "0011" shows.
        foreach (var tap in "4100 0011 0011 4100 0011".Split())
        {
            // tap[0] - '0' turns the leading digit into the tap's x.
            Tap(new Vector3(tap[0] - '0', 0f));
            Assert.Equal(tap[1..], Shown());
        }

        // Two clicks must save once and close the splash; with boolyesno "yes", the promo is shown
        // with GameManager's texture.
        door.nextButton.onClick.Invoke();
        door.nextButton.onClick.Invoke();
        Assert.Equal(1, Saves);
        Assert.Equal("Close", Clip(splash));
        Assert.True(image.activeSelf);
        Assert.Same(texture, promo.promoImage.texture);
        LoadsAfterTwoSeconds();
    }
}
