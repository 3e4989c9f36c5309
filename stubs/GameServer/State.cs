// Stand-in for the game's server: the small in-memory data set the routes read and change (all values strings).
using System;
using System.Collections.Generic;
using System.Linq;
using Row = System.Collections.Generic.Dictionary<string, string>;

namespace GameServer
{
    public class State
    {
        public static readonly string[] D = { "normal", "hard", "expert" };
        public Dictionary<string, Row> Users = new Dictionary<string, Row>();
        public string LoginUser = "1";
        public int NextId = 200;
        public List<Row> Stages = new List<Row>(), Music = new List<Row>(), Events = new List<Row>();
        public List<string> Campaigns = new List<string>();
        public List<Row> Ranking = new List<Row>(), EventRanking = new List<Row>(), VoteList = new List<Row>();
        public List<Row> Creatures = new List<Row>();
        public Dictionary<string, List<Row>> Skills = new Dictionary<string, List<Row>>();
        public List<string> SpTable = Enumerable.Range(1, 10).Select(i => "" + i).ToList();
        public List<Row> Recipes = new List<Row>(), Items = new List<Row>(), Shop = new List<Row>(), Presents = new List<Row>();
        public Dictionary<string, string> Awakened = new Dictionary<string, string>();
        public Dictionary<string, string> Serials = new Dictionary<string, string> { ["GIFT2024"] = "シリアルコードを受け付けました。" };
        public List<string> Receipts = new List<string>();
        public string Partner, Achievement, LoginBonus = "ログインボーナス：オトダマ×5", AdInterval = "0:30:00";
        public DateTime? Inactive;

        public static Row R(params string[] kv) { var r = new Row(); for (int i = 0; i < kv.Length; i += 2) r[kv[i]] = kv[i + 1]; return r; }

