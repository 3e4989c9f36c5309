// Stand-in for the game's server: owned-creature routes (list, detail, lock, release, partner, upgrade, skills, album, starter).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Row = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
    public static class RoutesCreatures
    {
        static readonly string[] ListKeys = { "monster_name", "monster_id", "monster_number", "monster_moid", "monster_type", "type", "rank", "level", "attack", "defense", "hp", "protect", "regdate" };
        static readonly string[] InfoKeys = { "monster_number", "monster_name", "monster_type", "monster_mold", "monster_personal", "rank", "nextExp", "curExp", "attack", "defense", "hp", "skill_point", "flavor", "protect", "maxLv", "curLv" };

        public static void Add(Server s)
        {
            var st = s.State;
            Func<Request, JsonNode> list = r => J.Ok("mylist", st.Creatures.Select(c => J.P(c, ListKeys)));
            Func<Request, JsonNode> detail = r =>
            {
                var c = st.Creature(r.Form.G("monster_id"));
                return c == null ? J.Err("オトガミが見つかりません。") : J.Ok("brirolio_info", Info(c), "skill_list", st.Skills[c["monster_id"]]);
            };
            s.Routes["/mybrirolio/mylist/index"] = s.Routes["/myunits/mylist/index"] = list;
            s.Routes["/mybrirolio/detail/index"] = s.Routes["/myunits/detail/index"] = detail;
            s.Routes["/mybrirolio/detail/protect"] = r => { st.Creature(r.Form.G("monster_id"))["protect"] = r.Form.G("protect"); return J.Ok(); };
            s.Routes["/mybrirolio/detail/release"] = r => { st.RemoveCreature(r.Form.G("monster_id")); return J.Ok(); };
            s.Routes["/mybrirolio/detail/partner"] = r => { st.Partner = r.Form.G("monster_id"); return J.Ok(); };
            s.Routes["/mybrirolio/synthesis/estimate"] = r => Synthesis(st, r, false);
            s.Routes["/mybrirolio/synthesis/index"] = r => Synthesis(st, r, true);
            s.Routes["/mybrirolio/album/index"] = r => J.Ok("album_list", st.Creatures.Where(c => c["user_id"] == st.User(r)["user_id"])
                .GroupBy(c => c["monster_number"]).Select(g => J.P(g.First(), "monster_number", "monster_name")));
            s.Routes["/mybrirolio/skill/sp_table"] = r => J.Ok("sp_table", st.SpTable);
            s.Routes["/mybrirolio/skill/upgrade"] = r =>
            {
                var c = st.Creature(r.Form.G("monster_id"));
                var sk = st.Skills[c["monster_id"]].First(x => x["skill_id"] == r.Form.G("skill_id"));
                return J.Ok("skill_level", sk.Inc("skill_level", 1), "skill_point", c.Inc("skill_point", -J.I(r.Form.G("cost"))));
            };
            s.Routes["/mybrirolio/get/index"] = r => { var c = st.Awaken(r.Form.G("recipe_id"), st.User(r)["user_id"]); return J.Ok("monster_id", c["monster_id"], "monster_number", c["monster_number"]); };
            s.Routes["/myrecipe/tutorial/index"] = r => J.Ok("monster_id", st.NewCreature(r.Form.G("monster_number"), st.User(r)["user_id"])["monster_id"]);
        }

        static JsonObject Info(Row c) { var o = J.P(c, InfoKeys); o["curLv"] = c["level"]; return o; }

        // Each material adds a level (up to maxLv), +10 attack/defense, +20 hp, +1 SP; costs 100 money and gives 100 exp each.
        // estimate only predicts; index applies it, removes the materials and takes the posted money.
        static JsonObject Synthesis(State st, Request r, bool apply)
        {
            var c = st.Creature(r.Form.G("target_id"));
            var res = r.Form.G("resource_id").Split(',', StringSplitOptions.RemoveEmptyEntries);
            int n = res.Length;
            var t = apply ? c : new Row(c);
            t["level"] = "" + Math.Min(J.I(t["maxLv"]), J.I(t["level"]) + n);
            t.Inc("attack", 10 * n); t.Inc("defense", 10 * n); t.Inc("hp", 20 * n); t.Inc("skill_point", n);
            if (apply) { foreach (var id in res) st.RemoveCreature(id); st.User(r).Inc("money", -J.I(r.Form.G("money"))); }
            return J.Ok("brirolio_status", Info(t), "message", "", "exp", "" + 100 * n, "money", "" + 100 * n);
        }
    }
}
