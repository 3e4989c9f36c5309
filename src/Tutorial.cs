using UnityEngine;

/// <summary>
/// Plays the tutorial movies downloaded at the title (BundleDownload) full screen.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public void movie_tutorial()
    {
        Handheld.PlayFullScreenMovie("file://" + Application.persistentDataPath + "/Tutorial.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }

    public void movie_tutorial_battle()
    {
        Handheld.PlayFullScreenMovie("file://" + Application.persistentDataPath + "/Tutorial_battle.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }
}
