/*
 * Fills a title panel and plays its animation before a scene change. Slot 0 takes the chosen song
 * and later slots take other titles. Play_animation draws those titles from the four IDs below the
 * selected song, and Play_survivalAnimation from a range set by the survival round. animation then
 * plays "Boss_select" and a sound, and about 4.5 seconds in loads Battle or Main.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class Music_role_select_anime : MonoBehaviour
{
    public MUSIC_DATA _MUSIC_DATA;
    public ChangeScenes _ChangeScenes;
    public Animator Music_role_panel;
    public Text[] Music_title;
    public AudioSource _AudioSource;
    // Start is called before the first frame update
    void Start()
    {
        _AudioSource = GetComponent<AudioSource>();
        // The SE setting defaults to 5, giving volume 0.25; a setting of 20 gives full volume.
        _AudioSource.volume = PlayerPrefs.GetInt("SE", 5) / 20f;
    }
    public void Play_animation()
    {
        // Slot 0 is kept for the chosen song, and each other title takes the next slot. With four
        // differing IDs, index reaches 5, so Music_title needs five entries. Example: selected
        // song "10" checks IDs 9, 8, 7 and 6.
        int index = 1;
        //Music_Titleを参照して１次元目の配列に格納
        //ラストをIDX - 1にする
        for (int i = int.Parse(_MUSIC_DATA.now_select_Music) - 1; i > int.Parse(_MUSIC_DATA.now_select_Music) - 5; i--)
        {
            //同じオーディオをピックアップしないように
            if (_MUSIC_DATA.Music_Audio_name[_MUSIC_DATA.now_select_Music] != _MUSIC_DATA.Music_Audio_name[(string.Empty + i)])
            {
                try
                {
                    Music_title[index].text = _MUSIC_DATA.Music_Title[string.Empty + i];
                    index++;
                }
                catch
                {
                    // A missing title is replaced by a random one from IDs 1 to 4, since integer
                    // Random.Range excludes its upper bound.
                    Music_title[index].text = _MUSIC_DATA.Music_Title[string.Empty + UnityEngine.Random.Range(1, 5)];
                    index++;
                }

            }
            //同じオーディオだったら　選んだ楽曲のタイトルを例外的に所得
            else
            {
                Music_title[0].text = _MUSIC_DATA.Music_Title[(string.Empty + i)];
                _MUSIC_DATA._Music_Title = _MUSIC_DATA.Music_Title[(string.Empty + i)];
            }

        }

        StartCoroutine(animation());
    }
    public void Play_survivalAnimation()
    {
        int index = 1;
        // Round "1" scans IDs 9 down to 6 and round "2" IDs 4 down to 1; a round other than "1" to
        // "3" keeps start 0 and scans 0 down to -3.
        int start = 0;
        switch (_MUSIC_DATA.round)
        {
            case "1":
                start = 9;
                break;
            case "2":
                start = 4;
                break;
            case "3":
                // The final round skips the animation and loads Main at once.
                _ChangeScenes.ChangeScene("Main");
                return;
        }
        Music_title[0].text = _MUSIC_DATA.Music_Title[_MUSIC_DATA.eventMusicID];
        //Music_Titleを参照して１次元目の配列に格納
        //ラストをIDX - 1にする
        for (int i = start; i > start - 4; i--)
        {
            //同じオーディオをピックアップしないように
            if(_MUSIC_DATA.Music_Audio_name[_MUSIC_DATA.eventMusicID] != _MUSIC_DATA.Music_Audio_name[(string.Empty+i)])
            {
                // Missing titles are skipped, so fewer slots may be filled and the rest keep their
                // earlier text.
                try
                {
                    Music_title[index].text = _MUSIC_DATA.Music_Title[string.Empty + i];
                    index++;
                }
                catch
                {
                    
                }
                
            }            
        }
        StartCoroutine(animation());
    }
    IEnumerator animation()
   {
        Music_role_panel.gameObject.SetActive(true);
        Music_role_panel.Play("Boss_select");
        // The sound starts half a second into the animation and the scene changes four seconds
        // after that.
        yield return new WaitForSeconds(0.5f);
        _AudioSource.Play();
        yield return new WaitForSeconds(4f);
        if(_MUSIC_DATA.now_selet_Mode == "Battle")
            _ChangeScenes.ChangeScene("Battle");
        else
            _ChangeScenes.ChangeScene("Main");
    }
}
