/*
 * Drives the game's opening scenes from a console host. It registers the Title and Menu builders,
 * gives the splash two hidden frames and waits until Title is active, then follows the bundle
 * download by printing each new loading message. After Tap Start it either goes through the
 * new-account path (name entry, then starter choice) or reaches Menu directly, and it ends by
 * printing the user's data. BuildTitle links the download, title, starter panel and retry hub
 * objects so that each button click reaches its handler.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: plays the host's (Unity's) part for the first scenes: builds them, runs frames, prints what a player sees.
public static class Program
{
    public static void Main()
    {
        Engine.RegisterScene("Title", BuildTitle);
        Engine.RegisterScene("Menu", () => new GameObject("Menu"));
        Splash_Start splash = Engine.Wire<Splash_Start>("Splash");
        splash.Splash = new[] { Hidden("Splash_1"), Hidden("Splash_2") };
        Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 30);
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);

        BundleDownload download = Engine.Find<BundleDownload>();
        string shown = null;
        Engine.RunUntil(() =>
        {
            // A message is printed only when the text has changed and is not empty, with line
            // breaks replaced so each message stays on one console line.
            if (download.loadtext.text != shown && download.loadtext.text != "") Console.WriteLine(download.loadtext.text.Replace("\n", " "));
            shown = download.loadtext.text;
            // The wait ends once the download has shown the Tap Start button.
            return download.TapStart.activeSelf;
        }, 600);
        foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*.mp4"))
            Console.WriteLine("downloaded: " + Path.GetFileName(file));
        // If the button never appeared, nothing after the download can run, so Main stops here.
        if (!download.TapStart.activeSelf) { Console.WriteLine("stopped before Tap Start"); return; }

        Console.WriteLine("Tap Start");
        TitleController title = Engine.Find<TitleController>();
        // Invokes the button's listener directly, which BuildTitle wired to title.OnTapStart.
        download.TapStart.GetComponent<Button>().onClick.Invoke();
        // Tapping leads either to the name panel (new account) or straight to the Menu scene. Name
        // entry and the starter choice run only when RunUntil returns true and the name panel is
        // the one shown.
        if (Engine.RunUntil(() => title.NameView.activeSelf || InMenu(), 30) && title.NameView.activeSelf)
        {
            // The name is written into NameInput before the click that runs prePostChangeName.
            title.NameInput.text = "Host";
            Console.WriteLine("new account " + Engine.Asset<User_DATA>().user_id + ", name: " + title.NameInput.text);
            title.NameView.GetComponent<Button>().onClick.Invoke();
            Engine.RunUntil(() => title.SelectBrirolioView.activeSelf, 30);
            SelectBrirolio select = Engine.Find<SelectBrirolio>();
            Engine.Step();
            Console.WriteLine("starter: " + select.m_brirolio_name + " " + select.Brirolio_type.text);
            // BuildTitle wired this click to select.Submit.
            title.SelectBrirolioView.GetComponent<Button>().onClick.Invoke();
        }
        Engine.RunUntil(InMenu, 30);
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        User_DATA user = Engine.Asset<User_DATA>();
        if (InMenu()) Console.WriteLine("user: " + user.user_name + ", rank " + user.rank + ", stamina " + user.stamina + "/" + user.max_stamina);
    }

    static bool InMenu() { return SceneManager.GetActiveScene().name == "Menu"; }

    /// <summary>
    /// Returns an inactive object, so each splash frame starts hidden.
    /// </summary>
    public static GameObject Hidden(string name)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    // The Title scene: download, retry hub, title (Tap Start, name entry, starter panel).
    static void BuildTitle()
    {
        SelectPost hub = new GameObject("SelectPost").AddComponent<SelectPost>();
        BundleDownload download = Engine.Wire<BundleDownload>("BundleDownload");
        TitleController title = Engine.Wire<TitleController>("TitleController");
        // Title shares the download's Tap Start and loading objects: the download decides when Tap
        // Start appears, and the click goes to title.
        title.TapStart = download.TapStart;
        title.nowLoading = download.nowloading;
        // Starts hidden; Main waits for the download to activate it.
        download.TapStart.SetActive(false);
        download.TapStart.AddComponent<Button>().onClick.AddListener(title.OnTapStart);
        title.NameView.SetActive(false);
        title.NameView.AddComponent<Button>().onClick.AddListener(title.prePostChangeName);
        title.SelectBrirolioView.SetActive(false);

        SelectBrirolio select = Engine.Wire<SelectBrirolio>("SelectBrirolio");
        // Parenting the panel under the starter view means showing the view shows the panel, and a
        // click on the view submits the choice.
        select.transform.SetParent(title.SelectBrirolioView.transform, false);
        title.SelectBrirolioView.AddComponent<Button>().onClick.AddListener(select.Submit);
        // Private fields are filled by reflection. The four sprites stay null, and the four names
        // and flavors line up by index with the four OrgNode entries and the four pages set below.
        Set(select, "brirolio_sprite", new Sprite[4]);
        Set(select, "flavor_list", new[] { "A bright high voice.", "A warm middle voice.", "A deep low voice.", "A clear tenor." });
        Set(select, "name_list", new[] { "Doremi", "Fara", "Solla", "Tiddo" });
        Set(select, "m_nowloading", title.nowLoading);
        select.OrgNode = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            select.OrgNode[i] = new GameObject("OrgNode" + i);
            new GameObject("Avater").AddComponent<Image>().transform.SetParent(select.OrgNode[i].transform, false);
            new GameObject("frame").AddComponent<Image>().transform.SetParent(select.OrgNode[i].transform, false);
        }
        select._Brirolio_view_Mask.page_count = 4;
        hub._TitleController = title;
        hub._SelectBrirolio = select;
    }

    /// <summary>
    /// Sets a non-public instance field by name. If GetField finds no field of that name it returns
    /// null, and SetValue then throws.
    /// </summary>
    static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
    }
}
