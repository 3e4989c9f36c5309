/*
 * Loads the chart's audio and plays it. When the audio name is "test", the clip comes from
 * Resources at once. Otherwise audioLoad starts the asset-bundle load and polls each frame until
 * the clip is set, stores its length, and, outside Battle mode, calls _Music_progress.init.
 * PlayMusicFromStart sets GameOver two seconds after the clip's length.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public Game_Config _Config;
    public bool music_is_playing;
    public float music;

    public void PlayMusicFromStart()
    {
        music_is_playing = true;
        _Config._AudioSource.Play();
        // 曲終了次第演出を変更
        Observable.Timer(TimeSpan.FromSeconds(_Config._AudioSource.clip.length + 2))
            .Subscribe(_ => _Config._GameController.SetPhase("GameOver")).AddTo(this);
    }

    /// <summary>
    /// The BGM volume uses LiveBGM, falling back to BGM and then to 5; dividing by 20 gives 0.25 at
    /// the default.
    /// </summary>
    void Start()
    {
        // BGMの音量調整
        _Config._AudioSource.volume = (PlayerPrefs.GetInt("LiveBGM", PlayerPrefs.GetInt("BGM", 5)) / 20f);

        // Mapエディターから遷移したらTestを探し出して再生
        if (_Config._MUSIC_DATA.now_select_audio_name == "test")
        {
            _Config._AudioSource.clip = Resources.Load<AudioClip>("Sounds/" + _Config._MUSIC_DATA.now_select_audio_name);
            music = _Config._AudioSource.clip.length;
            return;
        }
        StartCoroutine(audioLoad());
    }

    private IEnumerator audioLoad()
    {
        AssetBundleCachingLoad.CallLoadAudioe(_Config._AudioSource, _Config._PATH_DATA.Sounds + _Config._MUSIC_DATA.now_select_audio_name, _Config._MUSIC_DATA.now_select_audio_name, 0, this);

        while (_Config._AudioSource.clip == null)
        {
            yield return null;
        }
        music = _Config._AudioSource.clip.length;

        if (_Config._MUSIC_DATA.now_selet_Mode != "Battle")
        {
            _Config._Music_progress.init();
        }
    }
}
