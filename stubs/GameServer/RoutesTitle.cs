// Stand-in for the game's server: title-area routes (login/new account, name, login bonus, achievements, account link, serial code).
using System.Collections.Generic;

namespace GameServer
{
    public static class RoutesTitle
    {
        public static readonly string[] UserKeys = { "user_id", "common_key", "user_name", "user_code", "rank", "experience", "max_experience", "stamina", "max_stamina", "money", "stone", "piece", "box_limit" };

        public static void Add(Server s)
        {
            var st = s.State;
            s.Routes["/user/login/index"] = r =>
            {
                string id = r.Form.G("user_id"), key = r.Form.G("common_key");
                var u = id == "" && key == "" ? st.NewUser() : st.Users.GetValueOrDefault(id);
                if (u == null || u["common_key"] != key && id != "") return J.Err("ユーザーが見つかりません。");
                st.LoginUser = u["user_id"];
                return J.Ok("user_info", J.P(u, UserKeys));
            };
            s.Routes["/user/name/change"] = r => J.Ok("user_name", st.User(r)["user_name"] = r.Form.G("user_name"));
            s.Routes["/user/login_bonus/index"] = r => J.Ok("message", st.LoginBonus);
            s.Routes["/user/achievement/index"] = r => { st.Achievement = r.Form.G("achievement"); return J.Ok(); };
            s.Routes["/user/profile/link"] = r => { st.User(r)["account_type"] = r.Form.G("account_type"); return J.Ok(); };
            s.Routes["/user/serial/index"] = r => st.Serials.TryGetValue(r.Form.G("code"), out var m) ? J.Ok("message", m) : J.Err("無効なシリアルコードです。");
        }
    }
}