        public State()
        {
            Users["1"] = R("user_id", "1", "common_key", "key1", "user_name", "Player1", "user_code", "100000001", "rank", "5", "experience", "20", "max_experience", "100",
                "stamina", "30", "max_stamina", "50", "money", "10000", "stone", "100", "piece", "10", "box_limit", "50");
            for (int s = 1; s <= 2; s++)
                Stages.Add(R("stage_id", "" + s, "stage_name", "Stage " + s, "purchase", s == 1 ? "1" : "0"));
            for (int m = 1; m <= 10; m++)
            {
                var row = R("music_id", "" + m, "stage_id", "" + ((m - 1) / 5 + 1), "game_title", "song" + m.ToString("00"), "music_title", "Music " + m.ToString("00"), "composer", "Composer " + (char)('A' + (m - 1) % 3),
                    "monster_number", "" + (m + 10), "monster_name", "Enemy" + (m + 10), "monster_rarity", "" + (m - 1) % 4, "encount", m <= 2 ? "1" : "0");
                for (int k = 0; k < 3; k++)
                {
                    row[D[k] + "_difficulty"] = "" + (3 * k + 2 + m % 3);
                    row[D[k] + "_score"] = m == 1 && k == 0 ? "12000" : "0";
                    row[D[k] + "_clear"] = m == 1 && k == 0 ? "1" : "0";
                    row[D[k] + "_clear_normal"] = "0";
                }
                Music.Add(row);
            }
            Events.Add(R("event_id", "1", "event_type", "score_match", "stage_id", "100", "status", "0", "stage_name", "Event Stage", "music_id", "3",
                "point", "120", "ranking", "3", "next_reward_point", "200",
                "round", "1", "play", "0", "limit", "3", "entry_date", "2030-01-01 00:00:00", "result_date", "2030-01-08 00:00:00", "end_date", "2030-01-15 00:00:00",
                "entry_flg", "unregistered", "my_rank", "5", "stay", "1", "count", "0"));
            Ranking.Add(R("user_id", "11", "user_name", "Alice", "score", "98000", "rank", "1", "partner_brirolio_number", "5", "rarity", "3"));
            Ranking.Add(R("user_id", "12", "user_name", "Bob", "score", "85000", "rank", "2", "partner_brirolio_number", "6", "rarity", "1"));
            Ranking.Add(R("user_id", "1", "user_name", "Player1", "score", "12000", "rank", "3", "partner_brirolio_number", "7", "rarity", "0"));
            EventRanking.Add(R("rank", "1", "user_name", "Alice", "point", "900", "partner_brirolio_number", "5", "rarity", "3"));
            EventRanking.Add(R("rank", "2", "user_name", "Bob", "point", "400", "partner_brirolio_number", "6", "rarity", "2"));
            EventRanking.Add(R("rank", "3", "user_name", "Player1", "point", "120", "partner_brirolio_number", "", "rarity", ""));
            VoteList.Add(R("user_id", "11", "user_name", "Alice", "rank", "1", "odds", "60.5", "vote_flg", "0", "stock", "10", "monster_number", "5", "partner_rank", "3", "music1", "1", "score1", "98000", "music2", "2", "score2", "91000"));
            VoteList.Add(R("user_id", "12", "user_name", "Bob", "rank", "2", "odds", "39.5", "vote_flg", "0", "stock", "5", "monster_number", "6", "partner_rank", "1", "music1", "3", "score1", "85000", "music2", "4", "score2", "80000"));

            AddCreature("101", "5", "Doremi", "2", "0", "10", "30", "120", "80", "300", "5", "40", "100", "0", "2020-01-01 10:00:00", "62", "1", "63", "1");
            AddCreature("102", "6", "Fara", "1", "1", "15", "40", "150", "110", "420", "8", "10", "150", "2", "2020-01-02 10:00:00", "64", "2");
            AddCreature("103", "7", "Solla", "3", "2", "20", "50", "200", "140", "500", "12", "70", "200", "0", "2020-01-03 10:00:00", "65", "1", "66", "1", "67", "1");
            AddCreature("104", "8", "Tiddo", "0", "0", "1", "30", "60", "50", "200", "0", "0", "100", "0", "2020-01-04 10:00:00");
            AddCreature("105", "12", "Bassa", "0", "3", "30", "60", "300", "250", "800", "20", "300", "400", "0", "2020-01-05 10:00:00", "62", "3");

            Recipes.Add(R("recipe_id", "1", "monster_number", "5", "recipe_name", "Doremi", "rank", "0", "cost", "10", "protect", "0", "regdate", "2020-02-01 10:00:00"));
            Recipes.Add(R("recipe_id", "2", "monster_number", "9", "recipe_name", "Mido", "rank", "1", "cost", "20", "protect", "2", "regdate", "2020-02-02 10:00:00"));
            Recipes.Add(R("recipe_id", "3", "monster_number", "12", "recipe_name", "Bassa", "rank", "2", "cost", "30", "protect", "0", "regdate", "2020-02-03 10:00:00"));

            Items.Add(R("item_id", "11", "item_name", "Stamina Drink S", "item_type", "1", "stock", "3", "expire_date", "2030-12-31 23:59:59"));
            Items.Add(R("item_id", "12", "item_name", "Stamina Drink M", "item_type", "1", "stock", "1", "expire_date", "2030-06-30 12:00:00"));
            Items.Add(R("item_id", "13", "item_name", "Stamina Drink L", "item_type", "1", "stock", "2", "expire_date", "2030-03-31 00:00:00"));
            Shop.Add(R("item_id", "11", "item_name", "Stamina Drink S", "type", "1", "item_num", "1", "cost", "10", "effect", "スタミナを10回復"));
            Shop.Add(R("item_id", "12", "item_name", "Stamina Drink M", "type", "1", "item_num", "1", "cost", "30", "effect", "スタミナを半分回復"));
            Shop.Add(R("item_id", "13", "item_name", "Stamina Drink L", "type", "1", "item_num", "1", "cost", "50", "effect", "スタミナを全回復"));
            Presents.Add(R("present_id", "1", "item_id", "11", "item_name", "Stamina Drink S", "item_type", "1", "stock", "2", "expire", "2030-12-31 23:59:59", "subject", "ログインボーナス"));
            Presents.Add(R("present_id", "2", "item_id", "1", "item_name", "Gold", "item_type", "2", "stock", "1000", "expire", "2030-12-31 23:59:59", "subject", "イベント報酬"));
            Presents.Add(R("present_id", "3", "item_id", "2", "item_name", "オトダマ", "item_type", "3", "stock", "5", "expire", "2030-12-31 23:59:59", "subject", "お詫び"));
        }

