using System;
using System.IO;
using System.Reflection;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh engine, a fresh server stand-in and an empty save folder.
public abstract class GameTest : IDisposable
{
    protected readonly Server server = Server.Start();
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
        Environment.SetEnvironmentVariable("GAME_DATA", data);
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
        server.Dispose();
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    // The scene's retry hub, added bare (as a scene holds only its own requests): wire its fields where a test retries.
    protected static SelectPost Hub()
    {
        RetryPopup();
        SelectPost hub = new GameObject("SelectPost").AddComponent<SelectPost>();
        Engine.Wire<Postrequests>();
        return hub;
    }

    // Logs the seeded user "1" in through the title's own login, then leaves the title for an empty scene.
    protected User_DATA SignIn()
    {
        Save_Json.FileWrite("savedata", "{\"type\":\"0\",\"user_id\":\"1\",\"common_key\":\"key1\"}");
        Hub();
        Engine.Wire<TitleController>().prePostLogin();
        User_DATA user = Engine.Asset<User_DATA>();
        Assert.True(Engine.RunUntil(() => user.user_id == "1", 5));
        Engine.LoadScene("");
        return user;
    }

    // A reply to path that is not JSON (an error page): the request must not leave its loading overlay up.
    protected void Unreadable(string path, Action send, GameObject overlay)
    {
        server.Reply(path, "<html>");
        send();
        Engine.Run(0.5f);
        Assert.False(overlay.activeSelf);
    }

    protected int Requests(string path)
    {
        return server.Requests.FindAll(r => r.Path == path).Count;
    }

    // A popup as the scenes hold it: closed (scale zero) until its open tween runs.
    protected static Popups Popup(string name)
    {
        Popups popup = Engine.Wire<Popups>(name);
        popup.close.from = Vector3.one;
        popup.close.to = Vector3.zero;
        popup.transform.localScale = Vector3.zero;
        return popup;
    }

    // The Retry popup as the scenes hold it: Background with message, return, Retry and Store.
    protected static Popups RetryPopup()
    {
        Popups popup = Engine.Find<Popups>() ?? Engine.Wire<Popups>("Retry");
        popup.close.from = Vector3.one;
        popup.close.to = Vector3.zero;
        popup.transform.localScale = Vector3.zero;
        GameObject background = Child(popup.gameObject, "Background");
        Child(background, "message").AddComponent<Text>();
        Child(background, "return");
        Child(background, "Retry");
        Child(background, "Store").SetActive(false);
        return popup;
    }

    // A private inspector field, set or read as the scene would have it.
    protected static FieldInfo Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    protected static void Set(object o, string name, object value) { Field(o, name).SetValue(o, value); }

    protected static T Get<T>(object o, string name) { return (T)Field(o, name).GetValue(o); }

    protected static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // Open once its open tween has scaled it to one (its state reads Open before any tween has run).
    protected static bool IsOpen(Popups popup) { return popup.transform.localScale.Equals(Vector3.one); }

    protected static string PopupText(Popups popup)
    {
        return popup.transform.FindChild("Background/message").GetComponent<Text>().text;
    }
}
