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
    int Saves => log.ToString().Split("State is Saving").Length - 1;
    static string Scene => SceneManager.GetActiveScene().name;
    static string Clip(Animator a) => a.GetCurrentAnimatorClipInfo(0)[0].clip.name;

    Animator Splash()
    {
        var clips = new[] { "Close", "Open" }.Select(n => new AnimationClip { name = n }).ToArray();
        var splash = Make("Splash").AddComponent<SplashController>();
        splash.closingAnimation = clips[0];
        splash.openingAnimation = clips[1];
        var animator = splash.gameObject.AddComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
        return animator;
    }

    void Ads()
    {
        Make("Ads").AddComponent<TsAdsManager>();
        typeof(TsAdsManager).GetField("FirstTimeFlag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    [Fact]
    public void NextButtonsSaveOnceHideButtonsCloseTheSplashShowAdsInTurnAndLoadAfterTwoSeconds()
    {
        World();
        var splash = Splash();
        Ads();
        var home = Make("Home");
        var next = Enumerable.Range(0, 3).Select(_ =>
        {
            var button = Make("Next").AddComponent<Button>();
            var go = button.gameObject.AddComponent<GoToNextSceneDirect>();
            go.nextSceneName = "Barn";
            go.showAdNext = true;
            go.arrayOfButtonsToHide = new[] { home };
            return button;
        }).ToArray();
        Begin();
        Assert.Equal("Open", Clip(splash));

        GoToNextSceneDirect.AdsCount = 4;
        for (int i = 0; i < 3; i++) next[0].onClick.Invoke();
        Assert.Equal(1, Saves);
        Assert.False(home.activeSelf);
        Assert.Equal("Close", Clip(splash));
        Assert.Equal("playAd ", Vungle.Asked.Last());
        next[1].onClick.Invoke();
        Assert.Equal("Show defaultVideoAndPictureZone", Advertisement.Asked.Last());
        next[2].onClick.Invoke();
        Assert.Equal("ShowInterstitialAd AudienceNetwork", Advertising.Asked.Last());
        Assert.Equal(7, GoToNextSceneDirect.AdsCount);

        Host.Run(1.9f);
        Assert.Equal("Test", Scene);
        Host.Run(0.2f);
        Assert.Equal("Barn", Scene);
    }

    [Fact]
    public void TheFaderFadesOutAndBackInAfterSceneLoaded()
    {
        var fader = Make("Fader").AddComponent<ScreenFader>();
        Begin();
        Assert.InRange(GUI.color.a, 0.98f, 0.99f);
        Host.Run(1.3f);
        Assert.Equal(0f, GUI.color.a);
        fader.sceneLoaded(1);
        Host.Run(1.3f);
        Assert.Equal(1f, GUI.color.a);
    }

    [Fact]
    public void NextWithFadePlaysItsParticlesFadesAndLoadsThroughLoadingScene()
    {
        foreach (bool ad in new[] { false, true })
        {
            Host.Reset("Test");
            Ads();
            Make("Fader").AddComponent<ScreenFader>();
            var next = Make("Next").AddComponent<Button>();
            var go = next.gameObject.AddComponent<GoToNextSceneScript>();
            go.hit = Make("Hit", parent: next.transform).AddComponent<ParticleSystem>();
            go.sceneNumber = 3;
            go.showAdNext = ad;
            Begin();
            Host.Run(1.3f);
            next.onClick.Invoke();
            Assert.True(go.hit.isPlaying);
            Host.Run(0.5f);
            Assert.InRange(GUI.color.a, 0.3f, 0.5f);
            Assert.Equal(-1, SceneManager.GetActiveScene().buildIndex);
            Host.Run(0.4f);
            Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(ad, Advertisement.Asked.Contains("Show defaultVideoAndPictureZone"));
        }
    }

    [Fact]
    public void ADoorTogglesOnATapOnTheVisibleDoorAndItsNextButtonShowsThePromoBeforeLoading()
    {
        World();
        var splash = Splash();
        var door = Make("Door").AddComponent<DoorScripts>();
        door.closeDoor = Sprite("Shut", 0f, 0f, 2f);
        door.openDoor = Sprite("Open", 4f, 0f, 2f);
        door.nextButton = Make("Next").AddComponent<Button>();
        door.nextSceneName = "Barn";
        var promo = Make("Promo").AddComponent<ShowImage>();
        promo.promoImage = Make("Image", parent: promo.transform).AddComponent<RawImage>();
        promo.promoImage.gameObject.AddComponent<Button>().gameObject.SetActive(false);
        GameManager.Instance.boolyesno = "yes";
        GameManager.Instance.texture = new Texture2D(4, 4);
        Begin();

        string Shown() => $"{door.closeDoor.activeSelf} {door.openDoor.activeSelf} {door.nextButton.gameObject.activeSelf}";
        Assert.Equal("True False False", Shown());
        foreach (var (x, shown) in new[] { (4f, "True False False"), (0f, "False True True"), (0f, "False True True"), (4f, "True False False"), (0f, "False True True") })
        {
            Tap(new Vector3(x, 0f));
            Assert.Equal(shown, Shown());
        }

        door.nextButton.onClick.Invoke();
        door.nextButton.onClick.Invoke();
        Assert.Equal(1, Saves);
        Assert.Equal("Close", Clip(splash));
        Assert.True(promo.promoImage.gameObject.activeSelf);
        Assert.Same(GameManager.Instance.texture, promo.promoImage.texture);
        Host.Run(1.9f);
        Assert.Equal("Test", Scene);
        Host.Run(0.2f);
        Assert.Equal("Barn", Scene);
    }
}
