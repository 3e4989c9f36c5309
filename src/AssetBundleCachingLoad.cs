/*
 * Keeps every opened bundle in a static map by URL and downloads any one URL at most once at a
 * time, running the work as coroutines on the caller's MonoBehaviour. CallLoadSprite and
 * CallLoadAudioe both go through LoadBundle and differ only in the asset type they load and the
 * component they set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads sprites and sounds from asset bundles that are cached by URL and version.
/// A bundle stays loaded once opened, so the same bundle may be asked for several times at once.
/// </summary>
public static class AssetBundleCachingLoad
{
    /// <summary>
    /// Maps each URL to its opened bundle. Nothing here unloads them, and an entry whose bundle has
    /// been destroyed compares equal to null, so it is loaded again.
    /// </summary>
    private static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Holds the URLs whose download is in progress; other requests for the same URL wait on this
    /// set.
    /// </summary>
    private static HashSet<string> loading = new HashSet<string>();

    //キャッシュにだけ落としておく
    public static IEnumerator flie_downloader(string url, string name, int version)
    {
        // Only fills the cache: the bundle is never opened, and an error is just logged.
        if (Caching.IsVersionCached(url, version))
        {
            yield break;
        }
        WWW www = WWW.LoadFromCacheOrDownload(url, version);
        while (!www.isDone)
        {
            yield return 0;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(name + " : " + www.error);
        }
        www.Dispose();
    }

    public static void CallLoadSprite(Image image, string url, string name, int version, MonoBehaviour runner)
    {
        runner.StartCoroutine(LoadBundle(url, version, bundle =>
        {
            Sprite sprite = bundle.LoadAsset<Sprite>(name);
            // The image is left as it is if it was destroyed meanwhile or if the bundle has no
            // sprite of that name.
            if (image != null && sprite != null) image.sprite = sprite;
        }));
    }

    public static void CallLoadAudioe(AudioSource audio, string url, string name, int version, MonoBehaviour runner)
    {
        runner.StartCoroutine(LoadBundle(url, version, bundle =>
        {
            AudioClip clip = bundle.LoadAsset<AudioClip>(name);
            if (audio != null && clip != null) audio.clip = clip;
        }));
    }

    private static IEnumerator LoadBundle(string url, int version, System.Action<AssetBundle> onLoad)
    {
        //同じバンドルを読み込み中なら終わるまで待つ
        while (loading.Contains(url))
        {
            yield return 0;
        }
        AssetBundle bundle;
        if (!bundles.TryGetValue(url, out bundle) || bundle == null)
        {
            // The URL is marked before the first yield, so a request started in the same frame
            // already sees it and waits.
            loading.Add(url);
            WWW www = WWW.LoadFromCacheOrDownload(url, version);
            while (!www.isDone)
            {
                yield return 0;
            }
            // The mark is cleared before the error check, so waiting requests resume even after a
            // failure. They then find no bundle and start the download themselves.
            loading.Remove(url);
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(url + " : " + www.error);
                www.Dispose();
                yield break;
            }
            bundle = www.assetBundle;
            www.Dispose();
            if (bundle == null)
            {
                yield break;
            }
            bundles[url] = bundle;
        }
        // An exception thrown by the callback is only logged.
        try
        {
            onLoad(bundle);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
