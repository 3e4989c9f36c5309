/*
 * Keeps three volume steps, BGM, SE and live BGM, each under its own PlayerPrefs key and shown as
 * text. Buttons call the change methods with +1 or -1. Each step is clamped to 0–20 and saved at
 * once. BGM and SE are also applied to audio sources as step / 20. The live BGM step is only
 * stored here.
 */
using UnityEngine;
using UnityEngine.UI;

// 効果音・BGM音量変更
public class Config_Sound_Change : MonoBehaviour
{
    int BGM; int SE; int LiveBGM;
    public Text BGM_text; public Text SE_text; public Text LiveBGM_text;
    AudioSource GameBGM;
    public AudioSource taiming;
    public AudioSource Button_Click_SE;
    // Start is called before the first frame update
    void Start()
    {
        PlayerPrefs.Save();
        SE = PlayerPrefs.GetInt("SE", 5);
        BGM = PlayerPrefs.GetInt("BGM", 5);
        // With no saved live BGM step it starts from the saved BGM step, so a player who set BGM
        // to 12 also sees 12 here.
        LiveBGM = PlayerPrefs.GetInt("LiveBGM", PlayerPrefs.GetInt("BGM", 5) );
        BGM_text.text = "" + BGM; SE_text.text = "" + SE; LiveBGM_text.text = "" + LiveBGM;
        try
        {
            // When no GameBGM object exists, Find gives null and GetComponent throws. The catch
            // leaves GameBGM null, which OnBGMChanged checks before using it.
            GameBGM = GameObject.Find("GameBGM").GetComponent<AudioSource>();
        }
        catch
        {

        }
    }

    public void OnBGMChanged(int value)
    {
        // At 20 a +1 is dropped, and at 0 a -1 is dropped; for example BGM 20 stays 20.
        if (BGM >= 20 && value == 1)
        {
            return;
        }
        if (BGM <= 0 && value == -1)
        {
            return;
        }
        else
        {
            BGM = BGM + value;
            BGM_text.text = "" + BGM;
            PlayerPrefs.SetInt("BGM", BGM);
                // Volume is step / 20, for example 5 gives 0.25; GameBGM is set only where the
                // scene has one.
                if (GameBGM != null)
                {
                    GameBGM.volume = (float)PlayerPrefs.GetInt("BGM", 5) / 20f;
                }
                taiming.volume = (float)PlayerPrefs.GetInt("BGM", 5) / 20f;
        }
    }
    public void OnSEChanged(int value)
    {
        if (SE >= 20 && value == 1)
        {
            return;
        }
        if (SE <= 0 && value == -1)
        {
            return;
        }
        else
        {
            SE = SE + value;
            SE_text.text = "" + SE;
            PlayerPrefs.SetInt("SE", SE);
            Button_Click_SE.volume = (float)PlayerPrefs.GetInt("SE", 5) / 20f;
        }
    }
    public void OnLiveBGMChanged(int value)
    {
        if (LiveBGM >= 20 && value == 1)
        {
            return;
        }
        if (LiveBGM <= 0 && value == -1)
        {
            return;
        }
        else
        {
            // Only the preference and the label change; no audio source here follows this step.
            LiveBGM = LiveBGM + value;
            LiveBGM_text.text = "" + LiveBGM;
            PlayerPrefs.SetInt("LiveBGM", LiveBGM);
        }
    }
}