        public Row AddCreature(string id, string number, string name, string type, string rank, string level, string maxLv, string attack, string defense, string hp,
            string sp, string curExp, string nextExp, string protect, string regdate, params string[] skills)
        {
            var c = R("monster_id", id, "monster_number", number, "monster_name", name, "monster_type", type, "rank", rank, "level", level, "maxLv", maxLv,
                "attack", attack, "defense", defense, "hp", hp, "skill_point", sp, "curExp", curExp, "nextExp", nextExp, "protect", protect, "regdate", regdate,
                "flavor", name + " sings.", "monster_mold", "0", "monster_personal", "0", "user_id", "1");
            Creatures.Add(c);
            Skills[id] = new List<Row>();
            for (int i = 0; i + 1 < skills.Length; i += 2) Skills[id].Add(R("skill_id", skills[i], "skill_level", skills[i + 1]));
            return c;
        }

        // A new creature belongs to the user given (the album lists a user's own).
        public Row NewCreature(string number, string user_id)
        {
            var c = AddCreature("" + NextId++, number, NameOf(number), new[] { "2", "1", "3", "0" }[(J.I(number) + 3) % 4], "0", "1", "30", "100", "80", "300", "0", "0", "100", "0", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "62", "1");
            c["user_id"] = user_id;
            return c;
        }

        public Row Creature(string id) => Creatures.FirstOrDefault(c => c["monster_id"] == id);

        public void RemoveCreature(string id) { Creatures.RemoveAll(c => c["monster_id"] == id); Skills.Remove(id); }

        public string NameOf(string number) =>
            Creatures.Concat(Music).Where(r => r["monster_number"] == number).Select(r => r["monster_name"]).FirstOrDefault() ?? "No." + number;

        public Row AddRecipe(string number)
        {
            var r = R("recipe_id", "" + NextId++, "monster_number", number, "recipe_name", NameOf(number), "rank", "0", "cost", "10", "protect", "0", "regdate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Recipes.Add(r);
            return r;
        }

        // A used recipe becomes an owned creature once; later calls return the same creature.
        public Row Awaken(string recipe_id, string user_id)
        {
            if (Awakened.TryGetValue(recipe_id, out var id)) return Creature(id);
            var r = Recipes.FirstOrDefault(x => x["recipe_id"] == recipe_id);
            if (r == null) return null;
            Recipes.Remove(r);
            var c = NewCreature(r["monster_number"], user_id);
            Awakened[recipe_id] = c["monster_id"];
            return c;
        }

        public Row NewUser()
        {
            string id = "" + NextId++;
            var u = new Row(Users["1"]);
            u["user_id"] = id; u["common_key"] = "key" + id; u["user_name"] = ""; u["user_code"] = "" + (100000000 + J.I(id));
            u["rank"] = "1"; u["experience"] = "0"; u["stamina"] = "50"; u["money"] = "1000"; u["stone"] = "10"; u["piece"] = "0";
            Users[id] = u;
            return u;
        }

        // The user a request is about: header user_id, else form user_id, else the last one logged in.
        public Row User(Request r) =>
            Users.GetValueOrDefault(r.Headers.GetValueOrDefault("user_id") ?? "") ?? Users.GetValueOrDefault(r.Form.G("user_id")) ?? Users[LoginUser];

        public Row Event(string id) => Events.FirstOrDefault(e => e["event_id"] == id) ?? Events.FirstOrDefault();
    }
}
