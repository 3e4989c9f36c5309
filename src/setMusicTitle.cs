/*
 * Shows one music entry's title, lock state and encounter thumbnail, all keyed by music_id
 * converted to a string. Start polls each frame until Music_Title holds that key, then calls
 * set_MusinTitle once and ValueChanged once. ValueChanged watches the monster number for this id
 * and reloads the thumbnail whenever it changes. For the first entry of each group of five, it
 * also waits once for that group's purchase flag to become 1 and then refreshes the lock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class setMusicTitle : MonoBehaviour {
   
    public World_Config _Config;

    public Text this_title;

    public Image lock_icon;

    public int music_id;

    public Image encount_brirolio;

    private bool flag;

    /// <summary>
    /// Monster numbers in this list are skipped by set_brirolio, so no thumbnail is loaded for
    /// them.
    /// </summary>
    List<int> rare_brirolios = new List<int>();

    public setMusicTitle () {
        rare_brirolios.Add(2);
        rare_brirolios.Add(3);
        rare_brirolios.Add(4);
        rare_brirolios.Add(10);
        rare_brirolios.Add(28);
        rare_brirolios.Add(29);
        rare_brirolios.Add(30);
        rare_brirolios.Add(35);
        rare_brirolios.Add(40);
    }

	// Use this for initialization
	void Start () {

		this.UpdateAsObservable().Where(x => _Config._MUSIC_DATA.Music_Title.ContainsKey(""+music_id)).Take(1).Subscribe(_ => {
            set_MusinTitle();
        });

		this.UpdateAsObservable().Where(x => _Config._MUSIC_DATA.Music_Title.ContainsKey("" + music_id)).Take(1).Subscribe(_ => {
            ValueChanged();
        });
	}

    private void ValueChanged() {
        // ObserveEveryValueChanged emits the current value at once and then on each change, so the
        // thumbnail loads right away and reloads when the number changes.
        this.ObserveEveryValueChanged(_ => _Config._Brirolio_DATA.monster_number["" + music_id]).Subscribe(_ => {
            set_brirolio();
        });

        // The group number uses integer division: music_id 6 gives 6 / 5 + 1 = 2, and music_id 1
        // gives group 1.
        if(music_id % 5 == 1) {
            this.ObserveEveryValueChanged(x => _Config._MUSIC_DATA.Stage_purchase[""+ (music_id/5 + 1)]).Where(x => _Config._MUSIC_DATA.Stage_purchase["" + (music_id / 5 + 1)] == 1).Take(1).Subscribe(_ => {
                set_MusinTitle();
            });
        }
    }

    private void set_brirolio() {
        try {
            // A missing key or a failed load is swallowed by the catch, and the image keeps its
            // current sprite.
            if (rare_brirolios.Contains(_Config._Brirolio_DATA.monster_number["" + music_id])) {
                return;
            }
            AssetBundleCachingLoad.CallLoadSprite(encount_brirolio, _Config._PATH_DATA.Tex_Brirolio_Thum + _Config._Brirolio_DATA.monster_number["" + music_id], ""+_Config._Brirolio_DATA.monster_number[""+music_id],0,this);
        }
        catch (System.Exception) {

        }
    }

    public void set_MusinTitle() {
        try {
            this_title.text = _Config._MUSIC_DATA.Music_Title[""+music_id];
            // An entry that does not start a group unlocks once the previous id has any nonzero
            // clear flag; for example, music_id 3 checks key "2".
            if(music_id % 5 != 1) {
                if (_Config._MUSIC_DATA.standard_normal_clear_flag["" + (music_id - 1)] == 0 &&
                _Config._MUSIC_DATA.standard_hard_clear_flag["" + (music_id - 1)] == 0 &&
                _Config._MUSIC_DATA.standard_expert_clear_flag["" + (music_id - 1)] == 0 &&
                _Config._MUSIC_DATA.normal_clear_flag["" + (music_id - 1)] == 0 &&
                _Config._MUSIC_DATA.hard_clear_flag["" + (music_id - 1)] == 0 &&
                _Config._MUSIC_DATA.expert_clear_flag["" + (music_id - 1)] == 0) {
                    lock_icon.enabled = true;
                }
                else {
                    lock_icon.enabled = false;
                }
            }
            else {
                // An entry that starts a group unlocks only when its group's purchase flag equals
                // exactly 1.
                if(_Config._MUSIC_DATA.Stage_purchase[""+(music_id/5 + 1)] == 1) {
                    lock_icon.enabled = false;
                }
                else {
                    lock_icon.enabled = true;
                }

            }
        }
        catch (System.Exception) {

        }
    }
}
