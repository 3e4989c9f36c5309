// Stand-in for the game's server: world-area routes (stages and songs, stage purchase, rankings, events, votes, stamina time).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Row = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
    public static class RoutesWorld
    {
        public static void Add(Server s)
        {
            var st = s.State;
            s.Routes["/music/select/index"] = r => J.Ok(
                "event_stage", st.Events.Select(e => Event(st, e)),
                "stage", st.Stages.Select(g => J.O("stage_id", g["stage_id"], "purchase", g["purchase"], "stage_name", g["stage_name"],
                    "music", st.Music.Where(m => m["stage_id"] == g["stage_id"]).Select(Music))),
                "campaign_info", st.Campaigns.Select(k => J.O("kind", k)));
            s.Routes["/user/purchase/stage"] = r => { st.Stages.First(g => g["stage_id"] == r.Form.G("stage_id"))["purchase"] = "1"; return J.Ok(); };
            s.Routes["/music/select/lanking"] = r => J.Ok("lanking", st.Ranking);
            s.Routes["/music/select/event_lanking"] = r =>
            {
                var e = st.Event(r.Form.G("event_id"));
                return J.Ok("lanking", st.EventRanking, "user_lanking", J.O("point", e.G("point"), "rank", e.G("ranking")));
            };
            s.Routes["/user/time/inactive"] = r => { st.Inactive = DateTime.Now; return J.Ok(); };
            s.Routes["/user/time/active"] = r => J.Ok("timestamp", st.Inactive == null ? 0 : (int)(DateTime.Now - st.Inactive.Value).TotalSeconds);
            s.Routes["/survival/register/index"] = r => { st.Event(r.Form.G("event_id"))["entry_flg"] = "registered"; return J.Ok(); };
            s.Routes["/vote/vote_list/list"] = r => J.Ok("vote_list", st.VoteList.Select(v => J.Put(J.P(v, "user_id", "user_name", "rank", "odds", "vote_flg"),
                "reward", J.O("stock", v["stock"]), "partner_info", J.O("monster_number", v["monster_number"], "rank", v["partner_rank"]))));
            s.Routes["/vote/vote_list/detail"] = r =>
            {
                var v = st.VoteList.First(x => x["user_id"] == r.Form.G("your_id"));
                return J.Ok("user_info", new[] { J.O("music_id", v["music1"], "score", v["score1"]), J.O("music_id", v["music2"], "score", v["score2"]) });
            };
            s.Routes["/vote/vote_list/index"] = r => { foreach (var v in st.VoteList) v["vote_flg"] = v["user_id"] == r.Form.G("your_id") ? "1" : "0"; return J.Ok(); };
        }

        static JsonObject Event(State st, Row e)
        {
            var o = J.P(e, "event_id", "event_type", "stage_id", "status", "stage_name");
            if (e["event_type"] == "score_match") o["user"] = J.P(e, "point", "ranking", "next_reward_point");
            if (e["event_type"] == "survival") { o["round"] = J.P(e, "round", "play", "limit", "entry_date", "result_date", "end_date"); o["user"] = J.P(e, "entry_flg", "my_rank", "stay", "count"); }
            var m = st.Music.FirstOrDefault(x => x["music_id"] == e.G("music_id"));
            if (m != null) o["music"] = J.Put(J.P(m, "game_title", "music_title", "composer"), "expert", m["expert_difficulty"], "hard", m["hard_difficulty"], "normal", m["normal_difficulty"]);
            return o;
        }

        static JsonObject Music(Row m)
        {
            var o = J.P(m, "music_id", "game_title", "music_title", "composer");
            var e = J.P(m, "monster_number", "monster_rarity", "monster_name", "encount");
            for (int k = 0; k < 3; k++)
            {
                string d = State.D[k];
                o[d] = J.O("score", m[d + "_score"], "difficulty", m[d + "_difficulty"], "clear", m[d + "_clear"], "clear_normal", m[d + "_clear_normal"], "mission_group", "1", "mission_value", "" + 1000 * (k + 1));
                e[d] = Enemy(k);
            }
            o["enemy_info"] = e;
            return o;
        }

        // Enemy level, stats and skill slots per difficulty k (slot skill "0" = empty).
        public static JsonObject Enemy(int k) => J.O("level", "" + 5 * (k + 1),
            "enemy_param", J.O("attack", "" + 100 * (k + 1), "defense", "" + 80 * (k + 1), "hp", "" + 300 * (k + 1)),
            "skill_list", J.O("slot_1", J.O("skill_id", "62", "skill_level", "" + (k + 1)), "slot_2", J.O("skill_id", "0", "skill_level", "0"), "slot_3", J.O("skill_id", "0", "skill_level", "0")));
    }
}
