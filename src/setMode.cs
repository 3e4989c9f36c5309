/*
 * Drives the mode selection panel. It lights the hover image for the current mode (Normal, Tune or
 * Battle) and fills the description text. When the music number is a multiple of five, it also
 * shows a boss skill icon and a text chosen by stage id, which replaces the mode description.
 * Start runs this for the stored mode, then polls each frame until the clear-flag data holds key
 * "1" and calls set_MusinTitle once, which may lock the Battle button. OnClick stores a new mode
 * in _MUSIC_DATA and repeats the same display steps.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class setMode : MonoBehaviour {
    public MUSIC_DATA _MUSIC_DATA;

    public PATH_DATA _PATH_DATA;

    public Image[] hovers;

    public Text description;

	public Image Boss_skill;

    public Button Battle_mode;

    public Image Battle_mode_Image;

    public Image Lock_Icon;


    void Start () {
        // Every hover is switched off first so that at most one stays lit. An unknown mode leaves
        // all of them off and the description untouched.
        for (int i = 0; i < hovers.Length; i++) {
            hovers[i].enabled = false;
        }

        switch (_MUSIC_DATA.now_selet_Mode) {
            case "Normal":
                hovers[0].enabled = true;
                description.text = string.Empty;
                break;

            case "Tune":
                hovers[1].enabled = true;
                description.text = "ゲームクリアで獲得できる「オトガミのかけら」を集めて、楽譜のオトガミを演奏することができます。";
                break;

            case "Battle":
                hovers[2].enabled = true;
                description.text = "バトルに勝利し、ゲット条件を満たすと通常より強いオトガミの楽譜を獲得することができます。";
                break;
        }

        // now_select_Music must be a numeric string, or int.Parse throws. A remainder of zero
        // marks a boss entry: "10" gives 10 % 5 = 0, so the icon shows, while "7" gives 2 and the
        // icon is hidden.
        if ((int.Parse(_MUSIC_DATA.now_select_Music) % 5) == 0) {

            Boss_skill.enabled = true;

            // Stage ids "1" to "6" each set their own text and load a sprite from Resources at the
            // Tex_Skill path plus a numeric suffix. Any other id leaves the icon enabled with its
            // earlier sprite and keeps the mode description.
            switch (_MUSIC_DATA.now_select_stage_id) {
                case "1":
                    description.text = "アラシガミの放つスキル「嵐の夜に」は、プレイ中に嵐のような轟音を鳴らすとても強力なスキルだ！連打などでこのスキルを食らうと手も足も出ないぞ。";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "62");
                    break;

                case "2":
                    description.text = "ライシンから繰り出されるスキル「雷鳴の如く」は降り注ぐカミナリのストロボと轟音がプレイを邪魔してくるスキルだ。油断して鼓膜を破られないように注意しよう。";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "63");
                    break;

                case "3":
                    description.text = "ミケットはみんなのアイドル!!SNSの通知を用いて気をそらしてくるぞ。釣り師としての腕はピカイチだが、通知をタップしてももちろん何も起こらないぞ気をつけろ!"; 
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "64");
                    break;

                case "4":
                    description.text = "エスクロは腕利きの詐欺師。確実にスキルをひとつ盗まれ、スキルゲージまでも0に戻されてしまうぞ。自分の強いスキルが奪われたら、大変だぁぁああ～～";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "65");
                    break;

                case "5":
                    description.text = "なっなんだなんだ！？地震かっ？アラゴトは、その一足で大地を震わせ、プレーヤーにダメージを負わせるぞ。考えるな！感じてノーツを押せ！！！";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "66");
                    break;

                case "6":
                    description.text = "トレンはこう見えても絶対音感！独自のビートで画面を音符でいっぱいにするぞ！SHIMOKITAにトレン旋風が巻き起こる！？";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "67");
                    break;
            }
        }
        else {
            Boss_skill.enabled = false;
        }

        // The clear-flag dictionaries may still be empty at Start, so this filter runs every
        // frame. Take(1) then calls set_MusinTitle once, on the first frame that key "1" exists.
        this.UpdateAsObservable().Where(x => _MUSIC_DATA.standard_normal_clear_flag.ContainsKey("1")).Take(1).Subscribe(_ => {
            set_MusinTitle();
        });
    }

    public void set_MusinTitle() {

        // Only the key "1" in standard_normal_clear_flag is waited for; every other lookup here
        // throws if its key is absent. When all twelve flags are zero, the Battle button is made
        // non-interactable, dimmed to half brightness and marked with the lock icon. Nothing in
        // this class turns it back on.
        if (_MUSIC_DATA.standard_normal_clear_flag["1"] == 0 &&
                _MUSIC_DATA.standard_hard_clear_flag["1"] == 0 &&
                _MUSIC_DATA.standard_expert_clear_flag["1"] == 0 &&
                _MUSIC_DATA.normal_clear_flag["1"] == 0 &&
                _MUSIC_DATA.hard_clear_flag["1"] == 0 &&
                _MUSIC_DATA.expert_clear_flag["1"] == 0 &&
                _MUSIC_DATA.standard_normal_clear_flag["6"] == 0 &&
                _MUSIC_DATA.standard_hard_clear_flag["6"] == 0 &&
                _MUSIC_DATA.standard_expert_clear_flag["6"] == 0 &&
                _MUSIC_DATA.normal_clear_flag["6"] == 0 &&
                _MUSIC_DATA.hard_clear_flag["6"] == 0 &&
                _MUSIC_DATA.expert_clear_flag["6"] == 0) {
            Battle_mode.interactable = false;
            Battle_mode_Image.color = new Color(0.5f, 0.5f, 0.5f);
            Lock_Icon.enabled = true;
        }
    }
	
    public void OnselectMusic() {
        // Re-runs the display for the mode already stored by passing it through OnClick, which
        // writes the same value back.
        OnClick(_MUSIC_DATA.now_selet_Mode);
    }

    public void OnClick(string mode) {

        // The mode is stored first because the switch below reads it back from _MUSIC_DATA, and
        // the choice stays there after this call.
        _MUSIC_DATA.now_selet_Mode = mode;

        for (int i = 0; i < hovers.Length; i++) {
            hovers[i].enabled = false;
        }
        switch (_MUSIC_DATA.now_selet_Mode) {
            case "Normal":
                hovers[0].enabled = true;
                description.text = string.Empty;
                break;

            case "Tune":
                hovers[1].enabled = true;
                description.text = "ゲームクリアで獲得できる「オトガミのかけら」を集めて、楽譜のオトガミを演奏することができます。";
                break;

            case "Battle":
                hovers[2].enabled = true;
                description.text = "バトルに勝利し、ゲット条件を満たすと通常より強いオトガミの楽譜を獲得することができます。";
                break;
        }

        // Same boss check and stage switch as in Start, so for boss entries the boss text
        // overwrites the mode text just set.
        if ((int.Parse(_MUSIC_DATA.now_select_Music) % 5) == 0) {

            Boss_skill.enabled = true;

            switch (_MUSIC_DATA.now_select_stage_id) {
                case "1":
                    description.text = "アラシガミの放つスキル「嵐の夜に」は、プレイ中に嵐のような轟音を鳴らすとても強力なスキルだ！連打などでこのスキルを食らうと手も足も出ないぞ。";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "62");
                    break;

                case "2":
                    description.text = "ライシンから繰り出されるスキル「雷鳴の如く」は降り注ぐカミナリのストロボと轟音がプレイを邪魔してくるスキルだ。油断して鼓膜を破られないように注意しよう。";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "63");
                    break;

                case "3":
                    description.text = "ミケットはみんなのアイドル!!SNSの通知を用いて気をそらしてくるぞ。釣り師としての腕はピカイチだが、通知をタップしてももちろん何も起こらないぞ気をつけろ!";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "64");
                    break;

                case "4":
                    description.text = "エスクロは腕利きの詐欺師。確実にスキルをひとつ盗まれ、スキルゲージまでも0に戻されてしまうぞ。自分の強いスキルが奪われたら、大変だぁぁああ～～";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "65");
                    break;

                case "5":
                    description.text = "なっなんだなんだ！？地震かっ？アラゴトは、その一足で大地を震わせ、プレーヤーにダメージを負わせるぞ。考えるな！感じてノーツを押せ！！！";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "66");
                    break;

                case "6":
                    description.text = "トレンはこう見えても絶対音感！独自のビートで画面を音符でいっぱいにするぞ！SHIMOKITAにトレン旋風が巻き起こる！？";
                    Boss_skill.sprite = Resources.Load<Sprite>(_PATH_DATA.Tex_Skill + "67");
                    break;
            }
        }
        else {
            Boss_skill.enabled = false;
        }
    }
}
