/*
 * Covers ExitPopUp's handling of the back key and its No and Yes buttons, then MainScene's and
 * SelectionScene's background music and banner ad requests. Visibility is read as a string with
 * one digit per part.
 */
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Stage
{
    [Fact]
    public void TheBackKeyOpensTheExitPopupOnceNoClosesItAndYesQuits()
    {
        var exit = Make("Exit").AddComponent<ExitPopUp>();
        GameObject[] parts = { exit.ExitPopBg = Make("Popup"), exit.blackTexture = Make("Black"), exit.pp_Page = Make("Policy"), Make("Play") };
        exit.buttonAudioSource = exit.gameObject.AddComponent<AudioSource>();
        exit.arrayOfButtonsToHide = new[] { parts[3] };
        var no = Make("No").AddComponent<Button>();
        no.onClick.AddListener(exit.NoButton);
        var yes = Make("Yes").AddComponent<Button>();
        yes.onClick.AddListener(exit.YesButton);
        Begin();
        // One digit per part, in the order popup, black texture, policy page, play button; "0011"
        // means only the policy page and play button are active.
        string Shown() => string.Concat(parts.Select(p => p.activeSelf ? 1 : 0));

        // The first Escape must leave the popup and black texture off while the policy page and
        // play button stay on.
        Host.PressKey(KeyCode.Escape);
        Assert.Equal("0011", Shown());
        // With the policy page hidden, two Escapes in a row must leave the popup open, so the
        // second press does not close it; the play button in arrayOfButtonsToHide is hidden.
        parts[2].SetActive(false);
        Host.PressKey(KeyCode.Escape);
        Host.PressKey(KeyCode.Escape);
        Assert.Equal("1100", Shown());
        // No returns to only the play button showing and must not quit; only Yes sets
        // Host.QuitCalled.
        no.onClick.Invoke();
        Assert.Equal("0001", Shown());
        Assert.False(Host.QuitCalled);
        yes.onClick.Invoke();
        Assert.True(Host.QuitCalled);
    }

    [Fact]
    public void MainSceneKeepsOneMusicAcrossAReloadAndShowsTheBannerThatSelectionHides()
    {
        // The menu is built twice with a MainScene reload in between; each time exactly one
        // AudioSource must exist, it must be the menu's own music object, and that object must
        // survive the reload.
        for (int i = 0; i < 2; i++)
        {
            var menu = Make("Menu").AddComponent<MainScene>();
            (menu.bgMusicInstance = Make("Music")).AddComponent<AudioSource>();
            Begin();
            Assert.Same(menu.bgMusicInstance, Object.FindObjectsOfType<AudioSource>().Single().gameObject);
            // Advertising.Asked records each ad request; the latest must be a top AudienceNetwork
            // banner.
            Assert.Equal("ShowBannerAd AudienceNetwork Top", Advertising.Asked.Last());
            SceneManager.LoadSceneAsync("MainScene");
            Host.Frame();
            Assert.True(menu.bgMusicInstance);
        }
        Make("Selection").AddComponent<SelectionScene>();
        Begin();
        // Starting SelectionScene must ask to hide that banner.
        Assert.Equal("HideBannerAd AudienceNetwork", Advertising.Asked.Last());
    }
}
