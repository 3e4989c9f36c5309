using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress bar of the song: after init it follows the song clock up to the song's length.
/// </summary>
public class Music_progress : MonoBehaviour
{
    public Game_Config _Config;
    public Slider progress;

    public void init()
    {
        progress.value = 0;
        this.UpdateAsObservable()
            .Subscribe(_ => progress.value = _Config._TimeManager.Music_Time / _Config._GameController.music_length);
    }
}
