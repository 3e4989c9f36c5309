// Stand-in for the game's server: store-area routes (recipes, shop, item box, presents, ads, receipts).
using System.Linq;
using Row = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
    public static class RoutesStore
    {
        public static void Add(Server s)
        {
            var st = s.State;
            s.Routes["/myrecipe/mylist/index"] = r => J.Ok("myrecipe", st.Recipes);
            s.Routes["/myrecipe/mylist/used"] = r => { st.Awaken(r.Form.G("recipe_id"), st.User(r)["user_id"]); return J.Ok(); };
            s.Routes["/myrecipe/mylist/release"] = r =>
            {
                var rc = st.Recipes.First(x => x["recipe_id"] == r.Form.G("recipe_id"));
                st.Recipes.Remove(rc);
                string money = "" + 1000 * (J.I(rc["rank"]) + 1);
                st.User(r).Inc("money", J.I(money));
                return J.Ok("money", money);
            };
            s.Routes["/myrecipe/mylist/protect"] = r => { st.Recipes.First(x => x["recipe_id"] == r.Form.G("recipe_id"))["protect"] = r.Form.G("protect"); return J.Ok(); };
            s.Routes["/shop/item_list/index"] = r => J.Ok("shop_list", st.Shop);
            s.Routes["/shop/purchase/index"] = r =>
            {
                var it = st.Shop.First(x => x["item_id"] == r.Form.G("item_id"));
                st.User(r).Inc("stone", -J.I(r.Form.G("cost")));
                Box(st, it["item_id"], it["item_name"]).Inc("stock", J.I(r.Form.G("item_num")));
                return J.Ok();
            };
            s.Routes["/user/item/index"] = r => J.Ok("item_box", st.Items);
            s.Routes["/user/item/used"] = r => { Box(st, r.Form.G("item_id"), "").Inc("stock", -J.I(r.Form.G("number"))); return J.Ok(); };
            s.Routes["/user/present/index"] = r => J.Ok("present_list", st.Presents);
            s.Routes["/user/present/receive"] = r =>
            {
                var p = st.Presents.First(x => x["present_id"] == r.Form.G("present_id"));
                st.Presents.Remove(p);
                if (st.Items.Any(x => x["item_id"] == p["item_id"])) Box(st, p["item_id"], "").Inc("stock", J.I(p["stock"]));
                return J.Ok("present_list", st.Presents, "message", p["item_name"] + "を受け取りました。");
            };
            s.Routes["/user/ad/index"] = r => J.Ok();
            s.Routes["/user/ad/time"] = r => J.Ok("interval_time", st.AdInterval);
            s.Routes["/user/purchase/verify_receipt"] = r => { st.Receipts.Add(r.Form.G("receipt")); return J.Ok(); };
        }

        // The item-box row for an item id, added with stock 0 if the box has none yet.
        static Row Box(State st, string id, string name)
        {
            var b = st.Items.FirstOrDefault(x => x["item_id"] == id);
            if (b == null) st.Items.Add(b = State.R("item_id", id, "item_name", name, "item_type", "1", "stock", "0", "expire_date", "2030-12-31 23:59:59"));
            return b;
        }
    }
}
