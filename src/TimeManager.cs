using UnityEngine;

/// <summary>
/// Song clock in seconds. It starts when MusicManager starts the song and advances by the fixed
/// step, the same step the notes move by.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public MusicManager _MusicManager;
    public float Music_Time;

    void FixedUpdate()
    {
        if (_MusicManager.music_is_playing)
        {
            Music_Time += Time.fixedDeltaTime;
        }
    }
}
