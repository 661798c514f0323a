/*
 * Runs LoadImage against a local AdServer serving the AdServerData folder, then checks what
 * reaches GameManager and what ShowImage shows. Dispose stops the server before the Stage cleanup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromoImageTests : Stage, IDisposable
{
    readonly GameManager game = GameManager.Instance;
    readonly AdServer server = new AdServer(Path.Combine(AppContext.BaseDirectory, "AdServerData"));
    RawImage promo;

    void IDisposable.Dispose()
    {
        server.Dispose();
        Dispose();
    }

    ShowImage Scene(int id)
    {
        // The GameManager instance is shared and keeps the last test's values, so they are cleared
        // for the waits below to mean anything.
        game.texture = null;
        game.link = game.boolyesno = null;
        var load = Make("Loader").AddComponent<LoadImage>();
        load.serverUrl = server.Url;
        load.serverId = id;
        var show = Make("Canvas").AddComponent<ShowImage>();
        // The promo starts hidden and carries a Button, so the test can invoke its onClick.
        show.promoImage = promo = Make("Promo", parent: show.transform).AddComponent<RawImage>();
        promo.gameObject.AddComponent<Button>();
        promo.gameObject.SetActive(false);
        Begin();
        return show;
    }

    static void Await(Func<bool> done)
    {
        // Runs frames every 10 ms until the condition holds or 5 s pass; on timeout it returns
        // quietly and the asserts that follow fail.
        for (var clock = Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < 5000; Host.Frame()) Thread.Sleep(10);
    }

    [Fact]
    public void TheServedPromoShowsAndATapOpensItsLink()
    {
        var show = Scene(12);
        // All three values must arrive; for id 12 the served image is 3x2 and its flag is "yes".
        Await(() => game.texture != null && game.link != null && game.boolyesno != null);

        Assert.Equal((3, 2), (game.texture.width, game.texture.height));
        Assert.Equal(("https://example.org/promo", "yes"), (game.link, game.boolyesno));
        Assert.Contains("Initialize", GameAnalytics.Events);
        Assert.Contains("design:Image is Loaded:Image is Loaded:1", GameAnalytics.Events);
        Assert.Contains("design:The Game Link is :https://example.org/promo:1", GameAnalytics.Events);

        // showimage must activate the promo with the downloaded texture, and tapping it opens the
        // link, recorded in Host.OpenedUrl.
        show.showimage();
        Assert.True(promo.gameObject.activeSelf);
        Assert.Same(game.texture, promo.texture);
        promo.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(game.link, Host.OpenedUrl);
    }

    [Fact]
    public void AnUnknownIdLeavesThePromoUnsetAndLogsTheError()
    {
        var log = new StringWriter();
        var console = Console.Out;
        // Console output is captured and restored in finally, so a failure cannot leave later
        // tests writing into this log.
        Console.SetOut(log);
        try
        {
            var show = Scene(99);
            // Waits until "404" appears at least twice in the log before asking to show the image.
            Await(() => log.ToString().Split("404").Length > 2);
            show.showimage();
        }
        finally { Console.SetOut(console); }

        Assert.Contains("HTTP/1.1 404", log.ToString());
        // With id 99 nothing is stored, and showimage must leave the promo hidden.
        Assert.Null(game.link);
        Assert.Null(game.boolyesno);
        Assert.False(promo.gameObject.activeSelf);
    }
}
