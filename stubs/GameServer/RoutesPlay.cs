// Stand-in for the game's server: play-area routes (song, tune, event and battle results).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class RoutesPlay
    {
        public static void Add(Server s)
        {
            foreach (var mode in new[] { "normal", "tune", "event_stage", "battle" })
                s.Routes["/music/result/" + mode] = r => Result(s.State, r, mode);
        }

        // Reward: +100 money, +10 user exp, high score per difficulty, a clear flag for a scored (battle: won) play,
        // a recipe for a capture, partner exp for the posted monster_id.
        static JsonObject Result(State st, Request r, string mode)
        {
            var f = r.Form; var u = st.User(r);
            int score = J.I(f.G("score")), rank = J.I(f.G("rank"));
            bool won = mode != "battle" || f.G("win") == "1";
            u.Inc("money", 100); u.Inc("experience", 10);
            var reward = J.O("rank", u["rank"], "money", "100", "get_experience", "10", "experience", u["experience"], "experience_next", u["max_experience"], "life", "0", "brirolio_piece", "1");
            var m = st.Music.FirstOrDefault(x => x["music_id"] == f.G("music_id"));
            if (m != null && f.ContainsKey("rank") && rank < 3)
            {
                string d = State.D[rank];
                m[d + "_score"] = "" + Math.Max(J.I(m[d + "_score"]), score);
                if (score > 0 && won) m[d + "_clear"] = "1";
                reward["high_score"] = m[d + "_score"];
            }
            var o = J.Ok("reward", reward);
            if (f.G("capture") == "1" && won && (mode == "tune" || mode == "battle"))
                o["recipe_info"] = J.P(st.AddRecipe(f.G("monster_number")), "recipe_id", "monster_number", "rank", "cost");
            var c = st.Creature(f.G("monster_id"));
            if (c != null)
                o["partner_info"] = J.O("get_experience", "10", "experience", c.Inc("curExp", 10), "next_experience", c["nextExp"], "level", c["level"], "level_delta", "0");
            if (mode == "battle") o["new_enemy"] = J.O();
            var e = st.Event(f.G("event_id"));
            if (mode == "event_stage" && e["event_type"] == "score_match")
            {
                J.Put(reward, "point", "" + score / 100, "total_point", e.Inc("point", score / 100), "ranking", e["ranking"], "next_reward_point", e["next_reward_point"]);
                o["total_event_point_reward"] = new JsonArray();
            }
            if (mode == "event_stage" && e["event_type"] == "survival")
                o["event_data"] = J.P(e, "entry_flg", "my_rank", "stay", "count");
            return o;
        }
    }
}
