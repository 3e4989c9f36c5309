/*
 * Adjusts a note timing offset kept in PlayerPrefs under "timing", default 8, and shows it
 * relative to that default.
 */
using UnityEngine;
using UnityEngine.UI;

// タイミング変更
public class Config_change_speed : MonoBehaviour
{
    public Text Timing;
    int timing;
    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.Save();
        timing = PlayerPrefs.GetInt("timing", 8);
        // The stored 8 displays as 0, and the clamps at 28 and -12 display as 20 and -20.
        Timing.text = "" + (timing - 8);
    }
    public void OnTimingChanged(int value)
    {
        if (timing >= 28 && value == 1)
        {
            return;
        }
        if (timing <= -12 && value == -1)
        {
            return;
        }
        else
        {
            timing = timing + value;
            Timing.text = "" + (timing - 8);
            PlayerPrefs.SetInt("timing", timing);
        }
    }
}
