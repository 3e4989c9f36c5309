/*
 * Plays a results screen as a chain of timed steps. Start fills the labels with the difficulty,
 * the title, and the user and Brirolio values held before this result, and works out a rank from
 * the judgement counts and score. Result_Events.NextPhase then calls one public method per phase.
 * Most of these methods animate their part and then call NextPhase again, through a coroutine
 * ending or dilay, so the phases run in sequence; return_button_On is the last step and ends the
 * chain. Fields such as Rank, Note_Num, level and the responce_ values carry data between phases,
 * and the counters and sliders share two audio sources.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;


public class ResultController : MonoBehaviour
{
    public Score_DATA _Score_DATA;
    public MUSIC_DATA _MUSIC_DATA;
    public User_DATA _User_DATA;
    public Brirolio_DATA _Brirolio_DATA;
    public PATH_DATA _PATH_DATA;
    public Result_Events _Result_Events;
    public Popups Get_Item_Menu;

    public Text Difficult;
    public Text Title;
    public Text Score;
    public Text HIScore;
    public Text[] Disition;
    public NumSprite MaxCombo;

    public GameObject[] Review;
    public GameObject FULL_combo;
    public GameObject PERF_FULL_combo;
    public GameObject New_Best;
    public GameObject NextPhaseButton;
    public Slider User_EXP_Slider;
    public Text User_Rank;
    public Text Next_Rankup_EXP;
    public Text Get_User_EXP;
    public Text money;
    public Text get_money;
    public Text fragment;
    public Text get_fragment;
    public GameObject Brirolio_Score;
    public GameObject Event_Item;
    public GameObject[] Brirolio_Score_parent;
    public Text Brirolio_name;
    public Text Brirolio_Level;
    public Slider Brirolio_EXP_Slider;
    public Text Brirolio_EXP;
    public Text Get_Brirolio_EXP;
    public GameObject MAP_Button;
    public GameObject Return_Button;

    /// <summary>
    /// Index into Review, set in Start: 0 when judgement counts 1 to 4 are all zero, 1 for a full
    /// combo, 2 for 900000 or more, 3 for 800000 or more, otherwise 4.
    /// </summary>
    private int Rank;
    /// <summary>
    /// Sum of the judgement counts, compared with Max_Combo to detect a full combo.
    /// </summary>
    private int Note_Num;
    /// <summary>
    /// Holds the coroutine most recently started by a count-up step; stop_coroutine stops all
    /// coroutines rather than this one.
    /// </summary>
    public IEnumerator now_coroutine;

    /// <summary>
    /// Index 0 plays the count tick soundeffects[0] and the level-up sound soundeffects[1]; index 1
    /// plays the slider fill sound soundeffects[2].
    /// </summary>
    public AudioSource[] _AudioSource;
    public AudioClip[] soundeffects;

    //結果シーンレスポンス関連-----------
    public int responce_money;
    /// <summary>
    /// These response values are read from phase 5 onward by the user EXP slider, the money and
    /// fragment counters, the Brirolio EXP slider and the final labels.
    /// </summary>
    public int responce_get_experinece;
    public int responce_experinece;
    public int responce_experinece_next;
    /// <summary>
    /// Passed to CountSlider as the number of times the user EXP bar fills, with the shown rank
    /// going up by one each time.
    /// </summary>
    public int responce_life;
    public int responce_rank;
    public int responce_fragment;
    public int responce_Brirolio_get_experinece;
    public int responce_Brirolio_experinece;
    public int responce_Brirolio_experinece_next;
    public int responce_Brirolio_level;
    /// <summary>
    /// Number of level-ups the Brirolio EXP slider animates; responce_Brirolio_level itself is only
    /// checked against zero in return_button_On.
    /// </summary>
    public int responce_Brirolio_level_delta;
    /// <summary>
    /// Compared with string.Empty to decide whether instantiate_recipe puts a recipe icon in the
    /// first slot.
    /// </summary>
    public string recipe_number;
    /// <summary>
    /// When true, return_button_On leaves Return_Button hidden.
    /// </summary>
    public bool brirolio_get;
    public GameObject Brirolio_Bounus_balloon;
    public NumSprite Brirolio_Bounus_text;
    public GameObject Score_Panel;
    public GameObject Combo_Panel;
    public GameObject Event_Panel;
    public Text Event_Score;
    public Text TOScore;
    public Popups _Store;
    public GameObject reward_parent;
    /// <summary>
    /// When true, return_button_On opens the _Store popup.
    /// </summary>
    public bool reward_get;
    public Sprite[] item_sprites;
    /// <summary>
    /// Reward codes for a score_match event: each entry other than "4" is parsed as an index into
    /// item_sprites, and "4" expands into one icon per entry in recipes.
    /// </summary>
    public List<string> items= new List<string>();
    public List<string> recipes = new List<string>();
    [SerializeField]
    Sprite EventRewardSprite;
    //---------------------------
    int level;

    /// <summary>
    /// Runs before any phase and shows the values from before this result, so later phases can
    /// animate from them to the response values.
    /// </summary>
    void Start()
    {
        // Only NORMAL, HARD and EXPERT get a label and colour; any other value leaves Difficult
        // unchanged and logs a message.
        switch (_MUSIC_DATA.now_select_difficult)
        {
            case "NORMAL":
                Difficult.text = _MUSIC_DATA.now_select_difficult;
                Difficult.color = new Color(0 / 255f, 200f / 255f, 83 / 255f);
                break;
            case "HARD":
                Difficult.text = _MUSIC_DATA.now_select_difficult;
                Difficult.color = new Color(242 / 255f, 147f / 255f, 18 / 255f);
                break;
            case "EXPERT":
                Difficult.text = _MUSIC_DATA.now_select_difficult;
                Difficult.color = new Color(255 / 255f, 64 / 255f, 129 / 255f);
                break;
            default:
                Debug.Log("missあるで");
                break;
        }
        Title.text = _MUSIC_DATA._Music_Title;
        // Sums one count per Disition label, so My_Decision_Count needs at least Disition.Length
        // entries, and at least five for the rank checks below.
        for (int i = 0; i < Disition.Length; i++)
        {
            Note_Num += _Score_DATA.My_Decision_Count[i];
        }
        // Later checks override earlier ones, so the best match wins: 950000 without a full combo
        // passes both score checks and ends on 2, and a full combo gives 1 whatever the score.
        Rank = 4;
        if (_Score_DATA.My_Score >= 800000)
        {
            Rank = 3;
        }
        if (_Score_DATA.My_Score >= 900000)
        {
            Rank = 2;
        }
        if (_Score_DATA.Max_Combo == Note_Num)
        {
            Rank = 1;
        }
        // Only count 0 may be non-zero for rank 0, and this check overrides even the full-combo
        // one.
        if (_Score_DATA.My_Decision_Count[2] == 0 && _Score_DATA.My_Decision_Count[3] == 0 && _Score_DATA.My_Decision_Count[4] == 0 && _Score_DATA.My_Decision_Count[1] == 0)
        {
            Rank = 0;
        }

        MaxCombo.init(0);

        Brirolio_Bounus_text.init(0);

        User_Rank.text = string.Empty + _User_DATA.rank;
        // Ratio of current to maximum experience; CountSlider later adds to this starting fill.
        User_EXP_Slider.value = (float)_User_DATA.experience / (float)_User_DATA.max_experience;
        Next_Rankup_EXP.text = string.Empty;
        Get_User_EXP.text = string.Empty;
        money.text = string.Empty + _User_DATA.money;
        get_money.text = string.Empty;
        fragment.text = string.Empty + _User_DATA.piece;
        get_fragment.text = string.Empty;
        Brirolio_name.text =string.Empty+_Brirolio_DATA.My_Brirolio_Name;
        Brirolio_Level.text =string.Empty+_Brirolio_DATA.Brirolio_Level;
        level = _Brirolio_DATA.Brirolio_Level;
        Brirolio_EXP_Slider.value = (float)_Brirolio_DATA.experience / (float)_Brirolio_DATA.max_experience;
        Brirolio_EXP.text = _Brirolio_DATA.experience + "/" + _Brirolio_DATA.max_experience;
        Get_Brirolio_EXP.text = string.Empty;
        // In a score_match event the score and combo panels are swapped for the event panel that
        // Score_countUP fills.
        if (_MUSIC_DATA.now_selet_Mode == "Event")
        {
            if (_MUSIC_DATA.event_type == "score_match")
            {
                Score_Panel.SetActive(false);
                Combo_Panel.SetActive(false);
                Event_Panel.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Phase 0: clears every judgement label to 0, then CountUPDisition animates them in turn and
    /// calls NextPhase once all are done.
    /// </summary>
    public void Disition_countUP()
    {
        for (int i = 0; i < Disition.Length; i++)
        {
            Disition[i].text = string.Empty + 0;
        }
        now_coroutine = CountUPDisition(_Score_DATA.My_Decision_Count, Disition);
        StartCoroutine(now_coroutine);
    }
    /// <summary>
    /// Phase 1: sets the max-combo number and moves on after half a second.
    /// </summary>
    public void Combo_countUP()
    {
        MaxCombo.setnumber(_Score_DATA.Max_Combo);
        dilay(0.5F);
    }

    /// <summary>
    /// Phase 2: outside events, and in survival events, counts the score up and shows the high
    /// score, marking a new best when the score equals or beats it.
    /// </summary>
    public void Score_countUP()
    {
        if (_MUSIC_DATA.now_selet_Mode != "Event")
        {
            Score.text = string.Empty + 0;
            now_coroutine = CountUP(_Score_DATA.My_Score, Score);
            StartCoroutine(now_coroutine);
            HIScore.text = string.Empty + _MUSIC_DATA.Hight_score;
            if (_MUSIC_DATA.Hight_score <= _Score_DATA.My_Score)
            {
                New_Best.SetActive(true);
            }
        }
        else
        {
            // score_match counts into Event_Score instead, shows the Brirolio bonus and sets
            // TOScore at once to score plus bonus, so 700000 and 50000 give 750000.
            switch (_MUSIC_DATA.event_type)
            {
                case "score_match":
                    Event_Score.text = "0";
                    now_coroutine = CountUP(_Score_DATA.My_Score, Event_Score);
                    StartCoroutine(now_coroutine);
                    Brirolio_Bounus_balloon.SetActive(true);
                    Brirolio_Bounus_text.setnumber(_Score_DATA.My_Brirolio_Bounus);
                    TOScore.text = string.Empty+(_Score_DATA.My_Score+_Score_DATA.My_Brirolio_Bounus);
                    break;
                case "survival":
                    Score.text = string.Empty + 0;
                    now_coroutine = CountUP(_Score_DATA.My_Score, Score);
                    StartCoroutine(now_coroutine);
                    HIScore.text = string.Empty + _MUSIC_DATA.Hight_score;
                    if (_MUSIC_DATA.Hight_score <= _Score_DATA.My_Score)
                    {
                        New_Best.SetActive(true);
                    }
                    break;
            }
                }
    }

    /// <summary>
    /// Phase 3: shows the Review object for Rank, then the perfect badge for exactly 1000000 or
    /// else the full-combo badge, and waits two seconds.
    /// </summary>
    public void set_rank()
    {
        Review[Rank].SetActive(true);
        if (_Score_DATA.My_Score == 1000000)
        {
            PERF_FULL_combo.SetActive(true);
        }
        else if (Note_Num == _Score_DATA.Max_Combo)
        {
            FULL_combo.SetActive(true);
        }
        dilay(2);

    }

    /// <summary>
    /// Phase 4: opens the item popup and moves on after half a second.
    /// </summary>
    public void popUp_getitem()
    {
        Get_Item_Menu.OtherOpen();
        dilay(0.5F);
    }

    /// <summary>
    /// Phase 5: animates the user EXP bar from its Start fill, raising the shown rank from
    /// _User_DATA.rank; this has to run before User_coin_countUP overwrites that rank.
    /// </summary>
    public void User_EXP_countUP()
    {
        now_coroutine = CountSlider(responce_life, User_EXP_Slider, responce_experinece,responce_experinece_next, User_Rank, _User_DATA.rank);
        StartCoroutine(now_coroutine);
    }

    /// <summary>
    /// Phase 6: writes the new rank and experience into _User_DATA, then counts money up. The
    /// target is computed before money is increased, so 1200 plus 300 ends the counter on 1500.
    /// </summary>
    public void User_coin_countUP()
    {
        Next_Rankup_EXP.text = responce_experinece + "/" + responce_experinece_next;
        Get_User_EXP.text = "+"+ responce_get_experinece;
        _User_DATA.rank = responce_rank;
        _User_DATA.experience = responce_experinece;
        _User_DATA.max_experience = responce_experinece_next;
        now_coroutine = CountUP(_User_DATA.money + responce_money, money);
        StartCoroutine(now_coroutine);
        _User_DATA.money += responce_money;
        get_money.text = "+ "+responce_money;
    }

    /// <summary>
    /// Phase 7: counts the fragment total up the same way and adds responce_fragment to
    /// _User_DATA.piece.
    /// </summary>
    public void User_fragment_countUP()
    {
        now_coroutine = CountUP(_User_DATA.piece + responce_fragment, fragment);
        StartCoroutine(now_coroutine);
        _User_DATA.piece += responce_fragment;
        get_fragment.text ="+ "+ responce_fragment;
    }

    /// <summary>
    /// Phase 8: places the reward icons, then calls NextPhase directly, so phase 9 starts within
    /// this call with no delay.
    /// </summary>
    public void instantiate_recipe()
    {
        if (recipe_number != string.Empty)
        {
            GameObject buff;
            buff = Instantiate(Brirolio_Score, this.transform.position, Quaternion.identity);
            Image drop_image = buff.GetComponent<Image>();
            // Passing false keeps the prefab's local layout under the slot instead of its world
            // position.
            buff.transform.SetParent(Brirolio_Score_parent[0].transform,false);
            AssetBundleCachingLoad.CallLoadSprite(drop_image, _PATH_DATA.Tex_Brirolio_recipe + recipe_number, (string.Empty + recipe_number), 0, this);
        }
        if (_MUSIC_DATA.now_selet_Mode == "Event")
        {
            if (_MUSIC_DATA.event_type == "score_match")
            {

                int i = 0;
                // Difficulty sets how many event rewards appear: NORMAL one, HARD two, EXPERT
                // three.
                switch (_MUSIC_DATA.now_select_difficult)
                {
                    case "NORMAL":
                        i = 0;
                        break;
                    case "HARD":
                        i = 1;
                        break;
                    case "EXPERT":
                        i = 2;

                        break;

                    case "MASTER":
                        i = 4;
                        break;
                    default:
                        Debug.Log("missあるで");
                        break;
                }
                // A score plus bonus of 500000 or less drops to a single event reward whatever the
                // difficulty.
                if (_Score_DATA.My_Score + _Score_DATA.My_Brirolio_Bounus <= 500000)
                {
                    i = 0;
                }
                // Spawns i+1 event rewards, one per slot, so with i = 2 three icons go into slots
                // 0, 1 and 2. The MASTER value 4 needs at least five entries in
                // Brirolio_Score_parent.
                for (int j = 0; j <= i; j++)
                {
                    GameObject buff;
                    buff = Instantiate(Event_Item, this.transform.position, Quaternion.identity);
                    Image drop_image = buff.GetComponent<Image>();
                    buff.transform.SetParent(Brirolio_Score_parent[j].transform, false);
                    drop_image.sprite = EventRewardSprite;
                }

                // Item rewards go under reward_parent, not under the numbered slots.
                for (int i_ = 0; i_ < items.Count; i_++)
                {
                    if (items[i_] != "4")
                    {
                        {
                            GameObject buff;
                            buff = Instantiate(Event_Item, this.transform.position, Quaternion.identity);
                            Image drop_image = buff.GetComponent<Image>();
                            buff.transform.SetParent(reward_parent.transform, false);
                            drop_image.sprite = item_sprites[int.Parse(items[i_])];
                           
                        }
                    }
                    else
                    {
                        for(int j = 0;j < recipes.Count; j++)
                        {
                            GameObject buff;
                            buff = Instantiate(Event_Item, this.transform.position, Quaternion.identity);
                            Image drop_image = buff.GetComponent<Image>();
                            buff.transform.SetParent(reward_parent.transform, false);
                            AssetBundleCachingLoad.CallLoadSprite(drop_image, _PATH_DATA.Tex_Brirolio_recipe + recipes[j], (string.Empty + recipes[j]), 0, this);
                        }
                    }
                }

                
            }
        }

        _Result_Events.NextPhase();
    }

    /// <summary>
    /// Phase 9: shows NextPhaseButton at once while the Brirolio EXP bar animates from level,
    /// wrapping responce_Brirolio_level_delta times.
    /// </summary>
    public void popUp_getitem_EXP_countUP()
    {
        now_coroutine = CountSlider(responce_Brirolio_level_delta,Brirolio_EXP_Slider, responce_Brirolio_experinece,responce_Brirolio_experinece_next, Brirolio_Level, level);
        StartCoroutine(now_coroutine);
        NextPhaseButton.SetActive(true);
    }

    /// <summary>
    /// Phase 10, the last step: sets the final Brirolio labels and buttons without calling
    /// NextPhase. A responce_Brirolio_level of 0 keeps the stored Brirolio values; any other value
    /// shows the response values.
    /// </summary>
    public void return_button_On()
    {
        if (responce_Brirolio_level == 0)
        {
            Brirolio_Level.text = string.Empty + _Brirolio_DATA.Brirolio_Level;
            Brirolio_EXP.text = _Brirolio_DATA.experience + "/" + _Brirolio_DATA.max_experience;
        }
        else
        {
            Brirolio_Level.text = string.Empty+responce_Brirolio_level;
            Brirolio_EXP.text = responce_Brirolio_experinece + "/" + responce_Brirolio_experinece_next;
        }
        Get_Brirolio_EXP.text = "+" + responce_Brirolio_get_experinece;
        if (reward_get)
        {
            _Store.OtherOpen();
        }
        MAP_Button.SetActive(true);
        if (!brirolio_get)
        {
            Return_Button.SetActive(true);
        }
        // Event mode always hides the return button, whatever brirolio_get says.
        if (_MUSIC_DATA.now_selet_Mode == "Event")
        {
            Return_Button.SetActive(false);
        }
    }


    /// <summary>
    /// Waits half a second, then raises the slider by 0.01 each frame. Each time it reaches 1 it
    /// wraps to 0, adds a level and plays the level-up sound, until life wraps are done. It then
    /// fills up to next/next_max and calls NextPhase after another half second. With life 1, a
    /// start of 0.8 and 30/120, that is about 20 frames, a wrap, then about 25 frames up to 0.25.
    /// </summary>
    IEnumerator CountSlider(int life,Slider _slider,int next,int next_max,Text level, int level_int)
    {
        yield return new WaitForSeconds(0.5F);
        int count = 0;
        while (count != life)
        {
            _slider.value += 0.01f;
            // Relies on the Slider clamping its value at the maximum, so repeated 0.01 steps land
            // exactly on 1 when maxValue is 1.
            if(_slider.value == 1)
            {
                _slider.value = 0;
                level_int++;
                level.text = string.Empty+level_int;
                _AudioSource[0].PlayOneShot(soundeffects[1]);
                count++;
            }
            // Starts the fill sound only when it is not already playing, so it repeats instead of
            // stacking every frame.
            if (!_AudioSource[1].isPlaying)
            {
                _AudioSource[1].PlayOneShot(soundeffects[2]);
            }
            yield return 0;
        }
        level.text = string.Empty + level_int;
        while (_slider.value < (float)next / (float)next_max)
        {
            _slider.value += 0.01f;
            if (!_AudioSource[1].isPlaying)
            {
                _AudioSource[1].PlayOneShot(soundeffects[2]);
            }
            yield return 0;
        }
        yield return new WaitForSeconds(0.5F);
        _Result_Events.NextPhase();
    }
    /// <summary>
    /// Animates a number place by place, lowest first. For each place it shows one random number
    /// with that many digits per frame, for as many frames as that digit's value, then shows the
    /// exact number. For 345 that is 5 one-digit, 4 two-digit and 3 three-digit frames, then 345;
    /// zero or less is shown at once.
    /// </summary>
    IEnumerator CountUP(int num,Text text_int)
    {
        float pow = 1;
        int out_put = 0;
        int remains = num;
        while (remains > 0)
        {
            //     残りの余り
            int range = remains % (int)Mathf.Pow(10, pow);
            // range is the current place alone, for example 340 % 100 = 40, and stepping by the
            // place size 10 gives one frame per unit of that digit.
            for (int i = 0; i < range; i += (int)Mathf.Pow(10, pow) / 10)
            {
                out_put += (int)Mathf.Pow(10, pow) / 10;
                text_int.text = string.Empty + UnityEngine.Random.Range((int)Mathf.Pow(10, pow) / 10, (int)Mathf.Pow(10, pow)-1);
                if (!_AudioSource[0].isPlaying)
                {
                    _AudioSource[0].PlayOneShot(soundeffects[0]);
                }
                yield return 0;
            }
            pow++;
            // Removing that place leaves only the higher digits, so the next modulo isolates the
            // next place.
            remains -= range;
        }
        // Frames only ever show random values, so the exact number is written once the places are
        // done.
        text_int.text = string.Empty + num;
        yield return new WaitForSeconds(0.5F);
        _Result_Events.NextPhase();
    }
    /// <summary>
    /// Runs the same place-by-place animation as CountUP over each count in turn, one label after
    /// another, and calls NextPhase once after all of them; text_int needs at least as many entries
    /// as num.
    /// </summary>
    IEnumerator CountUPDisition(int[] num, Text[] text_int)
    {
        for (int j = 0; j < num.Length; j++)
        {
            float pow = 1;
            int out_put = 0;
            int remains = num[j];
            while (remains > 0)
            {
                //     残りの余り
                int range = remains % (int)Mathf.Pow(10, pow);
                for (int i = 0; i < range; i += (int)Mathf.Pow(10, pow) / 10)
                {
                    out_put += (int)Mathf.Pow(10, pow) / 10;
                    text_int[j].text = string.Empty + UnityEngine.Random.Range((int)Mathf.Pow(10, pow) / 10, (int)Mathf.Pow(10, pow) - 1);
                    if (!_AudioSource[0].isPlaying)
                    {
                        _AudioSource[0].PlayOneShot(soundeffects[0]);
                    }
                    yield return 0;
                }
                pow++;
                remains -= range;
            }
            text_int[j].text = string.Empty + num[j];
        }
        yield return new WaitForSeconds(0.5F);
        _Result_Events.NextPhase();
    }

    /// <summary>
    /// Moves to the next phase after the given seconds. Because NextPhase stops all coroutines on
    /// this component, a pending delay is dropped if the phase is advanced sooner.
    /// </summary>
    public void dilay(float time)
    {
        StartCoroutine(dilay_col(time));
    }

    IEnumerator dilay_col(float time)
    {
        yield return new WaitForSeconds(time);
        _Result_Events.NextPhase();
    }
    /// <summary>
    /// Called by NextPhase at every step, so an animation still running from an earlier phase
    /// cannot call NextPhase again and skip a phase.
    /// </summary>
    public void stop_coroutine()
    {
        StopAllCoroutines();
    }
}
