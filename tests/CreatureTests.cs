/*
 * Tests the owned-creature screens against the local server after SignIn has logged in the seeded
 * user: list sorting, the detail view with its lock, partner and release rules, material upgrade,
 * skill upgrade, team slots and the album. MyBrirolio builds the scene by setting private
 * inspector fields through reflection, so that several controllers share one set of canvases,
 * parents and prefabs, and then waits until there is one list node per owned creature. View,
 * Protect and Estimate each start a request and wait for the nowLoading overlay to drop, so they
 * need MyBrirolio to have run first. Every test ends by asserting that the Engine recorded no
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Owned creatures (J33-J38): list and sort, detail, upgrade, skills, team, album.
public class CreatureTests : GameTest
{

    /// <summary>
    /// Creates n children of owner's object named name plus index, each with a new T, returned in
    /// index order; for example Many&lt;Image&gt;(detail, "skill", 3) gives skill0, skill1 and
    /// skill2.
    /// </summary>
    static T[] Many<T>(Component owner, string name, int n) where T : Component
    {
        return Enumerable.Range(0, n).Select(i => Child(owner.gameObject, name + i).AddComponent<T>()).ToArray();
    }

    /// <summary>
    /// Sprites are told apart only by name, so Sprites("level_", 6) lets assertions read level_0 to
    /// level_5.
    /// </summary>
    static Sprite[] Sprites(string name, int n) { return Enumerable.Range(0, n).Select(i => new Sprite(name + i)).ToArray(); }

    /// <summary>
    /// Joins child names in sibling order, so an assertion sees the order the sort left the nodes
    /// in, for example "104 101 102 103 105".
    /// </summary>
    static string Order(Transform parent) { return string.Join(" ", parent.Cast<Transform>().Select(t => t.name)); }

    /// <summary>
    /// Writes the team save before the scene reads it; brirolio_list has five slots, with null for
    /// an empty one.
    /// </summary>
    static void Team(string json) { Save_Json.FileWrite("Brirolio_organization_1", json); }

    /// <summary>
    /// Writes the User_icon save that names id as the partner, in the same form SetPartner is
    /// expected to write in the detail test.
    /// </summary>
    static void Partner(string id) { Save_Json.FileWrite("User_icon", "{\"image\":\"5\",\"icon\":\"5\",\"frame\":\"sprite_frame_0\",\"id\":\"" + id + "\"}"); }

    // Scene "MyBrirolio" as the inspector links it: list nodes under NodeController's object, the detail at
    // /DetailCanvas/DetailView, one upgrade canvas, list canvas and node parent shared by the scripts naming them.
    static MyBrirolioController MyBrirolio()
    {
        // Adds the Retry popup, SelectPost and Postrequests that the scene's requests go through.
        Hub();
        DetailManager detail = Engine.Wire<DetailManager>("DetailView");
        detail.transform.SetParent(new GameObject("DetailCanvas").transform, false);
        MyBrirolioController ctrl = Engine.Find<MyBrirolioController>();
        UpgradeController up = Engine.Find<UpgradeController>();
        UpgradeListController list = Engine.Find<UpgradeListController>();
        NodeController nodes = Engine.Find<NodeController>();
        // The list parent is NodeController's own object, so the nodes the controller makes are
        // the children Nodes() reads.
        Set(ctrl, "mybrirolio_node_Parent", nodes.gameObject.AddComponent<RectTransform>());
        // These copies make both scripts of each pair hold the same object, so a canvas one script
        // enables or disables is the one the other checks.
        Set(ctrl, "upgrade_node_Parent", Get<RectTransform>(list, "upgrade_node_Parent"));
        Set(list, "upgradeCanvas", Get<Canvas>(up, "upgradeCanvas"));
        Set(list, "upgradeListCanvas", Get<Canvas>(up, "upgradeListCanvas"));
        Set(up, "menuCanvas", Get<Canvas>(detail, "menuCanvas"));
        Set(up, "o_detailCanvas", Get<Canvas>(detail, "detailCanvas"));
        // Fixed confirm texts let the upgrade test tell which one upgrade_confirm_view chose.
        Set(up, "confirm_normal", "normal");
        Set(up, "confirm_rea", "rare");
        // Two slots, each with a Brirolio_Image child, match the material limit of two set next.
        Set(up, "node_list", Many<RectTransform>(up, "slot", 2).Select(s => { Child(s.gameObject, "Brirolio_Image").AddComponent<Image>(); return s; }).ToList());
        Set(list, "max_count", 2);

        // The placeholder prefab is destroyed and replaced by a Node prefab that carries the
        // image, frame and Value parts the list fills.
        UnityEngine.Object.Destroy(Get<RectTransform>(nodes, "prefab").gameObject);
        NodeInfo node = Engine.Prefab<NodeInfo>("Node");
        Set(nodes, "prefab", Parts(node.gameObject));
        ResourceInfo material = Engine.Prefab<ResourceInfo>("Material");
        // Material nodes start unchosen, with the blocking image hidden, so every material is open
        // to be picked.
        material.gameObject.AddComponent<Toggle>().isOn = false;
        Get<Image>(material, "disabled_img").enabled = false;
        Set(list, "prefab", Parts(material.gameObject));

        BrirolioSort sort = Engine.Find<BrirolioSort>();
        // Index 0 is the descending sprite and 1 the ascending one; a saved order of 1 shows
        // "asc".
        sort.Sort_images = new[] { new Sprite("desc"), new Sprite("asc") };
        // The stub Dropdown fires only when its value actually changes, so re-sorting on a field
        // change comes from these listeners.
        Get<Dropdown>(ctrl, "m_dropdown").onValueChanged.AddListener(v => sort.DoSortObject());
        Get<Dropdown>(list, "m_dropdown").onValueChanged.AddListener(v => sort.DoSortObject());
        detail.Skill_icons = Many<Image>(detail, "skill", 3);
        detail.Skill_level = Many<Image>(detail, "skill_level", 3);
        detail.Skill_level_sprite = Sprites("level_", 6);
        // With a maximum of 100 the gauge value reads as a percentage of the level's experience.
        detail.gauge_exp.maxValue = 100;
        Get<Button>(detail, "b_Protect").gameObject.AddComponent<Image>();
        Set(detail, "s_Lock", new Sprite("lock"));
        Set(detail, "s_UnLock", new Sprite("unlock"));
        // Waits up to 5 seconds until there is at least one node and exactly one per creature in
        // ResourceManager, failing the test otherwise; the further tenth of a second lets any
        // pending frame work run.
        Assert.True(Engine.RunUntil(() => nodes.transform.childCount == Engine.Find<ResourceManager>().my_brirolio_list.Count && nodes.transform.childCount > 0, 5));
        Engine.Run(0.1f);
        return ctrl;
    }

    /// <summary>
    /// Gives a prefab the root Image (creature picture), the frame Image and the Value Text that
    /// each list node shows, and returns its RectTransform.
    /// </summary>
    static RectTransform Parts(GameObject node)
    {
        node.AddComponent<Image>();
        Child(node, "frame").AddComponent<Image>();
        Child(node, "Value").AddComponent<Text>();
        return (RectTransform)node.transform;
    }

    static Transform Nodes() { return Engine.Find<NodeController>().transform; }

    static DetailManager View(string id)
    {
        DetailManager detail = Engine.Find<DetailManager>();
        // Opens the detail through the node itself, as a tap on it would, then waits for the
        // detail request to finish.
        Nodes().Find(id).GetComponent<NodeInfo>().ViewDetail();
        Assert.True(Engine.RunUntil(() => !Engine.Find<MyBrirolioController>().nowLoading.activeSelf, 5));
        return detail;
    }

    /// <summary>
    /// Release is allowed exactly when the b_Escape button is interactable.
    /// </summary>
    static bool Releasable(DetailManager d) { return Get<Button>(d, "b_Escape").interactable; }

    static void Protect(DetailManager d)
    {
        // Each call toggles the lock and waits for the server round trip, so two calls return to
        // the starting state.
        d.changeProtect();
        Assert.True(Engine.RunUntil(() => !Engine.Find<MyBrirolioController>().nowLoading.activeSelf, 5));
    }

    [Fact]
    public void List_shows_a_node_per_creature_in_the_saved_sort()
    {
        SignIn();
        // Saves LEVEL as the sort field and 1 (ascending) as the order before the scene opens, so
        // the list must open already sorted that way.
        PlayerPrefs.SetInt("MyBrirolio", (int)SortType.LEVEL);
        PlayerPrefs.SetInt("Sort_Mybrirolio_order", 1);
        MyBrirolio();

        Assert.Equal("104 101 102 103 105", Order(Nodes()));
        Transform node = Nodes().Find("105");
        Assert.Equal("sprite_frame_3", node.Find("frame").GetComponent<Image>().sprite.name);
        Assert.Equal("12", node.GetComponent<Image>().sprite.name);
        Assert.Equal("30", node.Find("Value").GetComponent<Text>().text);
        BrirolioSort sort = Engine.Find<BrirolioSort>();
        Assert.Equal("昇順", sort.Menu_Sort_order_text.text);
        Assert.Equal("asc", sort.Menu_ButtonImage.sprite.name);
        // Building the list costs exactly one list request.
        Assert.Equal(1, Requests("/mybrirolio/mylist/index"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Sort_orders_by_each_field_in_both_directions_and_saves_them()
    {
        SignIn();
        // Each override gives one field a clear leader; for example 104 with attack 999 comes
        // first in the attack order.
        server.State.Creature("101")["regdate"] = "2021-01-01 10:00:00";
        server.State.Creature("104")["attack"] = "999";
        server.State.Creature("101")["defense"] = "999";
        server.State.Creature("102")["hp"] = "999";
        PlayerPrefs.SetInt("Sort_Mybrirolio_order", 1);
        MyBrirolioController ctrl = MyBrirolio();
        BrirolioSort sort = Engine.Find<BrirolioSort>();
        Dropdown dropdown = Get<Dropdown>(ctrl, "m_dropdown");
        // Descending order per field: regdate, level, attack, defense, hp, monster_number, type then number.
        string[] desc = { "101 105 104 103 102", "105 103 102 101 104", "104 105 103 102 101", "101 105 103 102 104",
            "102 105 103 101 104", "105 104 103 102 101", "103 101 102 105 104" };
        // The text creature 105's Value node shows for each field, empty for fields that show no
        // value; for level it is "30".
        string[] value = { "", "30", "300", "250", "800", "", "" };
        // The ascending order is the descending one reversed, for example "101 105 104 103 102"
        // becomes "102 103 104 105 101".
        Func<string, string> reverse = s => string.Join(" ", s.Split(' ').Reverse());

        // Opening with the saved field unchanged (registration date, ascending) sorts too.
        Assert.Equal(reverse(desc[0]), Order(Nodes()));
        for (int f = 0; f < desc.Length; f++)
        {
            // If the dropdown already holds f, no listener fires, so the sort the assertions see
            // comes from OnOrder.
            dropdown.value = f;
            // The first OnOrder flips the saved ascending order to descending (saved as 0); the
            // second flips it back (saved as 1), and the field index is saved as well.
            sort.OnOrder();
            Assert.Equal(desc[f], Order(Nodes()));
            Assert.Equal(0, PlayerPrefs.GetInt("Sort_Mybrirolio_order"));
            sort.OnOrder();
            Assert.Equal(reverse(desc[f]), Order(Nodes()));
            Assert.Equal(1, PlayerPrefs.GetInt("Sort_Mybrirolio_order"));
            Assert.Equal(f, PlayerPrefs.GetInt("MyBrirolio"));
            Assert.Equal(value[f], Nodes().Find("105/Value").GetComponent<Text>().text);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Detail_shows_the_creature_then_locks_sets_partner_and_releases()
    {
        SignIn();
        MyBrirolio();
        DetailManager d = View("101");

        Assert.True(Get<Canvas>(d, "detailCanvas").enabled);
        Assert.Equal("Doremi", d.t_Name.text);
        Assert.Equal("10 / 30", d.t_Level.text);
        Assert.Equal("120", d.t_ATK.text);
        Assert.Equal("5", d.t_SP.text);
        Assert.Equal("SOPRANO", d.t_type.text);
        // SOPRANO is drawn in the colour (255, 64, 129) on the 0 to 255 scale.
        Assert.Equal(new Color(1f, 64f / 255, 129f / 255), d.t_type.color);
        // Expects 40 / 140 × 100, about 28.571, compared to three decimal places.
        Assert.Equal(40f / 140 * 100, d.gauge_exp.value, 3);
        Assert.Equal("skill_62", d.Skill_icons[0].sprite.name);
        Assert.Equal("level_1", d.Skill_level[1].sprite.name);
        // The third slot shows skill_0 with its level image turned off.
        Assert.Equal("skill_0", d.Skill_icons[2].sprite.name);
        Assert.False(d.Skill_level[2].enabled);
        Assert.True(Releasable(d));

        // Locking stores "2" on the server, shows the lock sprite and refuses release; unlocking
        // gives "0" locally and allows release again.
        Protect(d);
        Assert.Equal("2", server.State.Creature("101")["protect"]);
        Assert.Equal("lock", Get<Button>(d, "b_Protect").GetComponent<Image>().sprite.name);
        Assert.False(Releasable(d));
        Protect(d);
        Assert.Equal("0", Engine.Find<ResourceManager>().my_brirolio_list["101"].protect);
        Assert.True(Releasable(d));

        // Setting the partner writes User_icon locally and on the server, and the partner can no
        // longer be released.
        d.SetPartner();
        Engine.Run(0.1f);
        Assert.Equal("{\"image\":\"5\",\"icon\":\"5\",\"frame\":\"sprite_frame_0\",\"id\":\"101\"}", Save_Json.FileLoad("User_icon"));
        Assert.Equal("101", server.State.Partner);
        Assert.False(Releasable(d));

        // Release waits for ReleaseView and then one more frame before the node, the server record
        // and the local entry are gone, leaving four of five creatures.
        d = View("104");
        d.releaseBrirolio();
        Assert.True(Engine.RunUntil(() => Get<GameObject>(d, "ReleaseView").activeSelf, 5));
        Engine.Step();
        Assert.Null(Nodes().Find("104"));
        Assert.Null(server.State.Creature("104"));
        Assert.Equal(4, Engine.Find<ResourceManager>().my_brirolio_list.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Release_is_refused_for_locked_team_partner_and_last_creatures()
    {
        SignIn();
        // 103 sits in the team and 101 is the partner before the scene loads.
        Team("{\"brirolio_list\":[\"103\",null,null,null,null],\"organization\":{}}");
        Partner("101");
        MyBrirolio();

        Assert.True(Releasable(View("104")));
        // A team member is refused, and 102 is refused until Protect toggles its lock.
        Assert.False(Releasable(View("103")));
        DetailManager d = View("102");
        Assert.False(Releasable(d));
        Protect(d);
        Assert.True(Releasable(d));
        // Unlocking the partner keeps it from release.
        d = View("101");
        Assert.False(Releasable(d));
        Protect(d);
        Protect(d);
        Assert.False(Releasable(d));

        // Reloads the scene with only 104 left on the server; a sole creature may not be released.
        Engine.LoadScene("");
        server.State.Creatures.RemoveAll(c => c["monster_id"] != "104");
        MyBrirolio();
        Assert.False(Releasable(View("104")));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// The Toggle on the material node for id; setting it on the stub fires the list's listener
    /// only when the value changes.
    /// </summary>
    static Toggle Material(string id) { return Engine.Find<UpgradeListController>().resource_list[id].GetComponent<Toggle>(); }

    static void Estimate()
    {
        // Asks the server to estimate the upgrade with the chosen materials and waits for the
        // reply.
        Engine.Find<UpgradeListController>().prePostEstimation();
        Assert.True(Engine.RunUntil(() => !Engine.Find<MyBrirolioController>().nowLoading.activeSelf, 5));
    }

    [Fact]
    public void Upgrade_consumes_the_chosen_material_and_refreshes_the_detail()
    {
        User_DATA user = SignIn();
        // With 105 in the team, 103 as partner and 101 the one upgraded, the material list offers
        // only 104.
        Team("{\"brirolio_list\":[\"105\",null,null,null,null],\"organization\":{}}");
        Partner("103");
        MyBrirolio();
        DetailManager d = View("101");
        UpgradeController up = Engine.Find<UpgradeController>();
        UpgradeListController list = Engine.Find<UpgradeListController>();

        // ViewUpgrade swaps the detail canvas for the upgrade canvas, and to_UpgradeList then
        // opens the material list.
        d.ViewUpgrade();
        Assert.True(Get<Canvas>(up, "upgradeCanvas").enabled);
        Assert.False(Get<Canvas>(d, "detailCanvas").enabled);
        Assert.Equal(new[] { "104" }, list.resource_list.Keys);
        up.to_UpgradeList();
        Assert.True(Get<Canvas>(up, "upgradeListCanvas").enabled);
        Material("104").isOn = true;
        Estimate();

        Assert.True(Get<Canvas>(up, "upgradeCanvas").enabled);
        Assert.False(Get<Canvas>(up, "upgradeListCanvas").enabled);
        // The estimate shows the cost as -100 and the next values, ATK 130 and level 11/30, and
        // enables confirm.
        Assert.Equal("-100", Get<Text>(up, "text_money").text);
        Assert.Equal("130", Get<Text>(up, "nextATK").text);
        Assert.Equal("11/30", Get<Text>(up, "nextLv").text);
        Assert.True(Get<Button>(up, "button_confirm").interactable);
        up.upgrade_confirm_view();
        Assert.Equal("normal", Get<Text>(up, "text_confirm").text);

        // After the request, one more frame starts the animation view.
        up.Upgrade();
        Assert.True(Engine.RunUntil(() => !Engine.Find<MyBrirolioController>().nowLoading.activeSelf, 5));
        Engine.Step();
        Assert.True(Get<GameObject>(Engine.Find<UpgradeAnimation>(), "animation_view").activeSelf);
        // The synthesis request names the consumed material, which then disappears from the
        // server, the list and the material choices.
        Assert.Equal("104", server.Requests.Last(r => r.Path == "/mybrirolio/synthesis/index").Form["resource_id"]);
        Assert.Null(server.State.Creature("104"));
        Assert.Null(Nodes().Find("104"));
        Assert.Empty(list.resource_list);
        // The 100 shown in the estimate is taken from the user's money.
        Assert.Equal(9900, user.money);
        Assert.Equal("11 / 30", d.t_Level.text);
        Assert.Equal("130", d.t_ATK.text);
        Assert.Equal("11", Engine.Find<ResourceManager>().my_brirolio_list["101"].level);
        // The gauge expects the same 40 / 140 share after the level-up.
        Assert.Equal(40f / 140 * 100, d.gauge_exp.value, 3);
        // After 2.5 seconds the upgrade animation has closed.
        Engine.Run(2.5f);
        Assert.False(Get<GameObject>(Engine.Find<UpgradeAnimation>(), "animation_view").activeSelf);

        up.ret_to_o_detail();
        Assert.True(Get<Canvas>(d, "detailCanvas").enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Material_choice_stops_at_the_limit_and_frees_the_rest_below_it()
    {
        SignIn();
        MyBrirolio();
        View("101").ViewUpgrade();
        UpgradeController up = Engine.Find<UpgradeController>();
        UpgradeListController list = Engine.Find<UpgradeListController>();
        // A material counts as open when its Toggle is interactable and its blocking image is
        // hidden.
        Func<string, bool> open = id => Material(id).interactable && !Get<Image>(list.resource_list[id].GetComponent<ResourceInfo>(), "disabled_img").enabled;

        Assert.Equal(new[] { "103", "104", "105" }, list.resource_list.Keys.OrderBy(k => k));
        up.to_UpgradeList();
        Material("103").isOn = true;
        // Below the limit of two, the other materials stay open.
        Assert.True(open("104") && open("105"));
        Material("105").isOn = true;
        // At the limit the unchosen 104 closes, while both chosen ones stay open so either can be
        // unchosen.
        Assert.False(open("104"));
        Assert.True(open("103") && open("105"));
        Estimate();
        // The estimate request lists the chosen ids joined by commas.
        Assert.Equal("103,105", server.Requests.Last(r => r.Path == "/mybrirolio/synthesis/estimate").Form["resource_id"]);

        // Reopening with the same two chosen counts them once: freeing one frees the rest.
        up.to_UpgradeList();
        Assert.False(open("104"));
        // Dropping below the limit reopens every material; choosing 104 reaches the limit again
        // and closes 103.
        Material("103").isOn = false;
        Assert.True(open("103") && open("104") && open("105"));
        Material("104").isOn = true;
        Assert.False(open("103"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Skill_upgrade_spends_SP_from_the_table_and_stops_at_max_level()
    {
        SignIn();
        // Costs by current level: going from level 1 to 2 costs 1, and each later step costs 9.
        server.State.SpTable = new List<string> { "1", "9", "9", "9", "9" };
        Skill_DATA skills = Engine.Asset<Skill_DATA>();
        foreach (string id in new[] { "62", "63" })
        {
            skills.skill_name[id] = "Skill" + id;
            skills.content[id] = "Effect" + id;
            skills.skill_time[id] = 50;
        }
        // Skill 62 can rise to level 5, while 63 is capped at 1 and so is already at its maximum.
        skills.level_max["62"] = "5";
        skills.level_max["63"] = "1";
        MyBrirolio();
        Skill_upgrade_post upgrade = Engine.Wire<Skill_upgrade_post>();
        // The SP table post is wired before View, and the wait on the table's count covers its
        // request.
        Engine.Wire<sp_table_post>();
        set_skill_detail panel = upgrade._set_skill_detail;
        panel.Skill_icon = Many<Image>(panel, "icon", 3);
        panel.Skill_level = Many<Text>(panel, "level", 3);
        panel.Skill_level_icon = Many<Image>(panel, "level_icon", 3);
        panel.Skill_content = Many<Text>(panel, "content", 3);
        panel.Slill_time = Many<Text>(panel, "time", 3);
        panel.Skill_level_sprite = Sprites("level_", 6);
        panel.set_skill_Confirm_view.SetActive(false);
        DetailManager d = View("101");
        Assert.True(Engine.RunUntil(() => skills.skill_level_up_table.Count == 5, 5));
        Assert.Equal(9, skills.skill_level_up_table[1]);

        // Choosing skill 0 shows a cost of -1 from the table, and the button is enabled because
        // the creature has 5 SP.
        panel.OnClick(0);
        Assert.Equal("Skill62", panel.Skill_name.text);
        Assert.Equal("Lv 2", panel.Skill_level[1].text);
        Assert.Equal("4.0秒", panel.Slill_time[0].text);
        Assert.Equal("-1", panel.Skill_Cost.text);
        Assert.True(panel.Skill_Upgrade_Button.interactable);
        panel.OnClickSkill(0);
        Assert.True(panel.set_skill_Confirm_view.activeSelf);

        // An unreadable reply must drop the overlay and leave the skill at level 1.
        Unreadable("/mybrirolio/skill/upgrade", upgrade.post_make, upgrade.nowLoading);
        Assert.Equal("1", d._API_Detail.skill_list[0].skill_level);
        // A real upgrade sends cost 1, raises the skill to level 2 and lowers SP from 5 to 4; the
        // next cost of 9 exceeds that, so the button turns off.
        upgrade.post_make();
        Assert.True(Engine.RunUntil(() => !upgrade.nowLoading.activeSelf, 5));
        Assert.Equal("1", server.Requests.Last(r => r.Path == "/mybrirolio/skill/upgrade").Form["cost"]);
        Assert.Equal("2", d._API_Detail.skill_list[0].skill_level);
        Assert.Equal("4", d.t_SP.text);
        Assert.Equal("level_2", d.Skill_level[0].sprite.name);
        Assert.Equal("Lv 2", panel.Skill_level[0].text);
        Assert.Equal("-9", panel.Skill_Cost.text);
        Assert.False(panel.Skill_Upgrade_Button.interactable);

        // Skill 63 is at its maximum: the message shows, the cost reads "-" and the button stays
        // off.
        panel.OnClick(1);
        Assert.Equal("スキルレベルが最大になりました。", panel.confirm.text);
        Assert.Equal("-", panel.Skill_Cost.text);
        Assert.False(panel.Skill_Upgrade_Button.interactable);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Team_slot_takes_a_picked_creature_empties_on_the_same_one_and_saves()
    {
        SignIn();
        // Slot 0 holds 101 together with its saved organization entry; the other four slots are
        // empty.
        Team("{\"brirolio_list\":[\"101\",null,null,null,null],\"organization\":{\"101\":{\"result\":0,\"brirolio_info\":{\"monster_number\":\"5\",\"rank\":\"0\",\"curLv\":\"10\"},\"skill_list\":[]}}}");
        Hub();
        Select_organization org = Engine.Wire<Select_organization>();
        org.Avater = Many<Image>(org, "avater", 5);
        org.Frame = Many<Image>(org, "frame", 5);
        org.Level = Many<Text>(org, "level", 5);
        get_brirolio_list_post list = Engine.Find<get_brirolio_list_post>();
        list.Sort_images = new[] { new Sprite("desc"), new Sprite("asc") };
        NodeID unit = Engine.Prefab<NodeID>("Unit");
        unit.gameObject.AddComponent<Image>();
        Child(unit.gameObject, "Avater").AddComponent<Image>();
        Child(unit.gameObject, "Checked_Image").AddComponent<Image>();
        Child(unit.gameObject, "value").AddComponent<Text>();
        list.node_prefab = unit.gameObject;
        // Node_id values of the unit list in the order they sit under Content.
        Func<string> units = () => string.Join(" ", list.Content.transform.Cast<Transform>().Select(t => t.GetComponent<NodeID>().Node_id));
        Func<string, NodeID> node = id => list.Content.transform.Cast<Transform>().Select(t => t.GetComponent<NodeID>()).First(n => n.Node_id == id);
        // Waits for the unit list request, then a tenth of a second more so the slots are filled.
        Assert.True(Engine.RunUntil(() => !list.nowLoading.activeSelf, 5));
        Engine.Run(0.1f);

        Assert.Equal("10", org.Level[0].text);
        Assert.Equal("sprite_frame_0", org.Frame[0].sprite.name);
        Assert.Equal("5", org.Avater[0].sprite.name);
        // An empty slot shows "-" and a sprite named "null".
        Assert.Equal("-", org.Level[1].text);
        Assert.Equal("null", org.Avater[1].sprite.name);

        // Opening slot 1 lists the candidates in descending order; OnOrder plus one frame flips
        // them to ascending and saves order 1.
        org.Onclick(1);
        Assert.Equal("105 104 103 102", units());
        list.OnOrder();
        Engine.Step();
        Assert.Equal("102 103 104 105", units());
        Assert.Equal(1, PlayerPrefs.GetInt("Sort_org_order"));
        // Picking 103 fills slot 1 (level 20), and save writes both the list and 103's
        // organization entry.
        node("103").Onclick();
        Assert.True(Engine.RunUntil(() => org.OrganizationView.activeSelf, 5));
        Assert.Equal("20", org.Level[1].text);
        org.save();
        Organization saved = JsonMapper.ToObject<Organization>(Save_Json.FileLoad("Brirolio_organization_1"));
        Assert.Equal(new[] { "101", "103", null, null, null }, saved.brirolio_list);
        Assert.Equal("Solla", saved.organization["103"].brirolio_info.monster_name);

        // Reopening slot 1 puts its current 103 first and checked; picking it again empties the
        // slot.
        org.Onclick(1);
        Engine.Step();
        Assert.Equal("103 102 104 105", units());
        Assert.True(list.Content.transform.GetChild(0).Find("Checked_Image").GetComponent<Image>().enabled);
        node("103").Onclick();
        Assert.Null(org.data.brirolio_list[1]);
        Assert.Equal("-", org.Level[1].text);

        // Unreadable replies to both requests must drop their overlays and leave the slot empty.
        Unreadable("/myunits/mylist/index", list.post_make, list.nowLoading);
        Unreadable("/myunits/detail/index", org.post_make, org.nowLoading);
        Assert.Null(org.data.brirolio_list[1]);
        Assert.Empty(Engine.Exceptions);
    }

    // The Album scene shows the user's own creatures, one node per species; a failed request is sent again by Retry.
    [Fact]
    public void Album_scene_shows_one_node_per_species_and_retry_fills_it()
    {
        Dictionary<string, string> user = server.State.NewUser();
        // Three creatures but only two species, since two are number 5.
        foreach (string number in new[] { "5", "12", "5" }) server.State.NewCreature(number, user["user_id"]);
        Engine.Asset<User_DATA>().user_id = user["user_id"];
        AlbumController album = null;
        // The scene builder runs on each load, so each load gets a new hub, node prefab and
        // controller, and the hub's _AlbumController lets it retry.
        Engine.RegisterScene("Album", () =>
        {
            SelectPost hub = Hub();
            GameObject node = Engine.Prefab("AlbumNode");
            Child(node, "Image").AddComponent<Image>();
            Child(node, "Name").AddComponent<Text>();
            album = Engine.Wire<AlbumController>();
            album.Album_prefab = node;
            hub._AlbumController = album;
        });
        // A 503 reply opens the Retry popup, drops the overlay and leaves no nodes.
        server.Fail("/mybrirolio/album/index", 503);
        Engine.LoadScene("Album");
        Engine.Run(0.5f);
        Assert.True(IsOpen(Engine.Find<Popups>()));
        Assert.False(album.nowLoading.activeSelf);
        Assert.Equal(0, album.Content.transform.childCount);

        // Retry sends the request again; each node is named by species number and shows its name
        // and sprite.
        album._SelectPost.retry();
        Assert.True(Engine.RunUntil(() => !album.nowLoading.activeSelf, 5));
        Engine.Run(0.1f);
        Func<string> nodes = () => string.Join(" ", album.Content.transform.Cast<Transform>().Select(t =>
            t.name + ":" + t.FindChild("Name").GetComponent<Text>().text + ":" + t.FindChild("Image").GetComponent<Image>().sprite.name));
        Assert.Equal("5:Doremi:5 12:Bassa:12", nodes());
        // Loading the scene again still gives the same two nodes.
        Engine.LoadScene("Album");
        Assert.True(Engine.RunUntil(() => !album.nowLoading.activeSelf, 5));
        Assert.Equal("5:Doremi:5 12:Bassa:12", nodes());
        Assert.Empty(Engine.Exceptions);
    }
}
