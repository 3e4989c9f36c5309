/*
 * Runs the startup download sequence as one coroutine. It clears the asset cache when the saved
 * version record is missing or differs, then downloads per-index image bundles, then the music
 * bundles listed in a bundled JSON, then two tutorial movies if they are not already on disk.
 * Progress goes to loadtext and _Slider, and when every step is done the loading view hides and
 * TapStart appears. Each download is awaited before the next begins, so the steps run strictly in
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class BundleDownload : MonoBehaviour
{
    public PATH_DATA _PATH_DATA;
    public GameObject nowloading;
    public Text loadtext;
    public GameObject TapStart;
    public Slider _Slider;


    private AssetBundle bundle;

    /// <summary>
    /// Count of indices fetched in the image loop; each index triggers three downloads, so 42 means
    /// 126 requests.
    /// </summary>
    private int BrirolioNum = 42;//ダウンロードするオトガミの枚数


    private void Start()
    {
        loadtext.text = string.Empty;
        StartCoroutine(_Start());
    }

    public IEnumerator _Start()
    {
        nowloading.SetActive(true);

        //バージョンチェック
        string version = Save_Json.FileLoad("version");
        // A missing record and a record holding another version both clear the cache and write the
        // current version, so a first launch always starts from an empty cache.
        if (version != string.Empty)
        {
            JsonData version_json = JsonMapper.ToObject(version);
            if ((string)version_json["version"] != "1.2.1")
            {
                //キャッシュリセット
                yield return Caching.CleanCache();

                Dictionary<string, string> json = new Dictionary<string, string>
                {
                    { "version", "1.2.1" }
                };

                Save_Json.FileWrite("version", JsonMapper.ToJson(json));
                Debug.Log(JsonMapper.ToJson(json));
            }

        }
        else
        {
            //キャッシュリセット
            yield return Caching.CleanCache();

            Dictionary<string, string> json = new Dictionary<string, string>
            {
                { "version", "1.2.1" }
            };

            Save_Json.FileWrite("version", JsonMapper.ToJson(json));
        }

        //オトガミダウンロード
        for (int i = 1; i <= BrirolioNum; i++)
        {
            // Indices run from 1 to BrirolioNum inclusive, and the label and slider are set before
            // the downloads: i=21 shows 21/42 and a slider value of 0.5.
            loadtext.text = "データダウンロード中...\n" + i + "/" + BrirolioNum;
            _Slider.value = (float)i / BrirolioNum;
            // The three bundles for an index share the name i and differ only in their path
            // prefix.
            yield return StartCoroutine(AssetBundleCachingLoad.flie_downloader(_PATH_DATA.Tex_Brirolio_Icon + i, string.Empty + i, 0));
            yield return StartCoroutine(AssetBundleCachingLoad.flie_downloader(_PATH_DATA.Tex_Brirolio_Thum + i, string.Empty + i, 0));
            yield return StartCoroutine(AssetBundleCachingLoad.flie_downloader(_PATH_DATA.Tex_Brirolio_recipe + i, string.Empty + i, 0));
        }

        //音楽ファイルダウンロード       
        TextAsset file = Resources.Load("Database/music_data") as TextAsset;
        // music_data is read as a JSON array whose entries are appended to the Sounds path and
        // also used as bundle names.
        JsonData music_data = JsonMapper.ToObject(file.text);
        // The loop starts from entry 1, so with 10 entries the label runs from 1/10 to 9/10 and
        // the slider stops at 0.9 here.
        for (int i = 1; i < music_data.Count; i++)
        {
            loadtext.text = "データダウンロード中...\n" + i + " / " + music_data.Count;
            _Slider.value = (float)i / music_data.Count;
            yield return StartCoroutine(AssetBundleCachingLoad.flie_downloader(_PATH_DATA.Sounds + music_data[i], string.Empty + music_data[i], 0));
        }

        //exampleファイルダウンロード
        //フォルダ：tutorial
        //ファイル：Tutorial.mp4
        string path = Application.persistentDataPath + "/Tutorial.mp4";
        // The existence check makes each movie a one-time download; a failed download writes
        // nothing, so it is tried again on the next launch.
        if (!System.IO.File.Exists(path))
        {//ファイルがなければダウンロード
            loadtext.text = "データダウンロード中...\n(0/2)";
            yield return StartCoroutine(movie_Download("https://game-api.example/resource/tutorial/Tutorial.mp4", "Tutorial.mp4"));
        }

        path = Application.persistentDataPath + "/Tutorial_battle.mp4";
        if (!System.IO.File.Exists(path))
        {//ファイルがなければダウンロード
            loadtext.text = "データダウンロード中...\n(1/2)";
            yield return StartCoroutine(movie_Download("https://game-api.example/resource/tutorial/battle.mp4", "Tutorial_battle.mp4"));
        }

        nowloading.SetActive(false);
        loadtext.text = string.Empty;
        TapStart.SetActive(true);
        _Slider.gameObject.SetActive(false);
    }

    /// <summary>
    /// Polls the request once per frame so the slider follows its progress. The bytes are written
    /// under persistentDataPath with the given name only when error is empty, and errors are only
    /// printed. Dispose runs in both cases.
    /// </summary>
    IEnumerator movie_Download(string URL, string name)
    {
        WWW www = new WWW(URL);

        while (!www.isDone)
        {
            _Slider.value = www.progress;
            yield return 0;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            print(www.error);
        }
        else
        {
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + name, www.bytes);
        }
        www.Dispose();
    }
}
