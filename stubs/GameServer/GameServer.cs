// Stand-in for the game's PHP server: a game server is not rebuilt here. It answers every command the
// client sends on /vs/<cmd>.php, in the envelope and shapes the client reads, from the small data file
// beside it (master tables and one player's starting state), and keeps that player's state in memory
// for the run; each do_... command changes it the way its reply says.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public sealed class GameServer : IDisposable
{
    private const int AP_REFILL_SECONDS = 300;
    private static readonly string[] LangSuffix = { "", "_en", "_sp", "_gm", "_fr", "_pt", "_rs", "_tk", "_th", "_jp", "_tw" };

    private readonly HttpListener listener = new HttpListener();
    private readonly Random random = new Random();
    private readonly object gate = new object();
    private Thread thread;
    private bool newbee = true;
    private DateTime? refillSince; // when the current action point refill began; null while AP is full
    private readonly Dictionary<string, string> paidOrders = new Dictionary<string, string>();
    private readonly Dictionary<JsonArray, int> lastIds = new Dictionary<JsonArray, int>();

    /// <summary>The data file's content, changed by the commands; a test may change it too (meta.maintain...).</summary>
    public JsonObject Data { get; }

    /// <summary>The commands received, in order.</summary>
    public List<string> Commands { get; } = new List<string>();

    /// <summary>The fields of each command received, in order.</summary>
    public List<KeyValuePair<string, Dictionary<string, string>>> Requests { get; } = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public int Port { get; private set; }

    public GameServer(string dataFile)
    {
        Data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
        foreach (JsonArray rows in new[] { Heroes, Items }) lastIds[rows] = rows.Select(r => I(r, "id")).DefaultIfEmpty(0).Max();
    }

    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public void Start(int port)
    {
        Port = port;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        thread = new Thread(Serve) { IsBackground = true };
        thread.Start();
    }

    public void Dispose()
    {
        try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
    }

    private void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string body;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                string cmd = Path.GetFileNameWithoutExtension(path);
                var fields = new Dictionary<string, string>();
                foreach (string key in context.Request.QueryString.AllKeys.Where(k => k != null)) fields[key] = context.Request.QueryString[key];
                if (context.Request.HasEntityBody)
                {
                    string form = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    var parsed = HttpUtility.ParseQueryString(form);
                    foreach (string key in parsed.AllKeys.Where(k => k != null)) fields[key] = parsed[key];
                }
                lock (gate)
                {
                    Commands.Add(cmd);
                    Requests.Add(new KeyValuePair<string, Dictionary<string, string>>(cmd, fields));
                    body = path.StartsWith("/vs/") ? Answer(cmd, fields) : Envelope(404, "not found", null);
                }
            }
            catch (Exception e)
            {
                body = Envelope(500, e.Message, null);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private static string Envelope(int code, string msg, JsonNode data)
    {
        return new JsonObject { ["code"] = code, ["msg"] = msg, ["data"] = data }.ToJsonString();
    }

    private static string Ok(JsonNode data) { return Envelope(200, "", data); }
    private static string Refuse(int code, string msg) { return Envelope(code, msg, null); }

    /// <summary>A list as the client reads it: {"num":N,"0":{...},...}.</summary>
    private static JsonObject List(IEnumerable<JsonNode> rows)
    {
        JsonObject o = new JsonObject();
        int i = 0;
        foreach (JsonNode row in rows) o[(i++).ToString(CultureInfo.InvariantCulture)] = row.DeepClone();
        o["num"] = i;
        return o;
    }

    // ---- the state ----------------------------------------------------------------------------

    private JsonObject Player { get { return Data["player"].AsObject(); } }
    private JsonObject User { get { return Player["user"].AsObject(); } }
    private JsonArray Heroes { get { return Player["heroes"].AsArray(); } }
    private JsonArray Items { get { return Player["items"].AsArray(); } }
    private JsonArray Table(string cmd) { return Data["lists"][cmd].AsArray(); }
    private static int I(JsonNode n, string key) { return n[key].GetValue<int>(); }
    private static int F(Dictionary<string, string> f, string key) { return int.Parse(f[key], CultureInfo.InvariantCulture); }

    private JsonObject Row(string table, string key, int id)
    {
        return Table(table).FirstOrDefault(r => I(r, key) == id)?.AsObject();
    }

    private JsonObject Hero(int listId) { return Heroes.FirstOrDefault(h => I(h, "id") == listId)?.AsObject(); }
    private JsonObject HeroData(int humanId) { return Row("list_humandata", "id", humanId); }

    /// <summary>A new row's id: ids are never given twice, as a table's auto-increment does.</summary>
    private int NextId(JsonArray rows)
    {
        lastIds[rows]++;
        return lastIds[rows];
    }

    private void Add(string key, int amount) { User[key] = I(User, key) + amount; }

    private JsonObject UserReply()
    {
        RefillAp();
        JsonObject u = User.DeepClone().AsObject();
        u["remained_time"] = refillSince == null ? 0
            : Math.Max(1, (int)Math.Ceiling(AP_REFILL_SECONDS - (DateTime.UtcNow - refillSince.Value).TotalSeconds));
        return u;
    }

    /// <summary>Below the maximum, one action point comes back each AP_REFILL_SECONDS of real time.</summary>
    private void RefillAp()
    {
        int max = I(Data["meta"], "max_action_point");
        if (I(User, "ap") >= max) { refillSince = null; return; }
        refillSince ??= DateTime.UtcNow;
        int due = (int)((DateTime.UtcNow - refillSince.Value).TotalSeconds / AP_REFILL_SECONDS);
        if (due == 0) return;
        User["ap"] = Math.Min(max, I(User, "ap") + due);
        refillSince = I(User, "ap") < max ? refillSince.Value.AddSeconds(due * AP_REFILL_SECONDS) : null;
    }

    private JsonObject NewHero(int humanId)
    {
        JsonObject h = new JsonObject
        {
            ["id"] = NextId(Heroes), ["user_id"] = I(User, "id"), ["human_id"] = humanId, ["cur_exp"] = 0,
            ["domain_keeper"] = 0, ["cur_powerup"] = 0, ["cur_max_level"] = 30
        };
        Heroes.Add(h);
        return h;
    }

    /// <summary>A random hero of a grade drawn from the weights (index 0 is grade 1).</summary>
    private int DrawHero(IList<int> gradeWeights)
    {
        int total = gradeWeights.Sum(), roll = random.Next(Math.Max(total, 1)), grade = 1;
        for (int g = 0; g < gradeWeights.Count; g++)
        {
            if (roll < gradeWeights[g]) { grade = g + 1; break; }
            roll -= gradeWeights[g];
        }
        return HeroOfGrade(grade);
    }

    private int HeroOfGrade(int grade)
    {
        var pool = Table("list_humandata").Where(r => I(r, "grade") == grade).ToList();
        if (pool.Count == 0) pool = Table("list_humandata").OrderBy(r => Math.Abs(I(r, "grade") - grade)).Take(1).ToList();
        return I(pool[random.Next(pool.Count)], "id");
    }

    private void AddItem(int itemId, int count)
    {
        JsonNode owned = Items.FirstOrDefault(i => I(i, "item_id") == itemId);
        if (owned != null) owned["stack"] = I(owned, "stack") + count;
        else Items.Add(new JsonObject { ["id"] = NextId(Items), ["user_id"] = I(User, "id"), ["item_id"] = itemId, ["stack"] = count });
    }

    /// <summary>
    /// An item used in battle is one whose slot the game has emptied (item_slot_N 0 where the slot held
    /// it): one of it is used up and the slot stays empty, as in the game; the other slots keep their item.
    /// </summary>
    private void UseItems(Dictionary<string, string> f)
    {
        for (int slot = 0; slot < 3; slot++)
        {
            int listId = I(User, "accessory_slot_" + slot);
            JsonNode item = Items.FirstOrDefault(i => I(i, "id") == listId);
            if (item == null || F(f, "item_slot_" + slot) != 0) continue;
            User["accessory_slot_" + slot] = 0;
            item["stack"] = I(item, "stack") - 1;
            if (I(item, "stack") <= 0) Items.Remove(item);
        }
    }

    private int Level(JsonObject hero)
    {
        int grade = I(HeroData(I(hero, "human_id")), "grade"), exp = I(hero, "cur_exp"), level = 1;
        while (level < I(hero, "cur_max_level"))
        {
            JsonObject row = Row("list_human_expdata", "level", level);
            if (row == null || exp < I(row, "max_exp_" + grade)) break;
            level++;
        }
        return level;
    }

    /// <summary>Gives the team's heroes the exp; fills added_exp_0N and cur_exp_0N of the reply.</summary>
    private void GiveTeamExp(JsonObject reply, int exp)
    {
        for (int slot = 0; slot < 3; slot++)
        {
            JsonObject hero = Hero(I(User, "team_slot_" + slot));
            string n = "0" + (slot + 1);
            if (hero != null) hero["cur_exp"] = I(hero, "cur_exp") + exp;
            reply["added_exp_" + n] = hero != null ? exp : 0;
            reply["cur_exp_" + n] = hero != null ? I(hero, "cur_exp") : 0;
        }
    }

    private bool IsTeamMember(int listId)
    {
        return listId > 0 && Enumerable.Range(0, 3).Any(s => I(User, "team_slot_" + s) == listId);
    }

    // ---- the commands -------------------------------------------------------------------------

    private string Answer(string cmd, Dictionary<string, string> f)
    {
        if (cmd.StartsWith("list_") && Data["lists"][cmd] != null)
        {
            if (cmd != "list_humandata") return Ok(List(Table(cmd)));
            int lang = f.TryGetValue("lang", out string l) ? int.Parse(l, CultureInfo.InvariantCulture) : 0;
            return Ok(List(Table(cmd).Select(r => Localised(r.AsObject(), lang))));
        }
        switch (cmd)
        {
            case "login_guest":
            {
                int id = F(f, "user_id");
                if (id != -1 && id != I(User, "id")) return Refuse(202, "no such user");
                return Login();
            }
            case "login_facebook":
                User["facebook_id"] = f["facebook_id"];
                User["username"] = f["user_name"];
                User["email"] = f["email"];
                return Login();
            case "show_meta": return Ok(Data["meta"].DeepClone());
            case "show_userinfo": return F(f, "id") == I(User, "id") ? Ok(UserReply()) : Refuse(202, "no such user");
            case "show_announcement": return Ok(Data["announcement"].DeepClone());
            case "list_iteminfo": return Ok(List(Items));
            case "list_humaninfo": return Ok(List(Heroes));
            case "list_daily_questinfo": return Ok(List(Player["daily_quests"].AsArray()));
            case "list_missioninfo": return Ok(List(Player["missions"].AsArray()));
            case "list_human_owned":
                return Ok(List(Table("list_humandata").Select(r => (JsonNode)new JsonObject
                {
                    ["id"] = I(r, "id"), ["owned"] = Heroes.Any(h => I(h, "human_id") == I(r, "id")) ? 1 : 0
                })));
            case "show_pvp_stage_info": return Ok(List(Data["pvp"]["stages"].AsArray()));
            case "show_pvp_enemy_info": return Ok(List(Data["pvp"]["enemies"].AsArray()));
            case "show_pvp_my_info": return Ok(PvpMyInfo(F(f, "stage_index")));
            case "show_pvp_ranking_info": return Ok(List(Data["pvp"]["ranking"].AsArray()));
            case "show_pvp_enemy_team":
            {
                JsonNode team = Data["pvp"]["teams"][f["enemy_id"]];
                return team == null ? Refuse(201, "no team") : Ok(team.DeepClone());
            }
            case "show_ranking_list": return Ok(List(Ranking(F(f, "stage_num"), f["data"])));
            case "show_mail_list": return Ok(List(Player["mail"].AsArray()));
            case "do_set_accessory_slot":
            case "do_unset_accessory_slot":
            {
                int slot = F(f, "slot_id"), listId = F(f, "item_list_id");
                if (slot < 0 || slot > 2) return Refuse(202, "no such slot");
                User["accessory_slot_" + slot] = cmd == "do_set_accessory_slot" ? listId : 0;
                return Ok(new JsonObject { ["slot_id"] = slot, ["item_list_id"] = listId });
            }
            case "do_set_team_slot":
            {
                int slot = F(f, "slot_type"), listId = F(f, "human_info_id");
                if (slot < 0 || slot > 2 || (listId > 0 && Hero(listId) == null)) return Refuse(202, "no such slot or hero");
                User["team_slot_" + slot] = listId;
                return Ok(new JsonObject { ["slot_type"] = slot, ["human_info_id"] = listId });
            }
            case "do_update_ap": return UpdateAp(F(f, "is_increment") == 1);
            case "do_begin_pvp":
                if (I(User, "gold") < 750) return Refuse(202, "not enough gold");
                Add("gold", -750);
                return Ok(new JsonObject { ["gold_amount"] = I(User, "gold") });
            case "do_update_domination_clear": return DominationClear(f);
            case "do_update_domination_fail": return DominationFail(f);
            case "do_update_pvp_clear": return PvpClear(f);
            case "do_update_pvp_fail":
            {
                UseItems(f);
                JsonObject my = Data["pvp"]["my"].AsObject();
                my["battle_num"] = I(my, "battle_num") + 1;
                my["lose"] = I(my, "lose") + 1;
                return Ok(new JsonObject { ["battle_score"] = I(my, "battle_score") });
            }
            case "do_purchase_item": return PurchaseItem(F(f, "shop_id"), F(f, "is_once_again") == 1);
            case "do_purchase_cash":
            {
                string product = f["product_id"];
                bool valid = Table("list_shopdata").Any(r => (string)r["asset_name"] == product && I(r, "money_type") == 2)
                    && f["signed_data"].Contains("\"" + product + "\"") && f["signature"].Length > 0;
                if (valid) paidOrders[f["signed_data"]] = product;
                return Ok(new JsonObject { ["is_success"] = valid ? 1 : 0, ["product_id"] = product });
            }
            case "do_consume_product":
            {
                string product = f["product_id"];
                bool valid = paidOrders.TryGetValue(f["signed_data"], out string paid) && paid == product;
                if (valid)
                {
                    paidOrders.Remove(f["signed_data"]);
                    Add("cash", I(Table("list_shopdata").First(r => (string)r["asset_name"] == product), "number"));
                }
                return Ok(new JsonObject { ["is_success"] = valid ? 1 : 0, ["cash"] = I(User, "cash"), ["product_id"] = product });
            }
            case "do_revive":
                if (I(User, "cash") < 2) return Refuse(202, "not enough cash");
                Add("cash", -2);
                return Ok(new JsonObject { ["cash"] = I(User, "cash") });
            case "do_check_coupon":
            {
                JsonNode value = Data["coupons"][f["code"]];
                if (value == null) return Refuse(201, "no such coupon");
                Data["coupons"].AsObject().Remove(f["code"]);
                Add("cash", value.GetValue<int>());
                return Ok(new JsonObject { ["cash"] = I(User, "cash") });
            }
            case "do_human_powerup": return Powerup(F(f, "target_human_list_id"), F(f, "src_human_list_id"));
            case "do_human_evolve": return Evolve(F(f, "target_human_list_id"), F(f, "src_human_list_id"));
            case "do_sell_human":
            {
                int listId = F(f, "human_list_id");
                JsonObject hero = Hero(listId);
                if (hero == null || IsTeamMember(listId)) return Refuse(202, "cannot sell");
                Heroes.Remove(hero);
                Add("gold", I(HeroData(I(hero, "human_id")), "price"));
                return Ok(new JsonObject { ["human_list_id"] = listId, ["gold_amount"] = I(User, "gold") });
            }
            case "do_get_mail_reward": return MailReward(F(f, "mail_id"));
        }
        return Refuse(404, "unknown command " + cmd);
    }

    private static JsonNode Localised(JsonObject row, int lang)
    {
        JsonObject copy = row.DeepClone().AsObject();
        JsonNode names = copy["names"];
        copy.Remove("names");
        JsonNode name = names?[lang.ToString(CultureInfo.InvariantCulture)] ?? names?["1"];
        if (name != null) copy["name"] = name.DeepClone();
        return copy;
    }

    private string Login()
    {
        JsonObject reply = UserReply();
        reply["is_newbee"] = newbee ? 1 : 0;
        newbee = false;
        return Ok(reply);
    }

    private IEnumerable<JsonNode> Ranking(int stage, string data)
    {
        foreach (JsonNode entry in JsonNode.Parse(data).AsArray())
        {
            string id = (string)entry["facebook_id"];
            if (id == (string)User["facebook_id"])
            {
                JsonNode mine = Player["stages"].AsArray().FirstOrDefault(s => I(s, "stage_id") == stage);
                yield return new JsonObject { ["facebook_id"] = id, ["username"] = User["username"].DeepClone(), ["score"] = mine == null ? 0 : I(mine, "score") };
                continue;
            }
            JsonNode friend = Data["friends"].AsArray().FirstOrDefault(x => (string)x["facebook_id"] == id);
            if (friend != null) yield return new JsonObject { ["facebook_id"] = id, ["username"] = friend["username"].DeepClone(), ["score"] = I(friend, "score") };
        }
    }

    private string UpdateAp(bool increment)
    {
        // The game's increment is the refill its timer counted; before a spend, what the clock owes comes first.
        if (!increment) RefillAp();
        int max = I(Data["meta"], "max_action_point");
        if (increment)
        {
            if (I(User, "ap") < max) Add("ap", 1);
        }
        else if (I(User, "ap") > 0) Add("ap", -1);
        else if (I(User, "ap_by_cash") > 0) Add("ap_by_cash", -1);
        else return Refuse(202, "no action points");
        // The game restarts its refill timer whenever it is told to recount.
        refillSince = I(User, "ap") < max ? DateTime.UtcNow : null;
        return Ok(new JsonObject
        {
            ["ap_num"] = I(User, "ap"), ["ap_by_cash_num"] = I(User, "ap_by_cash"), ["is_recount"] = I(User, "ap") < max ? 1 : 0
        });
    }

    private string DominationClear(Dictionary<string, string> f)
    {
        int stageNum = F(f, "stage_num");
        JsonObject stage = Row("list_battle_stagedata", "stage", stageNum);
        if (stage == null) return Refuse(202, "no such stage");
        int total = Math.Max(F(f, "total_hero_hp"), 1), remained = Math.Min(F(f, "remained_hero_hp"), total);
        int score = 1000 * remained / total + 300 * F(f, "remained_human_num") + 100 * F(f, "perfect_num") + 50 * F(f, "combo_num");
        JsonObject scores = Row("list_stage_scoredata", "id", stageNum);
        int additionalGold = scores != null && score >= I(scores, "score_04") ? I(stage, "reward_gold") / 2 : 0;

        JsonObject reply = new JsonObject
        {
            ["total_score"] = score, ["reward_gold"] = I(stage, "reward_gold"), ["reward_exp"] = I(stage, "reward_exp"),
            ["additional_gold"] = additionalGold, ["added_human_id"] = 0, ["new_human_info_id"] = 0, ["added_item_id"] = 0, ["added_gold"] = 0
        };
        bool first = I(User, "last_clear_stage") < stageNum;
        JsonObject reward = Row("list_added_rewarddata", "id", I(stage, first ? "first_added_reward_id" : "added_reward_id"));
        int card = 2;
        if (reward != null)
        {
            int roll = random.Next(Math.Max(1, I(reward, "possibility_human") + I(reward, "possibility_item") + I(reward, "possibility_gold")));
            card = roll < I(reward, "possibility_human") ? 0 : roll < I(reward, "possibility_human") + I(reward, "possibility_item") ? 1 : 2;
            if (card == 0)
            {
                JsonObject hero = NewHero(DrawHero(Enumerable.Range(1, 6).Select(g => I(reward, "possibility_human_0" + g)).ToList()));
                reply["added_human_id"] = I(hero, "human_id");
                reply["new_human_info_id"] = I(hero, "id");
            }
            else if (card == 1)
            {
                var items = Table("list_itemdata").Where(i => I(i, "rank") == 1).ToList();
                int itemId = I(items[random.Next(items.Count)], "id");
                AddItem(itemId, 1);
                reply["added_item_id"] = itemId;
            }
            else reply["added_gold"] = random.Next(I(reward, "gold_min"), I(reward, "gold_max") + 1);
        }
        reply["card_reward_type"] = card;
        Add("gold", I(stage, "reward_gold") + additionalGold + I(reply, "added_gold"));
        GiveTeamExp(reply, I(stage, "reward_exp"));
        UseItems(f);

        // The first clear of a stage gives one gem.
        reply["giving_cash"] = first;
        reply["reward_cash"] = first ? 1 : 0;
        if (first)
        {
            Add("cash", 1);
            User["last_clear_stage"] = stageNum;
        }
        JsonArray stages = Player["stages"].AsArray();
        JsonNode info = stages.FirstOrDefault(s => I(s, "stage_id") == stageNum);
        if (info == null) stages.Add(new JsonObject { ["stage_id"] = stageNum, ["score"] = score });
        else if (I(info, "score") < score) info["score"] = score;
        reply["cur_gold"] = I(User, "gold");
        reply["cur_cash"] = I(User, "cash");
        return Ok(reply);
    }

    private string DominationFail(Dictionary<string, string> f)
    {
        JsonObject stage = Row("list_battle_stagedata", "stage", F(f, "stage_num"));
        if (stage == null) return Refuse(202, "no such stage");
        // A lost battle pays a tenth of the stage's gold and exp, less the more the enemy had left.
        int ratio = Math.Clamp(F(f, "enemy_hp_ratio"), 0, 100);
        int gold = I(stage, "reward_gold") * (100 - ratio) / 1000, exp = I(stage, "reward_exp") * (100 - ratio) / 1000;
        JsonObject reply = new JsonObject { ["reward_gold"] = gold, ["reward_exp"] = exp, ["reward_cash"] = 0 };
        Add("gold", gold);
        GiveTeamExp(reply, exp);
        UseItems(f);
        reply["cur_gold"] = I(User, "gold");
        reply["cur_cash"] = I(User, "cash");
        return Ok(reply);
    }

    private string PvpClear(Dictionary<string, string> f)
    {
        int stageId = F(f, "stage_num");
        JsonNode stage = Data["pvp"]["stages"].AsArray().FirstOrDefault(s => I(s, "stage_id") == stageId);
        if (stage == null || Data["pvp"]["enemies"].AsArray().All(e => I(e, "enemy_id") != F(f, "enemy_user_id")))
            return Refuse(202, "no such stage or enemy");
        int total = Math.Max(F(f, "total_hero_hp"), 1), remained = Math.Min(F(f, "remained_hero_hp"), total);
        int grade = remained * 3 >= total * 2 ? 3 : remained * 3 >= total ? 2 : 1;
        UseItems(f);
        JsonObject my = Data["pvp"]["my"].AsObject();
        stage["score"] = I(stage, "score") + 100 * grade;
        stage["win"] = 1;
        my["battle_num"] = I(my, "battle_num") + 1;
        my["win"] = I(my, "win") + 1;
        my["battle_score"] = I(my, "battle_score") + 100 * grade;
        Add("gold", 1500);
        // Winning every stage of the map unifies it, once; that pays a gem.
        bool unified = Data["pvp"]["stages"].AsArray().All(s => I(s, "win") > 0) && Data["pvp"]["unified"] == null;
        if (unified)
        {
            Data["pvp"]["unified"] = true;
            Add("cash", 1);
        }
        return Ok(new JsonObject
        {
            ["clear_grade"] = grade, ["stage_score"] = I(stage, "score"), ["battle_score"] = I(my, "battle_score"),
            ["gold"] = I(User, "gold"), ["cash"] = I(User, "cash"), ["giving_cash"] = unified, ["unification"] = unified
        });
    }

    /// <summary>
    /// The player's PvP record with the asked stage's score; the ranking is the top share (%) that the
    /// player's battle score reaches among the ranking list's scores.
    /// </summary>
    private JsonObject PvpMyInfo(int stageId)
    {
        JsonObject my = Data["pvp"]["my"].DeepClone().AsObject();
        JsonNode stage = Data["pvp"]["stages"].AsArray().FirstOrDefault(s => I(s, "stage_id") == stageId);
        JsonArray ranking = Data["pvp"]["ranking"].AsArray();
        int better = ranking.Count(r => I(r, "score") > I(my, "battle_score"));
        my["ranking"] = 100 * (better + 1) / (ranking.Count + 1);
        my["stage_score"] = stage == null ? 0 : I(stage, "score");
        return my;
    }

    private string PurchaseItem(int shopId, bool onceAgain)
    {
        JsonObject shop = Row("list_shopdata", "id", shopId);
        if (shop == null || I(shop, "money_type") == 2) return Refuse(202, "not sold for gold or gems");
        string money = I(shop, "money_type") == 0 ? "gold" : "cash";
        // Drawing again straight from the gacha view costs 10% less.
        int price = onceAgain ? I(shop, "price") - I(shop, "price") / 10 : I(shop, "price");
        if (I(User, money) < price) return Refuse(202, "not enough " + money);
        Add(money, -price);
        int addedHuman = 0;
        switch (I(shop, "category"))
        {
            case 0:
                addedHuman = I(NewHero(DrawHero(Enumerable.Range(1, 6).Select(g => I(shop, "grade_possibility_0" + g)).ToList())), "human_id");
                break;
            case 1: AddItem(I(shop, "item_id"), I(shop, "number")); break;
            case 2: Add("gold", I(shop, "number")); break;
            case 3: Add("ap_by_cash", I(shop, "number")); break;
        }
        return Ok(new JsonObject { ["added_human_id"] = addedHuman });
    }

    private string Powerup(int targetId, int srcId)
    {
        JsonObject target = Hero(targetId), src = Hero(srcId);
        if (target == null || src == null || targetId == srcId || IsTeamMember(srcId)) return Refuse(202, "no such heroes");
        int grade = I(HeroData(I(target, "human_id")), "grade"), srcGrade = I(HeroData(I(src, "human_id")), "grade");
        // The cost is the next power-up's row, the one the game shows.
        JsonObject costRow = Row("list_powerup_costdata", "powerup", I(target, "cur_powerup") + 1);
        int cost = costRow == null ? 0 : I(costRow, "grade_" + grade);
        if (I(User, "gold") < cost) return Refuse(202, "not enough gold");
        Add("gold", -cost);
        Heroes.Remove(src);
        int chance = I(Row("list_powerup_possibilitydata", "target_grade", grade), "src_grade_" + srcGrade);
        bool success = I(target, "cur_powerup") < I(HeroData(I(target, "human_id")), "max_powerup") && random.Next(100) < chance;
        int addedExp = 0;
        if (success)
        {
            target["cur_powerup"] = I(target, "cur_powerup") + 1;
            target["cur_max_level"] = I(target, "cur_max_level") + 2;
        }
        else
        {
            // A failed power-up still feeds the material's exp to the target, unless it is at its level cap.
            JsonObject expRow = Row("list_powerup_add_expdata", "level", Level(src));
            addedExp = expRow == null || Level(target) >= I(target, "cur_max_level") ? 0 : I(expRow, "grade_" + srcGrade);
            target["cur_exp"] = I(target, "cur_exp") + addedExp;
        }
        return Ok(new JsonObject
        {
            ["is_success"] = success ? 1 : 0, ["target_human_list_id"] = targetId, ["src_human_list_id"] = srcId,
            ["cur_powerup"] = I(target, "cur_powerup"), ["cur_max_level"] = I(target, "cur_max_level"), ["added_exp"] = addedExp,
            ["cur_exp"] = I(target, "cur_exp"), ["reward_cash"] = 0, ["gold"] = I(User, "gold"), ["cash"] = I(User, "cash")
        });
    }

    private string Evolve(int targetId, int srcId)
    {
        JsonObject target = Hero(targetId), src = Hero(srcId);
        if (target == null || src == null || targetId == srcId || IsTeamMember(srcId)) return Refuse(202, "no such heroes");
        int grade = I(HeroData(I(target, "human_id")), "grade");
        if (grade >= 6) return Refuse(202, "top grade");
        int cost = I(Row("list_evolution_costdata", "grade", grade), "cost");
        if (I(User, "gold") < cost) return Refuse(202, "not enough gold");
        Add("gold", -cost);
        Heroes.Remove(src);
        Heroes.Remove(target);
        JsonObject evolved = NewHero(HeroOfGrade(grade + 1));
        // The evolved hero takes the old one's place in the team.
        for (int s = 0; s < 3; s++)
            if (I(User, "team_slot_" + s) == targetId) User["team_slot_" + s] = I(evolved, "id");
        return Ok(new JsonObject
        {
            ["target_human_list_id"] = targetId, ["src_human_list_id"] = srcId, ["new_human_info_id"] = I(evolved, "id"),
            ["new_human_id"] = I(evolved, "human_id"), ["gold"] = I(User, "gold")
        });
    }

    private string MailReward(int mailId)
    {
        JsonArray mail = Player["mail"].AsArray();
        JsonNode letter = mail.FirstOrDefault(m => I(m, "id") == mailId);
        if (letter == null) return Refuse(202, "no such mail");
        mail.Remove(letter);
        JsonNode reward = Data["mail_rewards"][I(letter, "reward_type").ToString(CultureInfo.InvariantCulture)];
        int addedHuman = 0;
        if (reward?["gold"] != null) Add("gold", I(reward, "gold"));
        if (reward?["cash"] != null) Add("cash", I(reward, "cash"));
        if (reward?["item"] != null) AddItem(I(reward, "item"), 1);
        if (reward?["hero_grades"] != null)
        {
            var grades = reward["hero_grades"].AsArray().Select(g => g.GetValue<int>()).ToList();
            addedHuman = I(NewHero(HeroOfGrade(grades[random.Next(grades.Count)])), "human_id");
        }
        return Ok(new JsonObject { ["added_human_id"] = addedHuman });
    }
}
