/*
 * Tests the start-up path and the shared request helper against the local server: the splash
 * sequence into Title, the bundle download with its version check, GlobalCoroutine, and the retry
 * popup that Postrequests opens on failure. BuildTitle wires a BundleDownload with TapStart
 * hidden, so TapStart becoming active marks the download as finished. Post sends a one-field form
 * through Postrequests.Post and runs half a second, returning the enumerator, whose Current is the
 * reply body as a string on success and is no string on each failure asserted here.
 */
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FoundationTests : GameTest
{
    BundleDownload BuildTitle()
    {
        BundleDownload download = Engine.Wire<BundleDownload>();
        // Hidden so that a test can wait for the download to show it.
        download.TapStart.SetActive(false);
        return download;
    }

    [Fact]
    public void Splash_shows_each_splash_then_activates_Title()
    {
        Engine.RegisterScene("Title", () => new GameObject("TitleRoot"));
        Splash_Start splash = Engine.Wire<Splash_Start>();
        splash.Splash = new[] { new GameObject("Splash_1"), new GameObject("Splash_2") };
        foreach (GameObject s in splash.Splash) s.SetActive(false);

        // After one second only the first splash shows and the active scene is still the empty
        // one.
        Engine.Run(1f);
        Assert.True(splash.Splash[0].activeSelf);
        Assert.False(splash.Splash[1].activeSelf);
        Assert.Equal("", SceneManager.GetActiveScene().name);

        // Title becomes active within 10 seconds but not before 5 seconds of game time, and the
        // splash component compares equal to null afterwards.
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 10));
        Assert.True(Time.time >= 5f);
        Assert.NotNull(GameObject.Find("TitleRoot"));
        Assert.True(splash == null);
    }

    [Fact]
    public void Title_download_fetches_each_bundle_once_then_shows_Tap_Start()
    {
        BundleDownload download = BuildTitle();
        var texts = new System.Collections.Generic.List<string>();
        Assert.True(Engine.RunUntil(() =>
        {
            // Records each new loadtext value while waiting up to 120 seconds, so the progress
            // texts can be checked afterwards.
            if (texts.Count == 0 || texts[texts.Count - 1] != download.loadtext.text) texts.Add(download.loadtext.text);
            return download.TapStart.activeSelf;
        }, 120));

        Assert.Contains("データダウンロード中...\n42/42", texts);
        Assert.Contains("データダウンロード中...\n10 / 11", texts);
        Assert.Equal("", download.loadtext.text);
        Assert.False(download._Slider.gameObject.activeSelf);
        Assert.False(download.nowloading.activeSelf);
        Assert.Equal(1, Requests("/resource/AssetBundle/Android/icon/icon42"));
        Assert.Equal(1, Requests("/resource/AssetBundle/Android/brirolio_score/brirolio_score1"));
        Assert.Equal(1, Requests("/resource/AssetBundle/Android/sound/song10"));
        // 42 × 3 + 10 + 2 = 138 requests, with each bundle fetched once as the per-path counts
        // show.
        Assert.Equal(42 * 3 + 10 + 2, server.Requests.Count);
        Assert.Equal("1.2.1", (string)JsonMapper.ToObject(Save_Json.FileLoad("version"))["version"]);
        Assert.True(File.Exists(Application.persistentDataPath + "/Tutorial_battle.mp4"));

        // The same version again: everything comes from the cache and the files already exist.
        download = BuildTitle();
        Assert.True(Engine.RunUntil(() => download.TapStart.activeSelf, 120));
        Assert.Equal(42 * 3 + 10 + 2, server.Requests.Count);

        // A stale version empties the cache, so every bundle is fetched again.
        Save_Json.FileWrite("version", "{\"version\":\"1.0.0\"}");
        download = BuildTitle();
        Assert.True(Engine.RunUntil(() => download.TapStart.activeSelf, 120));
        // A stale version fetches every bundle again: 2 × (42 × 3 + 10) + 2 = 274 requests in all,
        // and the version file is rewritten.
        Assert.Equal(2 * (42 * 3 + 10) + 2, server.Requests.Count);
        Assert.Equal("1.2.1", (string)JsonMapper.ToObject(Save_Json.FileLoad("version"))["version"]);
    }

    const string Url = "https://game-api.example/user/serial/index";

    IEnumerator Post(Postrequests post)
    {
        WWWForm form = new WWWForm();
        form.AddField("code", "GIFT2024");
        // One engine step runs before the coroutine starts, then half a second of game time lets
        // the request finish.
        Engine.Step();
        IEnumerator e = post.Post(form.data, Url);
        post.StartCoroutine(e);
        Engine.Run(0.5f);
        return e;
    }

    [Fact]
    public void GlobalCoroutine_keeps_the_waits_its_routine_yields_then_removes_its_object()
    {
        bool done = false;
        IEnumerator Routine() { yield return new WaitForSeconds(1); done = true; }
        GlobalCoroutine.Go(Routine());
        // After 0.5 seconds the one-second wait is still pending; after 1.1 it has ended and the
        // GlobalCoroutine object is gone.
        Engine.Run(0.5f);
        Assert.False(done);
        Engine.Run(0.6f);
        Assert.True(done);
        Assert.Null(GameObject.Find("GlobalCoroutine"));
    }

    [Fact]
    public void Post_yields_the_body_on_success()
    {
        Popups popup = RetryPopup();
        Postrequests post = Engine.Wire<Postrequests>();
        IEnumerator e = Post(post);
        Assert.Equal("GIFT2024", server.Requests[0].Form["code"]);
        // The request carries the form field and the app_version header, and the popup keeps scale
        // zero, so it stays closed.
        Assert.Equal("1.3.3", server.Requests[0].Headers["app_version"]);
        Assert.Contains("\"result\":0", ((string)e.Current).Replace(" ", ""));
        Assert.Equal(Vector3.zero, popup.transform.localScale);
    }

    [Fact]
    public void Post_failures_open_the_retry_popup_with_their_message()
    {
        Popups popup = RetryPopup();
        Postrequests post = Engine.Wire<Postrequests>();

        // An error page or an empty body opens the popup with its current text.
        server.Reply("/user/serial/index", "<html>");
        Assert.Null(Post(post).Current as string);
        Assert.True(IsOpen(popup));
        // Closing the popup between the two replies shows that the empty body opens it again.
        popup.Close();
        server.Reply("/user/serial/index", "");
        Assert.Null(Post(post).Current as string);
        Assert.True(IsOpen(popup));
        Assert.Empty(Engine.Exceptions);

        server.Fail("/user/serial/index", 503);
        Assert.Null(Post(post).Current as string);
        // A 503 reply sets the maintenance message.
        Assert.Equal("サーバーメンテナンス中です。", PopupText(popup));
        Assert.True(IsOpen(popup));

        server.Reply("/user/serial/index", "{\"result\":1,\"message\":\"無効なシリアルコードです。\"}");
        Assert.Null(Post(post).Current as string);
        // A result other than 0 shows the server's own message.
        Assert.Equal("無効なシリアルコードです。", PopupText(popup));
    }

    [Fact]
    public void Result_600_shows_the_update_prompt()
    {
        Popups popup = RetryPopup();
        Postrequests post = Engine.Wire<Postrequests>();
        server.Reply("/user/serial/index", "{\"result\":600}");
        Assert.Null(Post(post).Current as string);

        Assert.Equal("アプリの更新があります。\nアプリをアップデートしてください。", PopupText(popup));
        // The update prompt hides return and Retry and shows Store.
        Assert.False(popup.transform.FindChild("Background/return").gameObject.activeSelf);
        Assert.False(popup.transform.FindChild("Background/Retry").gameObject.activeSelf);
        Assert.True(popup.transform.FindChild("Background/Store").gameObject.activeSelf);
        Assert.True(IsOpen(popup));
    }
}
