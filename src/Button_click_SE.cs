/*
 * Plays one of four UI sound clips through the AudioSource on the same object, with the volume set
 * once in Start from a saved setting. Each public method is a button hook that skips its clip
 * while the source reports it is playing.
 */
using UnityEngine;

public class Button_click_SE : MonoBehaviour
{

    AudioSource _AudioSource;
    public AudioClip _apply_se;
    public AudioClip _cancel_se;
    public AudioClip _slide_se;
    public AudioClip _page_cual_se;
    // Start is called before the first frame update
    void Start()
    {
        _AudioSource = GetComponent<AudioSource>();
        // The saved level is divided by 20: the default 5 gives 0.25, and a level of 20 gives full
        // volume.
        _AudioSource.volume = PlayerPrefs.GetInt("SE", 5)/20f;
    }

    public void apply(){
        if(!_AudioSource.isPlaying){
          _AudioSource.PlayOneShot(_apply_se);
        }
    }

    public void cancel(){
        if(!_AudioSource.isPlaying){
            _AudioSource.PlayOneShot(_cancel_se);
        }
    }

    public void slide(){
        if(!_AudioSource.isPlaying){
            _AudioSource.PlayOneShot(_slide_se);
        }
    }

    public void page_cual(){
        if(!_AudioSource.isPlaying){
            _AudioSource.PlayOneShot(_page_cual_se);
        }
    }
}
