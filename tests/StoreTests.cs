/*
 * Runs the score list, awakening, return, item store, paid currency, present and rewarded-ad
 * screens against the in-process test server, and checks both the screen state and the requests
 * and server state that result. ScoreScene and StoreScene wire the components each group of tests
 * needs and keep them in fields. The helpers Nodes, Click and DetailShown therefore work only
 * after ScoreScene has run, and the item tests read items only after StoreScene. Tests call SignIn
 * before building a scene; the sort and return-prompt tests replace server.State.Recipes first so
 * that the list starts from their rows.
 */
using System;
using System.Linq;
using System.Text;
using GameServer;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// xUnit makes a new StoreTests for each test, so these fields never carry over between tests.
    /// </summary>
    Brirolio_Score_DATA scores;
    Make_Node_Score make;
    set_Score_data detail;
    Brirolio_score_Swich_view view;
    sort_score sort;
    Brirolio_Awake_Post awake;
    Brirolio_score_sale_Post sale;
    Brirolio_sore_lock_Post lockPost;
    Popups confirm, shortage;

    /// <summary>
    /// Reads the text of the Text component on the child at path under t; a missing child makes
    /// GetComponent run on null and throw.
    /// </summary>
    static string Text(Transform t, string path) { return t.FindChild(path).GetComponent<Text>().text; }

    // The MyBrirolio_Score scene: list, detail with its lock and return buttons, sort bar, confirm and shortage popups.
    void ScoreScene()
    {
        Hub();
        // One confirm popup is shared by the switch view and the sale post, so J41 opens it once
        // and then expects the sale to leave it closed.
        confirm = Popup("Confirm");
        shortage = Popup("Shortage");
        GameObject node = Engine.Prefab("ScoreNode");
        node.AddComponent<Button>();
        Child(node, "Image").AddComponent<Image>();
        make = Engine.Wire<Make_Node_Score>();
        make.Score_prefab = node;
        scores = make._Brirolio_Score_DATA;
        detail = make._set_Score_data;
        view = make._Swich_view;
        view._confirem_view = confirm;
        sort = Engine.Wire<sort_score>();
        sort.Sort_images = new[] { new Sprite("down"), new Sprite("up") };
        // The dropdown's change is routed to OnSort here, and Sorted relies on this when it sets
        // the dropdown's value.
        sort._Sort_Dropdown.onValueChanged.AddListener(_ => sort.OnSort());
        awake = Engine.Wire<Brirolio_Awake_Post>();
        awake.popup_less_piace = shortage;
        sale = Engine.Wire<Brirolio_score_sale_Post>();
        sale._confirem_view = confirm;
        lockPost = Engine.Wire<Brirolio_sore_lock_Post>();
        // The lock post shares the detail's lock icon and, through Set, the detail's sale button,
        // so locking and unlocking change the button the detail shows.
        lockPost.lock_Icon = detail.lock_Icon;
        Set(lockPost, "Sale_Button", Get<Button>(detail, "Menu_Sale_Button"));
        Engine.Wire<Brirolio_Score_Post>();
        // Nodes stays empty until the list request is answered, so this waits up to 5 for the
        // first node.
        Assert.True(Engine.RunUntil(() => Nodes() != "", 5));
    }

    /// <summary>
    /// Node names in hierarchy order, joined by commas; Click finds a node by the same name, so
    /// "3,2,1" means score 3 is listed first.
    /// </summary>
    string Nodes() { return string.Join(",", make.Content.transform.Cast<Transform>().Select(t => t.name)); }

    void Click(string id)
    {
        make.Content.transform.Find(id).GetComponent<Button>().onClick.Invoke();
        // Runs 1.1 after the click before the caller checks the detail.
        Engine.Run(1.1f);
    }

    /// <summary>
    /// The detail counts as shown only at x = −2208 exactly, so a position partway through its
    /// slide reads as not shown.
    /// </summary>
    bool DetailShown() { return view._detail_view.transform.localPosition.x == -2208; }

    [Fact]
    public void J39_score_list_shows_my_scores_newest_first_and_a_node_opens_its_detail()
    {
        SignIn();
        ScoreScene();

        Assert.Equal("1", server.Requests.Last(r => r.Path == "/myrecipe/mylist/index").Form["user_id"]);
        // Newest first is 3, 2, 1, with the descending sprite and the box at 3 of 50.
        Assert.Equal("3,2,1", Nodes());
        Assert.Equal("降順", sort.Sort_order_text.text);
        Assert.Equal("down", sort._ButtonImage.sprite.name);
        Assert.Equal("3/50", Engine.Find<Score_boxlimit>().boxlimit_text.text);
        Assert.Equal("12", make.Content.transform.Find("3/Image").GetComponent<Image>().sprite.name);

        Click("1");
        Assert.True(DetailShown());
        Assert.Equal("1", scores.now_select_score_id);
        Assert.Equal("Doremi", detail.Score_name.text);
        Assert.Equal("10", detail.My_piace.text);
        Assert.Equal("- 10", detail.cost_piase.text);
        Assert.Equal("5", detail.Brirolio_score.sprite.name);
        Assert.Equal("monster_detail_menu_1", detail.lock_Icon.sprite.name);
        Assert.True(Get<Button>(detail, "Menu_Sale_Button").interactable);

        Brirolio_Score_Post list = Engine.Find<Brirolio_Score_Post>();
        Unreadable("/myrecipe/mylist/index", list.post_make, list.nowLoading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J40_awakening_spends_the_pieces_plays_the_animation_gets_the_creature_and_drops_the_score()
    {
        User_DATA user = SignIn();
        ScoreScene();
        Click("1");
        detail.Awake_popup_massage();
        Assert.Equal("オトガミのかけらを10個消費して\nDoremiを演奏しますか？", detail.Awake_wards.text);
        Assert.True(detail.Awake_Button.activeSelf);
        Assert.False(detail.Sale_Button.activeSelf);

        // Awakening score 1 costs its 10 pieces, so the user's 10 drop to 0; the used request
        // names recipe 1, and that node leaves the list.
        awake.post_make();
        Assert.True(Engine.RunUntil(() => user.piece == 0, 1));
        Assert.Equal("1", server.Requests.Single(r => r.Path == "/myrecipe/mylist/used").Form["recipe_id"]);
        Assert.True(view.awake_view.activeSelf);
        Awake_anime anime = awake._Awake_anime;
        Assert.Equal("Doremi", anime.Brirolio_name.text);
        Assert.Equal("3,2", Nodes());

        // The creature request follows; once it has run, the detail has closed, the box reads 2 of
        // 50, and the server no longer holds recipe 1.
        Assert.True(Engine.RunUntil(() => Requests("/mybrirolio/get/index") == 1, 3));
        Engine.Run(0.5f);
        Assert.Equal("0", anime.My_piace.text);
        Assert.False(DetailShown());
        Assert.Equal("2/50", Engine.Find<Score_boxlimit>().boxlimit_text.text);
        get_Brirolio_Post get = anime._get_Brirolio_Post;
        Assert.Equal(server.State.Awakened["1"], get.monster_id);
        Assert.Equal("5", get.Brirolio_image.sprite.name);
        Assert.DoesNotContain(server.State.Recipes, r => r["recipe_id"] == "1");
        Unreadable("/mybrirolio/get/index", get.post_make, get.nowLoading);

        // Too few pieces left for score 3: the shortage popup, no request.
        view.Onclick_awake(false);
        Click("3");
        awake.post_make();
        Engine.Run(0.5f);
        Assert.True(IsOpen(shortage));
        Assert.Equal(1, Requests("/myrecipe/mylist/used"));

        user.piece = 50;
        Unreadable("/myrecipe/mylist/used", awake.post_make, awake.nowLoading);
        Assert.Equal(50, user.piece);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J41_a_locked_score_is_not_returned_until_unlocked_then_returning_pays_and_drops_it()
    {
        User_DATA user = SignIn();
        ScoreScene();
        Button saleButton = Get<Button>(detail, "Menu_Sale_Button");
        Click("2");
        // Score 2 comes in locked: its icon is menu_0, the sale button is off, and a sale attempt
        // sends no release request.
        Assert.Equal("monster_detail_menu_0", detail.lock_Icon.sprite.name);
        Assert.False(saleButton.interactable);
        sale.post_make();
        Engine.Run(0.5f);
        Assert.Equal(0, Requests("/myrecipe/mylist/release"));

        // lockPost toggles score 2 to protect "0", which turns the icon to menu_1 and enables the
        // shared sale button.
        lockPost.post_make();
        Engine.Run(0.5f);
        Assert.Equal("0", server.Requests.Last().Form["protect"]);
        Assert.Equal("0", scores.protect["2"]);
        Assert.Equal("monster_detail_menu_1", detail.lock_Icon.sprite.name);
        Assert.True(saleButton.interactable);

        detail.Sale_popup_massage();
        Assert.Equal("Midoを返還しますか？\n2000ゴールドを獲得します。", detail.Awake_wards.text);
        // The confirm popup is opened first; the sale's 2000 gold takes money from 10000 to 12000,
        // and score 2 leaves the list, the sort list and both maps.
        confirm.Open();
        Engine.Run(0.5f);
        sale.post_make();
        Engine.Run(1.1f);
        Assert.Equal(12000, user.money);
        Assert.Equal("3,1", Nodes());
        Assert.False(scores.rank.ContainsKey("2") || scores.protect.ContainsKey("2") || scores.sort_brirolio_id.Contains("2"));
        Assert.False(DetailShown());
        Assert.False(IsOpen(confirm));
        Assert.Equal("2/50", Engine.Find<Score_boxlimit>().boxlimit_text.text);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Store scene parts shared by the item tests; StoreScene fills them.
    /// </summary>
    Transform items;
    ItemBuyConfirmPopup_post buy;
    Popups buyPopup;

    // The store scene: item list from a scene template node, the buy popup with OK / buy / cancel, the otodama count.
    void StoreScene()
    {
        Hub();
        buy = Engine.Wire<ItemBuyConfirmPopup_post>();
        Set(buy, "ItemBuyConfirm", buyPopup = Popup("BuyConfirm"));
        // The buttons are OK, Buy and Cancel in this order, and the active-state arrays in J42
        // follow it.
        Set(buy, "Buttons", new[] { new GameObject("OK"), new GameObject("Buy"), new GameObject("Cancel") });
        ItemParametor template = Engine.Prefab<ItemParametor>("Item");
        Child(template.gameObject, "ItemIcon").AddComponent<Image>();
        ItemList_NodeMake list = Engine.Wire<ItemList_NodeMake>();
        Set(list, "ItemPrefab", template.gameObject);
        items = Get<GameObject>(list, "ItemContent").transform;
        Engine.Wire<Store_UserotodamaNum>();
        // Waits for the three items from the server, then runs one more frame.
        Assert.True(Engine.RunUntil(() => items.childCount == 3, 5));
        Engine.Step();
    }

    [Fact]
    public void J42_store_lists_items_buys_one_with_otodama_and_refuses_without_enough()
    {
        User_DATA user = SignIn();
        StoreScene();
        Transform l = items.GetChild(2);
        Assert.Equal("Stamina Drink L", Text(l, "ItemName"));
        Assert.Equal("×50", Text(l, "Price"));
        Assert.Equal("スタミナを全回復", Text(l, "ItenEffect"));
        Assert.Equal("所持数：　0", Text(l, "ItemNum"));
        Text otodama = Get<Text>(Engine.Find<Store_UserotodamaNum>(), "OtodamaNum");
        Assert.Equal("100", otodama.text);

        // This item costs 50 of the user's 100 otodama; the popup offers Buy and Cancel only, and
        // the purchase leaves 50 otodama and a count of 3.
        l.GetComponent<ItemParametor>().Onclick();
        Engine.Run(0.5f);
        Assert.True(IsOpen(buyPopup));
        Assert.Equal("オトダマ50個で\nStamina Drink L×1を購入します。", Get<Text>(buy, "ConfirmText").text);
        GameObject[] buttons = Get<GameObject[]>(buy, "Buttons");
        Assert.Equal(new[] { false, true, true }, buttons.Select(b => b.activeSelf));

        buy.post_make();
        // The purchase is followed by a fresh item index request, so the test waits for that one
        // and then runs 0.2 more for the screen.
        Assert.True(Engine.RunUntil(() => Requests("/user/item/index") == 1, 2));
        Engine.Run(0.2f);
        Assert.Equal("13", server.Requests.First(r => r.Path == "/shop/purchase/index").Form["item_id"]);
        Assert.Equal("アイテムを購入しました。", Get<Text>(buy, "ConfirmText").text);
        Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.activeSelf));
        Assert.Equal("50", otodama.text);
        Assert.Equal("所持数：　3", Text(l, "ItemNum"));

        // With 20 otodama left, item 2 is refused on the spot: only OK shows and no second
        // purchase request is sent.
        user.stone = 20;
        items.GetChild(1).GetComponent<ItemParametor>().Onclick();
        Assert.Equal("オトダマが不足しています。\nショップでオトダマを購入してください。", Get<Text>(buy, "ConfirmText").text);
        Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.activeSelf));
        Assert.Equal(1, Requests("/shop/purchase/index"));

        Unreadable("/shop/purchase/index", buy.post_make, Get<GameObject>(buy, "nowLoading"));
        Assert.Equal(20, user.stone);
        Store_getItemList_Post list = Engine.Find<Store_getItemList_Post>();
        Unreadable("/shop/item_list/index", list.post_make, Get<GameObject>(list, "nowLoading"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J43_otodama_purchase_is_unpaid_through_billing_and_only_a_success_posts_the_receipt()
    {
        User_DATA user = SignIn();
        Hub();
        StoreController store = Engine.Wire<StoreController>();
        store.infoView.SetActive(false);
        Product product = new Product { receipt = "{\"Store\":\"fake\",\"TransactionID\":\"t1\"}", transactionID = "t1" };
        product.definition.storeSpecificId = "otodama_50";
        Engine.Step();

        // The billing stand-in never pays: the button's purchase ends in the failure handler.
        store.setNum(50);
        // The failure leaves stone at 100, posts no receipt and keeps the info view hidden.
        store.PurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        Engine.Run(0.5f);
        Assert.Equal(100, user.stone);
        Assert.Equal(0, Requests("/user/purchase/verify_receipt"));
        Assert.False(store.infoView.activeSelf);

        store.PurchaseSuccesss(product);
        Assert.True(Engine.RunUntil(() => store.infoView.activeSelf, 2));
        // On success the server receives the receipt's UTF-8 bytes in Base64, and the 50 chosen by
        // setNum is added, taking stone from 100 to 150.
        Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes(product.receipt)), server.State.Receipts.Single());
        Assert.Equal(150, user.stone);
        Assert.Equal("オトダマを購入しました", store.info.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J44_presents_list_rows_and_claiming_one_rebuilds_them_and_refreshes_the_item_box()
    {
        SignIn();
        Hub();
        GameObject row = Engine.Prefab("Row");
        foreach (string n in new[] { "Subject", "Name", "Stock", "Expire" }) Child(row, n).AddComponent<Text>();
        Child(row, "Button").AddComponent<Button>();
        PresentNode presents = Engine.Wire<PresentNode>();
        presents.Present_prefab = row;
        Transform rows = presents.Content.transform;
        Assert.True(Engine.RunUntil(() => rows.childCount == 3, 5));
        Assert.Equal("ログインボーナス", Text(rows.GetChild(0), "Subject"));
        Assert.Equal("Stamina Drink S", Text(rows.GetChild(0), "Name"));
        Assert.Equal("×2", Text(rows.GetChild(0), "Stock"));

        // Claiming row 0 posts present_id 1; the list is rebuilt with two rows, the message names
        // the item, and item 11 shows a stock of 5 in ITEM_DATA.
        rows.GetChild(0).FindChild("Button").GetComponent<Button>().onClick.Invoke();
        Assert.True(Engine.RunUntil(() => rows.childCount == 2, 2));
        Engine.Run(0.2f);
        Assert.Equal("1", server.Requests.First(r => r.Path == "/user/present/receive").Form["present_id"]);
        Assert.Equal(new[] { "イベント報酬", "お詫び" }, rows.Cast<Transform>().Select(t => Text(t, "Subject")));
        Assert.Equal("Stamina Drink Sを受け取りました。", presents.message_text.text);
        ITEM_DATA box = Engine.Asset<ITEM_DATA>();
        Assert.Equal(5, box.stock[box.index.First(i => box.item_id[i] == "11")]);

        Present_PostReqest present = Engine.Find<Present_PostReqest>();
        Unreadable("/user/present/index", present.post_make, present.nowLoading);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void J45_rewarded_ad_gives_items_then_a_six_hour_cooldown_that_counts_down_and_is_read_back()
    {
        User_DATA user = SignIn();
        SelectPost hub = Hub();
        showUnity_Ads ads = Engine.Wire<showUnity_Ads>();
        Popups none = Popup("NonGetItems"), got = Popup("ItemGet");
        Set(ads, "NonGetItems", none);
        Set(Engine.Find<AdIndex_post>(), "ItemGetConfirm", got);
        Engine.Wire<CountDownTimer>();
        Engine.Step();

        // Without a finished ad outcome, nothing is posted.
        ads.ShowRewardedAd();
        Engine.Run(0.5f);
        Assert.Equal(0, Requests("/user/ad/index"));

        Advertisement.outcome = ShowResult.Finished;
        ads.ShowRewardedAd();
        Assert.True(Engine.RunUntil(() => user.leamingTime > 0, 1));
        // A finished ad sets a cooldown of 21600 s, six times 3600.
        Assert.Equal(21600, user.leamingTime);
        Assert.Equal("1", server.Requests.Single(r => r.Path == "/user/ad/index").Form["user_id"]);
        float start = Time.time;
        // Three one-second decrements, from 21600 to 21597, must fit within 2 to 3 s of game time.
        Assert.True(Engine.RunUntil(() => user.leamingTime == 21597, 4));
        Assert.InRange(Time.time - start, 2, 3);
        Assert.True(IsOpen(got));

        // During the cooldown, a third show opens the no-items popup and posts nothing.
        ads.ShowRewardedAd();
        Engine.Run(0.5f);
        Assert.True(IsOpen(none));
        Assert.Equal(1, Requests("/user/ad/index"));

        // Pausing posts no time request; resuming reads the remaining time back as 1800.
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Equal(0, Requests("/user/ad/time"));
        Engine.Broadcast("OnApplicationPause", false);
        Engine.Run(0.2f);
        Assert.Equal(1800, user.leamingTime);

        // The interval "1:02:03" becomes 3600 + 120 + 3 = 3723 seconds.
        server.State.AdInterval = "1:02:03";
        Engine.Wire<AdTime_post>();
        Engine.Run(0.2f);
        Assert.Equal(3723, user.leamingTime);
        Assert.Equal(42, hub.last_post);

        AdIndex_post index = Engine.Find<AdIndex_post>();
        Unreadable("/user/ad/index", index.post_make, Get<GameObject>(index, "nowLoading"));
        Assert.Empty(Engine.Exceptions);
    }

    static System.Collections.Generic.Dictionary<string, string> Recipe(string id, string number, string name, string rank, string cost, string date)
    {
        // Every recipe row built here starts unlocked, with protect "0".
        return State.R("recipe_id", id, "monster_number", number, "recipe_name", name, "rank", rank, "cost", cost, "protect", "0", "regdate", date);
    }

    [Fact]
    public void Scores_sort_by_date_as_text_and_by_number_and_cost_as_numbers_in_both_orders()
    {
        server.State.Recipes.Clear();
        // Number and cost order differently as text and as numbers: as text "100" < "20" < "9" and
        // "12" < "5" < "9", while as numbers the order is the other way round.
        server.State.Recipes.Add(Recipe("2", "5", "B", "0", "100", "2020-02-03 10:00:00"));
        server.State.Recipes.Add(Recipe("1", "12", "A", "0", "20", "2020-02-01 10:00:00"));
        server.State.Recipes.Add(Recipe("3", "9", "C", "0", "9", "2020-02-02 10:00:00"));
        SignIn();
        PlayerPrefs.SetInt("Sort_score_order", 1);
        ScoreScene();
        // The saved ascending date order is applied on the first visit too.
        Assert.Equal("1,3,2", Nodes());
        Assert.Equal("1,3,2", string.Join(",", scores.sort_brirolio_id));
        Assert.Equal("昇順", sort.Sort_order_text.text);

        string Sorted(int key) { sort._Sort_Dropdown.value = key; Engine.Step(); return Nodes(); }
        // Key 1 sorts by number and key 2 by cost, both as numbers: ascending number gives 2 (5),
        // 3 (9), 1 (12), and ascending cost gives 3 (9), 1 (20), 2 (100); key 0 sorts the dates.
        Assert.Equal("2,3,1", Sorted(1));
        Assert.Equal("3,1,2", Sorted(2));
        Assert.Equal("1,3,2", Sorted(0));
        // OnOrder flips to descending, which reverses each order, and both choices are saved as
        // order 0 and sort key 2.
        sort.OnOrder();
        Engine.Step();
        Assert.Equal("2,3,1", Nodes());
        Assert.Equal("2,3,1", string.Join(",", scores.sort_brirolio_id));
        Assert.Equal("1,3,2", Sorted(1));
        Assert.Equal("2,1,3", Sorted(2));
        Assert.Equal(0, PlayerPrefs.GetInt("Sort_score_order"));
        Assert.Equal(2, PlayerPrefs.GetInt("Sort_score"));

        // The saved choice (descending cost) is applied on the next visit.
        Engine.LoadScene("");
        ScoreScene();
        Assert.Equal("2,1,3", Nodes());
        Assert.Equal("down", sort._ButtonImage.sprite.name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Return_prompt_promises_gold_by_rank_and_keeps_the_last_text_for_other_ranks()
    {
        server.State.Recipes.Clear();
        // Ranks 0 to 3 each get their own recipe, named with a line break ("Score\n0") that the
        // prompt shows as a space.
        for (int rank = 0; rank < 4; rank++)
            server.State.Recipes.Add(Recipe("" + rank, "5", "Score\n" + rank, "" + rank, "10", "2020-02-0" + (rank + 1)));
        SignIn();
        ScoreScene();
        // Rank r promises (r + 1) × 1000 gold, so ranks 0, 1 and 2 get 1000, 2000 and 3000.
        for (int rank = 0; rank < 3; rank++)
        {
            detail.set_data("" + rank);
            detail.Sale_popup_massage();
            Assert.Equal("Score " + rank + "を返還しますか？\n" + (rank + 1) * 1000 + "ゴールドを獲得します。", detail.Awake_wards.text);
        }
        // Rank 3 has no text of its own, so the prompt keeps rank 2's wording.
        detail.set_data("3");
        detail.Sale_popup_massage();
        Assert.Equal("Score 2を返還しますか？\n3000ゴールドを獲得します。", detail.Awake_wards.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Item_counts_add_up_every_row_of_an_id_and_deadlines_show_month_to_minute()
    {
        SignIn();
        server.State.Items.Clear();
        // Two rows of item 11, with stock 2 and 1, add up to 3; item 12 has a single row with
        // stock 0.
        server.State.Items.Add(State.R("item_id", "11", "item_name", "S", "item_type", "1", "stock", "2", "expire_date", "2030-01-05 10:00:00"));
        server.State.Items.Add(State.R("item_id", "11", "item_name", "S", "item_type", "1", "stock", "1", "expire_date", "2030-02-06 11:00:00"));
        server.State.Items.Add(State.R("item_id", "12", "item_name", "M", "item_type", "1", "stock", "0", "expire_date", "2030-03-07 12:30:00"));
        StoreScene();
        ItemStock stock = Engine.Wire<ItemStock>();
        Engine.Find<User_itemIndex_post>().post_make();
        Engine.Run(0.2f);

        Assert.Equal(new[] { "所持数：　3", "所持数：　0", "所持数：　0" }, items.Cast<Transform>().Select(t => Text(t, "ItemNum")));
        Assert.Equal("3", Get<Text>(stock, "periodHarfItemNum").text);
        // Deadlines show as month-day hour:minute, so 2030-01-05 10:00:00 becomes 01-05 10:00;
        // item 12's deadline is shown even though its stock is 0, and its button stays disabled.
        Assert.Equal("01-05 10:00", Get<Text>(stock, "periodHarfItemDedline").text);
        Assert.Equal("03-07 12:30", Get<Text>(stock, "periodAllItemDedline").text);
        Assert.True(Get<Button>(stock, "periodHarfItemButton").interactable);
        Assert.False(Get<Button>(stock, "periodAllItemButton").interactable);
        Assert.True(Get<Button>(stock, "ItemShopButton").gameObject.activeSelf);

        // Adding item 13 with stock 4 fills the third count and hides the shop button.
        server.State.Items.Add(State.R("item_id", "13", "item_name", "L", "item_type", "1", "stock", "4", "expire_date", "2030-04-08 00:00:00"));
        Engine.Find<User_itemIndex_post>().post_make();
        Engine.Run(0.2f);
        Assert.Equal("4", Get<Text>(stock, "NonperiodAllItemNum").text);
        Assert.Equal("所持数：　4", Text(items.GetChild(2), "ItemNum"));
        Assert.False(Get<Button>(stock, "ItemShopButton").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
