/*
 * Drives the rhythm game's play scenes and result panels through an in-process engine, then checks
 * the scoring, combo, battle and result bookkeeping that ends up in the shared data assets.
 * PlayTest builds the scenes: PlayScene wires the play components and fills in the objects they
 * expect, Play replays the chart as timed key presses, and RunToResult waits for either result
 * panel. ResultScene and BattleResultScene wire the two panels after SetPlay has written a
 * finished play into Score_DATA. Tests set values through the Music, Score and Brirolio properties
 * and later read back what the scenes wrote there. PlayTests covers playing itself, and
 * PlayTestsResult covers the panels and their server posts.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Play scenes (Main and Battle) and the two result panels.
public abstract class PlayTest : GameTest
{
    /// <summary>
    /// These asset properties look the asset up through Engine.Asset on every access rather than
    /// caching it in a field.
    /// </summary>
    protected static MUSIC_DATA Music { get { return Engine.Asset<MUSIC_DATA>(); } }
    protected static Score_DATA Score { get { return Engine.Asset<Score_DATA>(); } }
    protected static Brirolio_DATA Brirolio { get { return Engine.Asset<Brirolio_DATA>(); } }

    /// <summary>
    /// Makes n new GameObjects named after the component type plus an index (ParticleSystem0,
    /// ParticleSystem1, …), each carrying one added T; n = 0 gives an empty array.
    /// </summary>
    protected static T[] Many<T>(int n) where T : Component
    {
        return Enumerable.Range(0, n).Select(i => new GameObject(typeof(T).Name + i).AddComponent<T>()).ToArray();
    }

    /// <summary>
    /// Makes n bare GameObjects named Object0, Object1, … that start inactive unless active is
    /// true, so badges, marks and effects filled from here begin hidden.
    /// </summary>
    protected static GameObject[] Objects(int n, bool active = false)
    {
        return Enumerable.Range(0, n).Select(i => { var g = new GameObject("Object" + i); g.SetActive(active); return g; }).ToArray();
    }

    /// <summary>
    /// Builds a note prefab of the given kind: every kind gets a Note and a flat 1×1×0.2
    /// BoxCollider, and only HoldStart also gets a MeshRenderer plus a HoldLineRenderer whose Line
    /// is the prefab's child named Line.
    /// </summary>
    static GameObject NotePrefab(string kind)
    {
        GameObject note = Engine.Prefab(kind);
        note.AddComponent<Note>();
        note.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.2f);
        if (kind == "HoldStart")
        {
            note.AddComponent<MeshRenderer>();
            note.AddComponent<HoldLineRenderer>().Line = Child(note, "Line").transform;
        }
        return note;
    }

    // The play scene for the Hard chart of song01 (16 notes: single, perfect, hold, slide); in editor mode the
    // keys d/f/g/j/k play the lanes. Battle adds the enemy, skills and gauge; Main leaves them out.
    protected static Game_Config PlayScene(string mode)
    {
        Hub();
        Application.isEditor = true;
        MUSIC_DATA m = Music;
        // The selection is written before Game_Config is wired, giving song01 on HARD in the
        // requested mode at note speed 8; Play later reads now_select_source_path itself to load
        // the same chart.
        m.now_selet_Mode = mode; m.now_select_difficult = "HARD"; m.now_select_Music = "1";
        m.now_select_audio_name = "song01"; m.now_select_source_path = "MusicalScores/Hard/song01h"; m.now_select_Note_Speed = 8;
        Game_Config config = Engine.Wire<Game_Config>();
        GameController game = config._GameController;
        // The array order fixes which prefab sits at which index: Single 0, Perfect 1, HoldStart
        // 2, HoldEnd 3, Slide 4.
        game.Note_prefabs = new[] { "Single", "Perfect", "HoldStart", "HoldEnd", "Slide" }.Select(NotePrefab).ToArray();
        // Both result panels start hidden, so RunToResult can tell that play has ended when one of
        // them becomes active.
        game.Result.SetActive(false);
        game.Battle_Result.SetActive(false);

        InputManager input = Engine.Wire<InputManager>();
        input.gameObject.AddComponent<AudioSource>();
        input.cursor_effects = Objects(5);
        // Effects is not public, so it is filled by reflection with four lists of three particle
        // systems each; the hold effects below are two lists of eight, and the third-finger test
        // checks slot [1][1] of those.
        typeof(InputManager).GetField("Effects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(input, Enumerable.Range(0, 4).Select(_ => new InputManager.effectlist(Many<ParticleSystem>(3).ToList())).ToList());
        input.holde_effect = Enumerable.Range(0, 2).Select(_ => new InputManager.hold_effectlist(Many<ParticleSystem>(8).ToList())).ToList();
        NoteDestroyer destroyer = Engine.Wire<NoteDestroyer>("Destroyer");
        // The destroyer sits at y = 0.52 with a trigger box 5 wide in x, and every note carries
        // its own BoxCollider from NotePrefab.
        destroyer.transform.position = new Vector3(0, 0.52f, 0);
        BoxCollider trigger = destroyer.gameObject.AddComponent<BoxCollider>();
        trigger.size = new Vector3(5, 1, 0.5f);
        trigger.isTrigger = true;
        input.Destroyer = destroyer.gameObject;

        ScoringManager scoring = config._ScoringManager;
        scoring.ComboLabel = Engine.Wire<NumSprite>("Combo");
        scoring.ScoreLabel = Engine.Wire<NumSprite>("Score");
        // Outside Battle, the skill manager, enemy and gauge objects are deactivated and the
        // references to them cleared before the early return; everything below that return is
        // battle-only set-up.
        if (mode != "Battle")
        {
            scoring._SkillManager.gameObject.SetActive(false);
            scoring._Enemy.gameObject.SetActive(false);
            config._Gauge_controller.gameObject.SetActive(false);
            scoring._SkillManager = null;
            scoring._Enemy = null;
            config._Gauge_controller = null;
            return config;
        }
        SkillManager skill = scoring._SkillManager;
        skill.gameObject.AddComponent<AudioSource>();
        // With skill_charge at 0.25, the battle test expects the first skill to be ready once the
        // notes up to 3.2 s have been played.
        skill.skill_charge = 0.25f;
        skill.My_Skill_icons = Many<Image>(3); skill.My_Skill_Covers = Many<Image>(3);
        skill.Enemy_Skill_icons = Many<Image>(3); skill.Enemy_Skill_Covers = Many<Image>(3);
        skill.skill_ready = Many<ParticleSystem>(2);
        skill.My_Skill_CutIN.gameObject.SetActive(false);
        skill.Enemy_Skill_CutIN.gameObject.SetActive(false);
        Skills skills = skill._Skills;
        skills.Skill_particles = Many<ParticleSystem>(2);
        skills.My_skill_effects = Many<ParticleSystem>(3); skills.Enemy_skill_effects = Many<ParticleSystem>(3);
        skills.My_buff_effects = Many<ParticleSystem>(2); skills.Enemy_buff_effects = Many<ParticleSystem>(2);
        skills.skill_cut_image = Objects(2);
        // The enemy's combo object gets an Animator so the battle test can read ComboAnimation as
        // its lastState.
        scoring._Enemy.comboObj.AddComponent<Animator>();
        scoring._Enemy.brirolio_reaction = Objects(3);
        return config;
    }

    // Presses each note's lane key `late` seconds after the note reaches the line (default: on time), for the
    // notes due in [from, to); lets it go 0.05 s later, or at a hold's end (+ late[end]).
    protected static void Play(Game_Config config, double from, double to, Dictionary<double, double> late = null)
    {
        // The chart is loaded from the selection at call time, so a test that changes the
        // selection after PlayScene replays the new chart.
        JsonData notes = JsonMapper.ToObject(Resources.Load<TextAsset>(Music.now_select_source_path).text);
        // Offsets are looked up by the exact chart time; a time missing from late gives −0.01,
        // which puts the press 10 ms before the target.
        double Late(double t) { return late != null && late.ContainsKey(t) ? late[t] : -0.01; }
        var keys = new List<(double at, string key, bool down)>();
        for (int i = 0; i < notes.Count; i++)
        {
            // Worked example: a note at 2.50 with no entry in late is pressed at 2.50 + 8/60 −
            // 0.01 ≈ 2.6233; with late[2.50] = 0.066 it is pressed at ≈ 2.6993.
            double time = (double)notes[i]["time"], at = time + 8 / 60.0 + Late(time);
            // The chart's lane index picks a key from "dfgjk" by position, so lane 0 is d and lane
            // 4 is k; a lane outside 0–4 makes Substring throw.
            string key = "dfgjk".Substring((int)notes[i]["lane"], 1);
            // Only the press time is tested against [from, to), so a hold pressed before to also
            // queues its release even if that release falls after to, and the release is not lost
            // when a play is split across calls.
            if (at < from || at >= to) continue;
            keys.Add((at, key, true));
            // A non-hold note is released 0.05 s after its press; a HoldStart is released at its
            // end time, shifted the same way as a press and using the end time's own late entry.
            if ((string)notes[i]["kind"] != "HoldStart") keys.Add((at + 0.05, key, false));
            else keys.Add(((double)notes[i]["end"] + 8 / 60.0 + Late((double)notes[i]["end"]), key, false));
        }
        // Presses and releases from all lanes are replayed in time order; OrderBy is stable, so
        // events with equal times keep the order in which they were added.
        foreach (var k in keys.OrderBy(k => k.at))
        {
            // Each event waits until music time is within 1 ms of its time, with 20 as the
            // RunUntil limit; if the limit is hit, the assert fails the test instead of letting
            // the key go down late.
            Assert.True(Engine.RunUntil(() => config._TimeManager.Music_Time >= k.at - 0.001, 20));
            if (k.down) Input.PressKey(k.key); else Input.ReleaseKey(k.key);
        }
        // One more frame lets the scene handle the last press or release before the caller
        // asserts.
        Engine.Step();
    }

    protected static bool RunToResult(Game_Config config)
    {
        GameController game = config._GameController;
        // Returns true once either result panel is active, and false if neither shows within the
        // limit of 30.
        return Engine.RunUntil(() => game.Result.activeSelf || game.Battle_Result.activeSelf, 30);
    }

    protected static void SetPlay(int score, int[] counts, int maxCombo)
    {
        // Writes a finished play straight into Score_DATA for the result panels; counts holds the
        // five judgement totals, where index 0 is what the all-perfect test fills and index 4 is
        // what the no-input test fills with misses.
        Score.My_Score = score;
        Score.My_Decision_Count = counts;
        Score.Max_Combo = maxCombo;
    }

    protected static Popups Popup(string name)
    {
        Popups popup = Engine.Wire<Popups>(name);
        // Every popup made here starts at zero scale.
        popup.transform.localScale = Vector3.zero;
        return popup;
    }

    // The result panel of Main: five judgement texts, five rank marks, badges and buttons hidden.
    protected static ResultController ResultScene()
    {
        // The achievement file starts with every counter at "0": three Score_num entries, three
        // Play_count entries and one User_rank. The Tune result test reads entry 0 of the first
        // two back after the panel has run.
        Save_Json.FileWrite("Achievement", "{\"Score_num\":[{\"value\":\"0\"},{\"value\":\"0\"},{\"value\":\"0\"}],\"Play_count\":[{\"value\":\"0\"},{\"value\":\"0\"},{\"value\":\"0\"}],\"User_rank\":[{\"value\":\"0\"}]}");
        ResultController result = Engine.Wire<ResultController>();
        // Get_Item_Menu and _Store are assigned the same popup object.
        result.Get_Item_Menu = result._Store = Popup("Get_Item");
        result.Disition = Many<Text>(5);
        result.Review = Objects(5);
        // Badges and buttons start hidden, so the tests can see exactly which ones the panel turns
        // on.
        foreach (GameObject g in new[] { result.FULL_combo, result.PERF_FULL_combo, result.New_Best, result.NextPhaseButton, result.MAP_Button, result.Return_Button })
            g.SetActive(false);
        result._AudioSource = Many<AudioSource>(2);
        result.soundeffects = new AudioClip[3];
        result.Brirolio_Score = Engine.Prefab("Score");
        result.Brirolio_Score.AddComponent<Image>();
        // The score parent list holds one object that starts active; the Tune test expects exactly
        // one child under it afterwards.
        result.Brirolio_Score_parent = Objects(1, true);
        return result;
    }

    protected static Battle_ResultController BattleResultScene()
    {
        Battle_ResultController result = Engine.Wire<Battle_ResultController>();
        result.Enemy_MaxCombo = Engine.Wire<NumSprite>("Enemy_MaxCombo");
        result.Disition = Many<Text>(5);
        result.Enemy_Disition = Many<Text>(5);
        // The win and lose marks and both buttons start hidden, for the same reason as on the Main
        // panel.
        foreach (GameObject g in new[] { result.Win, result.Lose, result.MAP_Button, result.Return_Button }) g.SetActive(false);
        result.Brirolio_Score = Engine.Prefab("Score");
        result.Brirolio_Score.AddComponent<Image>();
        return result;
    }

    protected static Dictionary<string, string> Form(GameServer.Server server, string path)
    {
        // Takes the form of the latest request to path, so a later post overrides an earlier one;
        // Last throws if no request to that path was made, and that fails the calling test.
        return server.Requests.Last(r => r.Path == path).Form;
    }
}

public class PlayTests : PlayTest
{
    [Fact]
    public void Tapping_every_note_on_time_scores_all_perfect_and_opens_the_result()
    {
        Game_Config config = PlayScene("Normal");
        // The first pass plays the notes pressed before 5 s, so the progress bar can be checked
        // mid-song before the rest are played.
        Play(config, 0, 5);
        Assert.NotNull(config._AudioSource.clip);
        Assert.True(Engine.Find<MusicManager>().music_is_playing);
        float progress = config._Music_progress.progress.value;
        Assert.InRange(progress, 0.4f, 0.7f);

        Play(config, 5, 99);
        Assert.True(RunToResult(config));
        // All 16 notes of the chart land in index 0, which together with a combo of 16 gives the
        // full 1000000.
        Assert.Equal(new[] { 16, 0, 0, 0, 0 }, Score.My_Decision_Count);
        Assert.Equal(16, Score.Max_Combo);
        Assert.Equal(1000000, Score.My_Score);
        Assert.Equal("1000000", config._ScoringManager.ScoreLabel.Number.text);
        Assert.Equal("16", config._ScoringManager.ComboLabel.Number.text);
        Assert.Equal(1f, config._Music_progress.progress.value);
        Assert.True(config._GameController.Result.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Song02_on_normal_plays_its_own_chart_to_the_result()
    {
        Game_Config config = PlayScene("Normal");
        // The selection is switched to song02 NORMAL after the scene is built; because Play reads
        // the chart path from the selection, it replays song02n, whose judgement counts below add
        // up to nine notes.
        Music.now_select_difficult = "NORMAL"; Music.now_select_Music = "2";
        Music.now_select_audio_name = "song02"; Music.now_select_source_path = "MusicalScores/Normal/song02n";
        // Only the note at 2.50 is pressed 0.066 s late instead of 10 ms early, and that moves one
        // judgement from index 0 to index 1.
        Play(config, 0, 99, new Dictionary<double, double> { [2.50] = 0.066 });
        Assert.True(RunToResult(config));
        Assert.Equal(new[] { 8, 1, 0, 0, 0 }, Score.My_Decision_Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Notes_left_alone_are_each_scored_once_as_a_miss()
    {
        Game_Config config = PlayScene("Normal");
        // With no input at all, the counts show 16 misses and nothing else, so each note is
        // counted once and none twice.
        Assert.True(RunToResult(config));
        Assert.Equal(new[] { 0, 0, 0, 0, 16 }, Score.My_Decision_Count);
        Assert.Equal(0, Score.Max_Combo);
        Assert.Equal(0, Score.My_Score);
        Assert.Equal("16", Engine.Find<InputManager>().test.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Each_window_level_gives_its_judgement_and_only_judgements_2_to_4_break_the_combo()
    {
        Game_Config config = PlayScene("Normal");
        // Offsets (s) from the line: windows are 3, 7.5, 11, 13.5 frames (doubled for a hold's release);
        // a perfect note knows only level 1; past level 4 a tap does nothing and the note is missed later.
        Play(config, 0, 99, new Dictionary<double, double>
        {
            [2.50] = 0.066, [3.00] = -0.175, [3.50] = 0.066, [5.00] = 0.2, [5.50] = 0.186, [7.00] = 0.226,
        });
        // The ten notes without an offset stay at index 0. The six offsets give 2, 1, 1 and 2 at
        // indices 1–4, the counts sum to 16, and the combo breaks leave a best combo of 3.
        Assert.True(RunToResult(config));
        Assert.Equal(new[] { 10, 2, 1, 1, 2 }, Score.My_Decision_Count);
        Assert.Equal(3, Score.Max_Combo);
        Assert.Equal(756250, Score.My_Score);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void A_third_finger_holds_a_hold_note_on_the_second_effect_slot()
    {
        Game_Config config = PlayScene("Normal");
        InputManager input = Engine.Find<InputManager>();
        void Touches(TouchPhase phase)
        {
            // Lane(k) is the centre of the k-th fifth of the screen width, at y = 100; with a
            // width of 1000, lane 1 is at x = 300.
            Vector2 Lane(int k) { return new Vector2((k + 0.5f) * Screen.width / 5, 100); }
            // Fingers on lanes 3 and 4 stay put throughout, so the touch that plays lane 1 is
            // always third in the touch list.
            Input.SetTouches(new Touch(Lane(3), TouchPhase.Stationary), new Touch(Lane(4), TouchPhase.Stationary), new Touch(Lane(1), phase));
            Engine.Step();
        }
        // The third finger goes down once music time reaches 4.125 s and stays down, one frame per
        // Touches call, until 5.125 s, when it lifts.
        Assert.True(Engine.RunUntil(() => config._TimeManager.Music_Time >= 4.125f, 20));
        Touches(TouchPhase.Began);
        while (config._TimeManager.Music_Time < 5.125f) Touches(TouchPhase.Stationary);
        Touches(TouchPhase.Ended);

        Assert.Equal(1, Score.My_Decision_Count[0]);
        // The hold's effect is expected on hold_effect[1]'s second particle system, not on slot 0.
        Assert.True(input.holde_effect[1].Hold_Effect[1].isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Battle_charges_and_fires_skills_while_the_enemy_takes_a_turn_per_note()
    {
        Brirolio_DATA b = Brirolio;
        // Both sides start at 100 for every stat except the enemy's attack, which is 300; the
        // player's skill slots hold 1 and 24 at level 1 and a third slot of 0.
        b.My_Attack = b.My_Defence = b.My_Stamina = b.Enemy_Defence = b.Enemy_Stamina = 100;
        b.Enemy_Attack = 300;
        b.My_set_skil_list = new List<string> { "1", "24", "0" };
        b.My_set_skil_level_list = new List<string> { "1", "1", "0" };
        Game_Config config = PlayScene("Battle");
        SkillManager skill = config._ScoringManager._SkillManager;
        Play(config, 0, 3.2);
        // After the notes up to 3.2 s the first skill is ready; firing it shows the player's
        // cut-in and raises My_Attack from 100 to 110.
        Assert.True(skill.skill_ready[0].isPlaying);
        skill.OnClickSkill();
        Assert.True(skill.My_Skill_CutIN.gameObject.activeSelf);
        Assert.Equal(110, b.My_Attack);

        Play(config, 3.2, 6.2);
        // By 6.2 s the cut-in has closed and the skill is ready again; the player is now behind on
        // battle score, and the second firing adds 5 to the player's score, capped at the enemy's.
        Assert.False(skill.My_Skill_CutIN.gameObject.activeSelf);
        Assert.True(skill.skill_ready[0].isPlaying);
        float behind = Score.battle_My_Score, enemy = Score.battle_Enemy_Score;
        Assert.True(behind < enemy);
        skill.OnClickSkill();
        // Worked example: at 40 against 60 the player's score becomes 45 and the gauge then reads
        // 45 / (45 + 60) ≈ 0.4286; at 58 against 60 the cap stops it at 60.
        Assert.Equal(System.Math.Min(behind + 5, enemy), Score.battle_My_Score, 3);
        Assert.Equal(Score.battle_My_Score / (Score.battle_My_Score + enemy), config._Gauge_controller.ButtleGauge.value);

        Play(config, 6.2, 99);
        Assert.True(RunToResult(config));
        Assert.True(config._GameController.Battle_Result.activeSelf);
        // At the end My_Attack is back at 100, the enemy has been judged on all 16 notes, and two
        // skills were counted.
        Assert.Equal(100, b.My_Attack);
        Assert.Equal(16, Score.Enemy_Decision_Count.Sum());
        Assert.Equal("ComboAnimation", config._ScoringManager._Enemy.comboObj.GetComponent<Animator>().lastState);
        Assert.Equal("16", config._ScoringManager.ComboLabel.Number.text);
        Assert.Equal(2, Score.Skill_Count);

        Skillset_Debag debag = Engine.Wire<Skillset_Debag>();
        Engine.Step();
        // Two Onpuls calls and one togle leave the debug text at "2"; debag_skill then raises
        // Enemy_Attack from 300 to 360, one fifth more.
        debag.Onpuls(); debag.Onpuls(); debag.togle();
        Assert.Equal("2", debag.text.text);
        skill._Skills.debag_skill();
        Assert.Equal(360, b.Enemy_Attack);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Enemy_decisions_follow_its_power_and_perfect_share_on_a_seeded_random()
    {
        Game_Config config = PlayScene("Battle");
        Engine.Step();
        Enemy enemy = config._ScoringManager._Enemy;
        // With Enemy_power at 0.98, s = 0.49, so any roll of 0.49 or more is a miss.
        Assert.Equal(0.98f, Brirolio.Enemy_power);
        float s = 0.5f * Brirolio.Enemy_power, p = Brirolio.perfect_probability;
        int[] Turns(bool perfectOnly, bool up)
        {
            config.enemy_perfect_flag = perfectOnly;
            config.Enemy_decision_up = up;
            // The expected counts and the enemy's calls both start from seed 4, so the 300 rolls
            // match one for one when each Enemy_NoteDecison(0.5f) call draws one Random.Range(0,
            // 1).
            Random.InitState(4);
            var expected = new int[5];
            foreach (float r in Enumerable.Range(0, 300).Select(_ => Random.Range(0f, 1f)).ToList())
            {
                // Worked example with s = 0.49: a roll of 0.47 that is not under s·p is past
                // s·0.95 = 0.4655 but under s·0.99 = 0.4851, so d = 2. With perfectOnly, any roll
                // between s·p and s is a miss, and with up, levels 1–3 move one step better.
                int d = r >= s ? 4 : r < s * p ? 0 : perfectOnly ? 4 : r < s * 0.95f ? 1 : r < s * 0.99f ? 2 : 3;
                expected[up && d > 0 && d < 4 ? d - 1 : d]++;
            }
            Random.InitState(4);
            Score.Enemy_Decision_Count = new int[5];
            for (int i = 0; i < 300; i++) enemy.Enemy_NoteDecison(0.5f);
            Assert.Equal(expected, Score.Enemy_Decision_Count);
            return expected;
        }
        // The three runs check that every level occurs, that perfect-only leaves levels 1–3 empty,
        // and that the one-step shift leaves level 3 empty.
        Assert.All(Turns(false, false), n => Assert.True(n > 0));
        Assert.Equal(0, Turns(true, false).Skip(1).Take(3).Sum());
        Assert.Equal(0, Turns(false, true)[3]);

        // A miss fires the enemy's ready skill: combo break (25) at level 2 lowers the player's combo bonus.
        Brirolio.Enemy_set_skil_list = new List<string> { "25" };
        Brirolio.Enemy_set_skil_level_list = new List<string> { "2" };
        config._ScoringManager._SkillManager.Enemy_skill_gauge[0] = 0;
        Score.My_Combo_Bounus = 1.5f;
        enemy.Enemy_NoteDecison(0f);
        Assert.True(config._ScoringManager._SkillManager.Enemy_Skill_CutIN.gameObject.activeSelf);
        // The player's combo bonus falls by 0.2, from 1.5 to 1.3.
        Assert.Equal(1.3f, Score.My_Combo_Bounus, 3);
        Assert.Empty(Engine.Exceptions);
    }
}

/// <summary>
/// Each test here builds a result panel from a play that SetPlay writes into Score_DATA, without
/// playing any notes.
/// </summary>
public class PlayTestsResult : PlayTest
{
    /// <summary>
    /// Sets up a rank 5 user with 10000 money, 10 pieces, 20 of 100 experience and the given
    /// stamina out of 50, and writes an empty Brirolio_organization_1 file that the Tune test later
    /// expects to contain "101".
    /// </summary>
    static User_DATA User(int stamina)
    {
        User_DATA user = Engine.Asset<User_DATA>();
        user.user_id = "1"; user.rank = 5; user.experience = 20; user.max_experience = 100;
        user.money = 10000; user.piece = 10; user.stamina = stamina; user.max_stamina = 50;
        Save_Json.FileWrite("Brirolio_organization_1", "{\"brirolio_list\":[],\"organization\":{}}");
        return user;
    }

    [Fact]
    public void Tune_result_posts_applies_the_reply_and_runs_every_phase_then_returns_or_retries()
    {
        Hub();
        User_DATA user = User(30);
        MUSIC_DATA m = Music;
        m.now_selet_Mode = "Tune"; m.now_select_difficult = "NORMAL"; m.now_select_Music = "1"; m.now_select_stage_id = "1";
        m.Hight_score = 12000; m.loss_stamina = 10;
        Brirolio_DATA b = Brirolio;
        b.My_Brirolio_ID = "101"; b.Enemy_Brirolio_Number = 11; b.mission_grope = 0; b.mission_value = 900000;
        b.experience = 40; b.max_experience = 100;
        // A 950000 play with one index-1 judgement and a combo of 16, against mission group 0 with
        // a value of 900000; the form below carries capture "1".
        SetPlay(950000, new[] { 15, 1, 0, 0, 0 }, 16);
        ResultController result = ResultScene();
        Result_PostReqest post = Engine.Wire<Result_PostReqest>();
        post.clear = Objects(2);
        // The panel runs its phases on its own; the MAP button coming on within 60 marks the end
        // of that run.
        Assert.True(Engine.RunUntil(() => result.MAP_Button.activeSelf, 60));

        var form = Form(server, "/music/result/tune");
        Assert.Equal(("1", "11", "950000", "0"), (form["capture"], form["monster_number"], form["score"], form["rank"]));
        Assert.Equal("スコア900000点以上", post.Mission_Text.text);
        Assert.True(post.clear[0].activeSelf);
        Assert.Equal(new[] { "15", "1", "0", "0", "0" }, result.Disition.Select(t => t.text));
        Assert.Equal(("16", "950000", "950000"), (result.MaxCombo.Number.text, result.Score.text, result.HIScore.text));
        Assert.True(result.New_Best.activeSelf && result.Review[1].activeSelf && result.FULL_combo.activeSelf);
        // Money goes from 10000 to 10100, pieces from 10 to 11 and user experience from 20 to 30;
        // the creature's experience goes from 40 to 50.
        Assert.Equal(("10100", 11, 30), (result.money.text, user.piece, user.experience));
        Assert.Equal(1, result.Brirolio_Score_parent[0].transform.childCount);
        Assert.Single(Engine.Asset<Brirolio_Score_DATA>().sort_brirolio_id);
        Assert.Equal((1, 950000), (m.normal_clear_flag["1"], m.Normal_Hight_Score["1"]));
        Assert.Equal(50, b.experience);
        Assert.Contains("\"101\"", Save_Json.FileLoad("Brirolio_organization_1"));
        JsonData achievement = JsonMapper.ToObject(Save_Json.FileLoad("Achievement"));
        // Play_count[0] goes from 0 to 1, and Score_num[0] ends at 938000, which is 950000 less
        // the earlier Hight_score of 12000.
        Assert.Equal(("1", "938000"), ((string)achievement["Play_count"][0]["value"], (string)achievement["Score_num"][0]["value"]));
        Assert.Equal("{\"exp\":\"30\"}", Save_Json.FileLoad("exp"));
        Assert.True(result.Return_Button.activeSelf);
        Update_orgBrirolio org = Engine.Find<Update_orgBrirolio>();
        Unreadable("/mybrirolio/detail/index", org.post_make, org.nowLoading);
        Unreadable("/music/result/tune", post.post_make, post.nowLoading);

        returnSelectMusic back = Engine.Wire<returnSelectMusic>();
        lossStamina retry = Engine.Wire<lossStamina>();
        Engine.Find<Music_role_select_anime>().gameObject.AddComponent<AudioSource>();
        Engine.Step();
        back.ReturnSelectMusic();
        Engine.Run(1.5f);
        Assert.Equal(1242f, Engine.Find<SlideInMenu>().transform.localPosition.y);
        // Retry spends loss_stamina (30 − 10 = 20), disables its own button and leads to the Main
        // scene within 5.
        retry.Onclick();
        Assert.False(retry.transform.Find("RetryButton").GetComponent<Button>().interactable);
        Assert.Equal(20, user.stamina);
        Assert.True(Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main", 5));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Battle_result_posts_the_win_and_capture_and_shows_both_sides()
    {
        Hub();
        User_DATA user = User(30);
        MUSIC_DATA m = Music;
        m.now_selet_Mode = "Battle"; m.now_select_difficult = "HARD"; m.now_select_Music = "2"; m.now_select_stage_id = "1";
        Brirolio_DATA b = Brirolio;
        b.My_Brirolio_ID = "103"; b.Enemy_Brirolio_Number = 12; b.mission_grope = 5;
        // A battle score of 300 against 200 gives a win; the form carries win and capture as 1 and
        // rank 1 at 700000.
        SetPlay(700000, new[] { 10, 4, 1, 0, 1 }, 9);
        Score.Enemy_Decision_Count = new[] { 8, 5, 1, 1, 1 };
        Score.Enemy_Max_Combo = 6;
        Score.battle_My_Score = 300; Score.battle_Enemy_Score = 200;
        Battle_ResultController result = BattleResultScene();
        Battle_Result_PostReqest post = Engine.Wire<Battle_Result_PostReqest>();
        post.clear = Objects(2);
        Assert.True(Engine.RunUntil(() => result.MAP_Button.activeSelf, 30));

        var form = Form(server, "/music/result/battle");
        Assert.Equal(("1", "1", "12", "700000", "1"), (form["win"], form["capture"], form["monster_number"], form["score"], form["rank"]));
        Assert.Equal("バトルに勝利", post.Mission_Text.text);
        Assert.True(post.clear[0].activeSelf && result.Win.activeSelf && !result.Lose.activeSelf);
        Assert.Equal(new[] { "10", "4", "1", "0", "1" }, result.Disition.Select(t => t.text));
        Assert.Equal(new[] { "8", "5", "1", "1", "1" }, result.Enemy_Disition.Select(t => t.text));
        Assert.Equal(("9", "6", "700000"), (result.MaxCombo.Number.text, result.Enemy_MaxCombo.Number.text, result.Score.text));
        Assert.Equal(1, m.hard_clear_flag["2"]);
        Assert.Equal(("12", 1), (result.recipe_number, result.Brirolio_Score_parent.transform.childCount));
        Assert.Equal(("10100", 11), (result.money.text, user.piece));
        Assert.Equal(("20", "80/200"), (result.Brirolio_Level.text, result.Brirolio_EXP.text));
        Assert.Equal("{\"exp\":\"30\"}", Save_Json.FileLoad("exp"));
        Assert.True(result.Return_Button.activeSelf);
        Unreadable("/music/result/battle", post.post_make, post.nowLoading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Capture_needs_the_mission_of_its_group_and_battle_group_5_needs_the_win()
    {
        // Each call reloads an empty scene, runs one result panel for the given mode and mission,
        // waits for a new request to that mode's path, and returns the capture flag from it.
        int Captured(string mode, int group, int value, int[] counts, bool won = true)
        {
            Engine.LoadScene("");
            Hub();
            Music.now_selet_Mode = mode;
            Brirolio.mission_grope = group; Brirolio.mission_value = value;
            SetPlay(850000, counts, 10);
            Score.battle_My_Score = won ? 300 : 100; Score.battle_Enemy_Score = 200;
            if (mode == "Tune") { ResultScene(); Engine.Wire<Result_PostReqest>().clear = Objects(2); }
            else { BattleResultScene(); Engine.Wire<Battle_Result_PostReqest>().clear = Objects(2); }
            string path = "/music/result/" + mode.ToLower();
            // The count is taken before the wait, so a request left over from an earlier call
            // cannot satisfy it.
            int n = Requests(path);
            Assert.True(Engine.RunUntil(() => Requests(path) > n, 5));
            return int.Parse(Form(server, path)["capture"]);
        }
        int[] some = { 16, 2, 1, 0, 1 }, fullCombo = { 18, 2, 0, 0, 0 };
        foreach (string mode in new[] { "Tune", "Battle" })
        {
            // Each pair straddles a limit that lines up with this play: score 850000 for group 0,
            // max combo 10 for group 1, 80 for group 2 (16 perfect out of 20 judged, as a
            // percentage), one miss for group 3, and for group 4 a play with nothing at indices
            // 2–4 against one that has some.
            Assert.Equal((1, 0), (Captured(mode, 0, 850000, some), Captured(mode, 0, 850001, some)));
            Assert.Equal((1, 0), (Captured(mode, 1, 10, some), Captured(mode, 1, 11, some)));
            Assert.Equal((1, 0), (Captured(mode, 2, 80, some), Captured(mode, 2, 81, some)));
            Assert.Equal((1, 0), (Captured(mode, 3, 1, some), Captured(mode, 3, 0, some)));
            Assert.Equal((1, 0), (Captured(mode, 4, 0, fullCombo), Captured(mode, 4, 0, some)));
        }
        // Group 5 gives no capture in Tune; in Battle it captures on a win (300 against 200) and
        // not on a loss (100 against 200).
        Assert.Equal((0, 1, 0), (Captured("Tune", 5, 0, some), Captured("Battle", 5, 0, some), Captured("Battle", 5, 0, some, false)));
    }

    [Fact]
    public void Result_rank_rises_at_800000_and_900000_then_with_a_full_combo_then_all_perfect()
    {
        void Rank(int score, int[] counts, int maxCombo, int rank, bool full, bool perfect)
        {
            Engine.LoadScene("");
            SetPlay(score, counts, maxCombo);
            ResultController result = ResultScene();
            Engine.Step();
            result.set_rank();
            // The rank is the index of the first active Review mark, from 0 for the top mark to 4
            // for the lowest.
            Assert.Equal(rank, System.Array.FindIndex(result.Review, g => g.activeSelf));
            Assert.Equal((full, perfect), (result.FULL_combo.activeSelf, result.PERF_FULL_combo.activeSelf));
        }
        int[] broken = { 15, 2, 2, 0, 1 };
        // 799999 stays at 4 and the exact thresholds 800000 and 900000 give 3 and 2; a play with
        // nothing at indices 2–4 lifts even 700000 to 1, and all perfect at 1000000 gives 0 with
        // only the perfect badge lit.
        Rank(799999, broken, 12, 4, false, false);
        Rank(800000, broken, 12, 3, false, false);
        Rank(900000, broken, 12, 2, false, false);
        Rank(700000, new[] { 5, 15, 0, 0, 0 }, 20, 1, true, false);
        Rank(1000000, new[] { 20, 0, 0, 0, 0 }, 20, 0, false, true);
        Assert.Empty(Engine.Exceptions);
    }
}
