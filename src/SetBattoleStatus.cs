/*
 * Drives the battle preparation panel. It shows the enemy's stats and skills, the five formation
 * slots and the chosen own character, whose HP, ATK and DEF numbers count toward their new values
 * over several frames. Start waits for set_Organization_Brirolio.load_flag before init fills the
 * slots and subscribes to the scroll view. Each change of crrent_world goes through
 * ChangeBrirolio, which stores index_esc for Play_game and starts the stat animation. Value
 * observers keep the difficulty label and the stamina cost in step with MUSIC_DATA.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class SetBattoleStatus : MonoBehaviour
{
    [SerializeField] private MUSIC_DATA _MUSIC_DATA;
    [SerializeField] private Brirolio_DATA _Brirolio_DATA;
    [SerializeField] private PATH_DATA _PATH_DATA;
    [SerializeField] private set_Organization_Brirolio _set_Organization_Brirolio;

    [SerializeField] private Image Brirolio_image;
    [SerializeField] private Text brirolio_HP;
    [SerializeField] private Text brirolio_ATK;
    [SerializeField] private Text brirolio_DEF;
    [SerializeField] private Text Brirolio_name;
    [SerializeField] private Text Brirolio_type;
    [SerializeField] private NumSprite Brirolio_level;
    [SerializeField] private Image[] Skill_icons;
    [SerializeField] private Image[] Skill_level;
    [SerializeField] private Sprite[] Skill_level_sprite;
    [SerializeField] private Image[] Organization_Icon_Avater;
    [SerializeField] private Image[] Organization_Icon_frame;

    [SerializeField] private Image[] MyBrirolio_image;
    [SerializeField] private Text Mybrirolio_HP;
    [SerializeField] private Text Mybrirolio_ATK;
    [SerializeField] private Text Mybrirolio_DEF;
    [SerializeField] private Text MyBrirolio_name;
    [SerializeField] private Text MyBrirolio_type;
    [SerializeField] private NumSprite MyBrirolio_level;
    [SerializeField] private Image[] MySkill_icons;
    [SerializeField] private Image[] MySkill_level;
    [SerializeField] private GameObject[] OrgNode;
    [SerializeField] private Sprite[] dummy_icon;


    [SerializeField] private Text MusicTitle;
    [SerializeField] private Text Difficlte;
    [SerializeField] private Text LossLife;
    [SerializeField] private FixedScrollRect _Brirolio_view_Mask;
    [SerializeField] private GameObject _Brirolio_view_Mask_obj;

    /// <summary>
    /// This is the formation slot currently shown. Play_game uses it as org_id in Battle mode, and
    /// the stat animation filters compare against this slot's values.
    /// </summary>
    public int index_esc;

    private Sprite[] Icon_Frame;

    /// <summary>
    /// For each stat, target is the new value and start is the gap from the shown number when the
    /// change began. Distance is the gap still left, shrunk once per frame.
    /// </summary>
    private int targetHp = 0;
    private int startHP;
    private float distanceHp = 0;

    private int targetATK = 0;
    private int startATK;
    private float distanceATK = 0;

    private int targetDEF = 0;
    private int startDEF;
    private float distanceDEF = 0;

    void Start()
    {
        Icon_Frame = Resources.LoadAll<Sprite>(_PATH_DATA.Tex_Frame_Rearity);
        // The flag is checked every frame, and init runs whenever it becomes true.
        this.ObserveEveryValueChanged(_ => _set_Organization_Brirolio.load_flag)
            .Where(_ => _set_Organization_Brirolio.load_flag)
            .Subscribe(_MUSIC_DATA => init());
        this.ObserveEveryValueChanged(_ => _MUSIC_DATA.now_select_difficult)
       .Subscribe(_ =>
       {
           Difficlte.text = _MUSIC_DATA.now_select_difficult;
           // The colours are 0–255 channel values divided by 255. Any other difficulty string
           // keeps the previous colour.
           switch (_MUSIC_DATA.now_select_difficult)
           {
               case ("NORMAL"):
                   Difficlte.color = new Color(0.0f / 255.0f, 200.0f / 255.0f, 83.0f / 255.0f);
                   break;

               case ("HARD"):
                   Difficlte.color = new Color(242.0f / 255.0f, 147.0f / 255.0f, 18.0f / 255.0f);
                   break;

               case ("EXPERT"):
                   Difficlte.color = new Color(255.0f / 255.0f, 64.0f / 255.0f, 129.0f / 255.0f);
                   break;
           };
       });
        this.ObserveEveryValueChanged(_ => _MUSIC_DATA.loss_stamina)
       .Subscribe(_ =>
       {
           // Example: a cost of 10 shows "- 10".
           LossLife.text = "- " + _MUSIC_DATA.loss_stamina;
       });
    }


    public void OnClick()
    {

        AssetBundleCachingLoad.CallLoadSprite(Brirolio_image, _PATH_DATA.Tex_Brirolio_Icon + _Brirolio_DATA.Enemy_Brirolio_Number, "" + _Brirolio_DATA.Enemy_Brirolio_Number, 0, this);



        brirolio_HP.text = "" + _Brirolio_DATA.Enemy_Stamina;
        brirolio_ATK.text = "" + _Brirolio_DATA.Enemy_Attack;
        brirolio_DEF.text = "" + _Brirolio_DATA.Enemy_Defence;
        // Line breaks in the name become spaces, so it reads on one line here.
        Brirolio_name.text = _Brirolio_DATA.Enemy_Brirolio_Name.Replace('\n', ' ');
        Brirolio_level.setnumber(_Brirolio_DATA.Enemy_Level);



        // Every slot is first reset to the skill "0" icon with its level hidden, so slots past the
        // enemy's skills, or holding skill "0", stay blank.
        for (int i = 0; i < Skill_icons.Length; i++)
        {
            Skill_icons[i].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "0");
            Skill_level[i].enabled = false;
        }
        // The enemy skill list must not be longer than Skill_icons, and the level list must match
        // it entry for entry. Each level must parse to an index into Skill_level_sprite.
        for (int i = 0; i < _Brirolio_DATA.Enemy_set_skil_list.Count; i++)
        {
            if (_Brirolio_DATA.Enemy_set_skil_list[i] != "0")
            {
                Skill_icons[i].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + _Brirolio_DATA.Enemy_set_skil_list[i]);
                Skill_level[i].sprite = Skill_level_sprite[int.Parse(_Brirolio_DATA.Enemy_set_skil_level_list[i])];
                Skill_level[i].enabled = true;
            }

        }
        MusicTitle.text = _MUSIC_DATA.Music_Title[_MUSIC_DATA.now_select_Music];
    }


    void init()
    {
        // There are exactly five slots, so every slot array used here and in ChangeBrirolio needs
        // at least five entries.
        for (int i = 0; i < 5; i++)
        {
            if (_set_Organization_Brirolio.brirolio_id[i] != "null")
            {

                AssetBundleCachingLoad.CallLoadSprite(MyBrirolio_image[i], _PATH_DATA.Tex_Brirolio_Icon + _set_Organization_Brirolio.brirolio_number[i], "" + _set_Organization_Brirolio.brirolio_number[i], 0, this);
                AssetBundleCachingLoad.CallLoadSprite(Organization_Icon_Avater[i], _PATH_DATA.Tex_Brirolio_Thum + _set_Organization_Brirolio.brirolio_number[i], "" + _set_Organization_Brirolio.brirolio_number[i], 0, this);
                Organization_Icon_frame[i].sprite = System.Array.Find<Sprite>(Icon_Frame, sprite => sprite.name.Equals("sprite_frame_" + _set_Organization_Brirolio.brirolio_rank[i]));
            }
            else
            {
                // An empty slot shows the placeholder sprites, but its frame still comes from its
                // rank entry.
                MyBrirolio_image[i].sprite = dummy_icon[0];
                Organization_Icon_Avater[i].sprite = dummy_icon[1];
                Organization_Icon_frame[i].sprite = System.Array.Find<Sprite>(Icon_Frame, sprite => sprite.name.Equals("sprite_frame_" + _set_Organization_Brirolio.brirolio_rank[i]));
            }
        }

        _Brirolio_view_Mask_obj.SetActive(true);
        this.ObserveEveryValueChanged(_ => _Brirolio_view_Mask.crrent_world)
            .Subscribe(_ => ChangeBrirolio(_Brirolio_view_Mask.crrent_world));

        // Once index_esc points at the slot, target minus distance minus that slot's HP reduces to
        // minus distance, so the filter passes while the remaining gap exceeds 0.5. Each change of
        // distanceHp calls SetHp, which changes distanceHp again, so the count advances one step
        // per frame until it settles.
        this.ObserveEveryValueChanged(_ => distanceHp)
            .Where(_ => Mathf.Abs(targetHp - distanceHp - int.Parse(_set_Organization_Brirolio.brirolio_hp[index_esc])) > 0.5f)
            .Subscribe(_ => SetHp());
        this.ObserveEveryValueChanged(_ => distanceATK)
            .Where(_ => Mathf.Abs(targetATK - distanceATK - int.Parse(_set_Organization_Brirolio.brirolio_attak[index_esc])) > 0.5f)
            .Subscribe(_ => SetATK());
        this.ObserveEveryValueChanged(_ => distanceDEF)
            .Where(_ => Mathf.Abs(targetDEF - distanceDEF - int.Parse(_set_Organization_Brirolio.brirolio_defense[index_esc])) > 0.5f)
            .Subscribe(_ => SetDEF());
    }


    void SetHp()
    {
        // Zero means there is nothing to animate. The guard also stops -startHP / distanceHp from
        // dividing by zero, which the filter can reach before ChangeBrirolio has run, while
        // targetHp is still 0.
        if (distanceHp == 0)
        {
            return;
        }
        // The ratio startHP / distanceHp grows as the gap shrinks, so each step cuts harder.
        // Example: shown 100, target 150, so start = distance = 50. Step 1 gives 50 × 1.1^-1 ≈
        // 45.45 and shows 105; step 2 gives 45.45 × 1.1^-1.1 ≈ 40.9 and shows 109.
        distanceHp *= Mathf.Pow(1.1f, -startHP / distanceHp);
        Mybrirolio_HP.text = "" + Mathf.RoundToInt(targetHp - distanceHp);
    }
    void SetATK()
    {
        if (distanceATK == 0)
        {
            return;
        }
        // This is the same easing as SetHp, applied to attack.
        distanceATK *= Mathf.Pow(1.1f, -startATK / distanceATK);
        Mybrirolio_ATK.text = "" + Mathf.RoundToInt(targetATK - distanceATK);
    }
    void SetDEF()
    {
        if (distanceDEF == 0)
        {
            return;
        }
        distanceDEF *= Mathf.Pow(1.1f, -startDEF / distanceDEF);
        Mybrirolio_DEF.text = "" + Mathf.RoundToInt(targetDEF - distanceDEF);
    }



    public void ChangeBrirolio(int index)
    {
        // The slot is stored before the targets change, so the stat filters and Play_game read the
        // newly chosen slot.
        index_esc = index;

        //音符の音符情報を更新する
        targetHp = int.Parse(_set_Organization_Brirolio.brirolio_hp[index]);
        // The shown text must be integer text. A new animation starts from whatever number is
        // displayed, even in the middle of a count.
        startHP = targetHp - int.Parse(Mybrirolio_HP.text);
        distanceHp = startHP;

        targetATK = int.Parse(_set_Organization_Brirolio.brirolio_attak[index]);
        startATK = targetATK - int.Parse(Mybrirolio_ATK.text);
        distanceATK = startATK;

        targetDEF = int.Parse(_set_Organization_Brirolio.brirolio_defense[index]);
        startDEF = targetDEF - int.Parse(Mybrirolio_DEF.text);
        distanceDEF = startDEF;


        MyBrirolio_name.text = _set_Organization_Brirolio.brirolio_name[index].Replace('\n', ' ');
        MyBrirolio_level.setnumber(int.Parse(_set_Organization_Brirolio.brirolio_cur_lv[index]));

        for (int i = 0; i < 5; i++)
        {
            Image Avater = OrgNode[i].transform.FindChild("Avater").GetComponent<Image>();
            Image Frame = OrgNode[i].transform.FindChild("frame").GetComponent<Image>();
            // Example: index 2 draws node 2 at full size and white, and the other four at 0.8
            // scale with dimmed tints.
            if (i == index)
            {
                OrgNode[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                Avater.color = new Color(1f, 1f, 1f, 1f);
                Frame.color = new Color(1.0f, 1.0f, 1.0f, 1f);
            }
            else
            {
                OrgNode[i].transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                Avater.color = new Color(0.9f, 0.9f, 0.9f, 1f);
                Frame.color = new Color(0.8f, 0.8f, 0.8f, 1f);
            }
        }
        skill_icon_set(index);
    }

    void skill_icon_set(int org_id)
    {
        // パッシブスキルマスに
        for (int i = 0; i < 3; i++)
        {
            // There are three passive slots. A slot is filled only when the skill list has more
            // than i entries; otherwise it shows the skill "0" icon with its level image hidden.
            if (_set_Organization_Brirolio.brirolio_skill_id[org_id].Count > i)
            {
                MySkill_icons[i].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + _set_Organization_Brirolio.brirolio_skill_id[org_id][i]);
                MySkill_level[i].sprite = Skill_level_sprite[int.Parse(_set_Organization_Brirolio.brirolio_skill_level[org_id][i])];
                MySkill_level[i].enabled = true;
            }
            else
            {
                MySkill_icons[i].sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "0");
                MySkill_level[i].sprite = Skill_level_sprite[1];
                MySkill_level[i].enabled = false;
            }
        }

    }
}
