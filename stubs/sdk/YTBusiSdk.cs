// Stand-in for the Android SDK class com.cylarix.ytBUIS.YTBusiSdk (sign-in, ads, payouts, event posts).
// The game reaches it through AndroidJavaClass("com.cylarix.ytBUIS.YTBusiSdk").CallStatic(name, args...),
// which the engine stand-in turns into a call of the public static method of that name here.
// Its state is one JSON file, sdk.json, in Application.persistentDataPath (written with defaults when
// absent, saved after each change). Answers go back the way the real SDK sends them:
// UnityPlayer.UnitySendMessage("NorroBexCallback", "callback", {"type": ..., "jsonData": ...}).
// Every call prints one line to standard output starting with "sdk: ".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.cylarix.ytBUIS
{
    public class YTBusiSdk
    {
        const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        const string FileName = "sdk.json";

        static readonly object m_lock = new object();

        /// <summary>
        /// Per state file: the last_login_time stored before this run (process), which getUserInfo
        /// returns for the whole run.
        /// </summary>
        static readonly Dictionary<string, string> m_lastLoginOfRun = new Dictionary<string, string>();

        static string m_runStart;

        #region sign-in, player, missions

        public static string getUserInfo()
        {
            Print("getUserInfo");
            lock (m_lock)
            {
                string path = StatePath();
                JObject state = Load(path);
                JObject player = (JObject)state["player"];
                JObject level = (JObject)state["level"];

                string lastLogin;
                if (!m_lastLoginOfRun.TryGetValue(path, out lastLogin))
                {
                    // First call of this run: remember what the last run left, store this run's start.
                    lastLogin = Str(player, "last_login_time");
                    m_lastLoginOfRun[path] = lastLogin;
                    player["last_login_time"] = RunStart();
                    Save(path, state);
                }

                JObject info = new JObject();
                info["user_info_id"] = Str(player, "user_info_id");
                info["wx_nickname"] = Str(player, "wx_nickname");
                info["wx_img_path"] = Str(player, "wx_img_path");
                info["gold_amount"] = Str(level, "gold_amount");
                info["red_package_amount"] = Str(level, "red_package_amount");
                info["user_level"] = Str(level, "user_level");
                info["last_login_time"] = lastLogin;
                return info.ToString(Formatting.None);
            }
        }

        public static string getDrawMission()
        {
            Print("getDrawMission");
            lock (m_lock)
            {
                JObject state = Load(StatePath());
                JObject mission = new JObject();
                mission["Friends"] = state["Friends"].DeepClone();
                mission["Withdraw"] = state["Withdraw"].DeepClone();
                mission["Welfare"] = state["Welfare"].DeepClone();
                return mission.ToString(Formatting.None);
            }
        }

        public static bool isWXBind()
        {
            Print("isWXBind");
            lock (m_lock)
            {
                JObject state = Load(StatePath());
                JToken bound = state["player"]["bound"];
                return bound != null && bound.Type == JTokenType.Boolean && (bool)bound;
            }
        }

        public static void getWxBind()
        {
            Print("getWxBind");
            JObject data = new JObject();
            lock (m_lock)
            {
                string path = StatePath();
                JObject state = Load(path);
                JObject player = (JObject)state["player"];
                player["bound"] = true;
                Save(path, state);
                string id = Str(player, "user_info_id");
                data["user_info_id"] = id;
                data["wx_open_id"] = "wx_" + id;
                data["wx_nickname"] = Str(player, "wx_nickname");
                data["wx_img_path"] = Str(player, "wx_img_path");
            }
            Answer("wx_success", data);
        }

        public static void levelInfoPost(string level, string rp, string gold)
        {
            Print("levelInfoPost " + level + " " + rp + " " + gold);
            lock (m_lock)
            {
                string path = StatePath();
                JObject state = Load(path);
                JObject levelInfo = (JObject)state["level"];
                levelInfo["user_level"] = level;
                levelInfo["red_package_amount"] = rp;
                levelInfo["gold_amount"] = gold;
                Save(path, state);
            }
        }

        #endregion

        #region payouts

        /// <summary>
        /// Pays the tier with that id out of the list named by type ("Welfare", "Friends", or
        /// "Withdraw..." such as "Withdraw_3000"): marks it "1" and writes it to the history.
        /// An unknown list or id, or a tier already paid, answers money_fail.
        /// </summary>
        public static void getGameWithDraw(string id, string type)
        {
            Print("getGameWithDraw " + id + " " + type);
            string listName = null;
            if (type == "Welfare")
            {
                listName = "Welfare";
            }
            else if (type == "Friends")
            {
                listName = "Friends";
            }
            else if (type != null && type.StartsWith("Withdraw", StringComparison.Ordinal))
            {
                listName = "Withdraw";
            }

            JObject record = null;
            lock (m_lock)
            {
                string path = StatePath();
                JObject state = Load(path);
                JArray tiers = listName == null ? null : state[listName] as JArray;
                JObject tier = null;
                if (tiers != null)
                {
                    foreach (JToken t in tiers)
                    {
                        if (t is JObject && Str((JObject)t, "id") == id)
                        {
                            tier = (JObject)t;
                            break;
                        }
                    }
                }
                if (tier != null && Str(tier, "is_with_draw") != "1")
                {
                    tier["is_with_draw"] = "1";
                    record = new JObject();
                    record["id"] = id;
                    record["Money"] = Str(tier, "Money");
                    record["type"] = type;
                    record["time"] = DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture);
                    ((JArray)state["history"]).Add(record);
                    Save(path, state);
                }
            }

            if (record != null)
            {
                Answer("money_success", record.DeepClone());
            }
            else
            {
                JObject data = new JObject();
                data["id"] = id;
                data["type"] = type;
                Answer("money_fail", data);
            }
        }

        public static void recordMoneyList()
        {
            Print("recordMoneyList");
            JToken history;
            lock (m_lock)
            {
                JObject state = Load(StatePath());
                history = state["history"].DeepClone();
            }
            Answer("money_list", history);
        }

        #endregion

        #region ads

        public static void loadAllAdVideo()
        {
            Print("loadAllAdVideo");
        }

        /// <summary>The rewarded video is "watched" at once: reward_close comes back with its location.</summary>
        public static void playfromRewardVideo(string location, string slot)
        {
            Print("playfromRewardVideo " + location + " " + slot);
            JObject data = new JObject();
            data["location"] = location;
            Answer("reward_close", data);
        }

        public static void playFullScreen(string location)
        {
            Print("playFullScreen " + location);
        }

        public static void playInsertScreen(string location, string slot)
        {
            Print("playInsertScreen " + location + " " + slot);
        }

        public static void playNativeExpress(string location, string slot)
        {
            Print("playNativeExpress " + location + " " + slot);
        }

        public static void playNativeExpressClose()
        {
            Print("playNativeExpressClose");
        }

        public static void fullVideo(bool b, object activity)
        {
            Print("fullVideo " + (b ? "true" : "false"));
        }

        #endregion

        #region misc

        public static void startWebView()
        {
            Print("startWebView");
        }

        public static void eventRidPost(string rid, long value)
        {
            Print("eventRidPost " + rid + " " + value.ToString(CultureInfo.InvariantCulture));
        }

        public static void showToast(string text)
        {
            Print("toast " + text);
        }

        public static void getWxShared()
        {
            Print("getWxShared");
            Answer("wxshare_success", new JObject());
        }

        #endregion

        #region state

        static void Print(string line)
        {
            Console.WriteLine("sdk: " + line);
        }

        static void Answer(string type, JToken jsonData)
        {
            JObject message = new JObject();
            message["type"] = type;
            message["jsonData"] = jsonData;
            com.unity3d.player.UnityPlayer.UnitySendMessage("NorroBexCallback", "callback", message.ToString(Formatting.None));
        }

        static string StatePath()
        {
            string dir = UnityEngine.Application.persistentDataPath;
            if (string.IsNullOrEmpty(dir))
            {
                dir = Directory.GetCurrentDirectory();
            }
            return Path.GetFullPath(Path.Combine(dir, FileName));
        }

        static string RunStart()
        {
            if (m_runStart == null)
            {
                DateTime start;
                try
                {
                    start = Process.GetCurrentProcess().StartTime;
                }
                catch (Exception)
                {
                    start = DateTime.Now;
                }
                m_runStart = start.ToString(TimeFormat, CultureInfo.InvariantCulture);
            }
            return m_runStart;
        }

        /// <summary>Reads the state file; writes the defaults when it is absent or unreadable.</summary>
        static JObject Load(string path)
        {
            JObject state = null;
            if (File.Exists(path))
            {
                try
                {
                    state = JObject.Parse(File.ReadAllText(path, Encoding.UTF8));
                }
                catch (JsonException)
                {
                    state = null;
                }
            }
            JObject defaults = Defaults();
            if (state == null)
            {
                Save(path, defaults);
                return defaults;
            }
            bool filled = false;
            foreach (JProperty p in defaults.Properties())
            {
                if (state[p.Name] == null || state[p.Name].Type != p.Value.Type)
                {
                    state[p.Name] = p.Value;
                    filled = true;
                }
            }
            if (filled)
            {
                Save(path, state);
            }
            return state;
        }

        static void Save(string path, JObject state)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(path, state.ToString(Formatting.Indented), new UTF8Encoding(false));
        }

        static string Str(JObject obj, string name)
        {
            JToken value = obj[name];
            if (value == null || value.Type == JTokenType.Null)
            {
                return "";
            }
            return value.Type == JTokenType.String ? (string)value : value.ToString(Formatting.None);
        }

        static JObject Defaults()
        {
            JObject player = new JObject();
            player["user_info_id"] = "10001";
            player["wx_nickname"] = "玩家";
            player["wx_img_path"] = "";
            player["bound"] = false;
            player["last_login_time"] = DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture);

            JObject level = new JObject();
            level["user_level"] = "1";
            level["red_package_amount"] = "3000";
            level["gold_amount"] = "3000";

            JObject state = new JObject();
            state["player"] = player;
            state["level"] = level;
            state["Withdraw"] = JArray.Parse(@"[
                {""id"":""1"",""Money"":""30"",""Level"":""0"",""Video"":""0"",""is_with_draw"":""0""},
                {""id"":""2"",""Money"":""100"",""Level"":""0"",""Video"":""0"",""is_with_draw"":""0""},
                {""id"":""3"",""Money"":""200"",""Level"":""5"",""Video"":""0"",""is_with_draw"":""-2""},
                {""id"":""4"",""Money"":""300"",""Level"":""0"",""Video"":""3"",""look_num"":""1"",""is_with_draw"":""-1""},
                {""id"":""5"",""Money"":""50"",""Level"":""0"",""Video"":""0"",""is_with_draw"":""1""},
                {""id"":""6"",""Money"":""500"",""Level"":""0"",""Video"":""0""}]");
            state["Welfare"] = JArray.Parse(@"[
                {""id"":""11"",""Money"":""30"",""Day"":""1"",""Level"":""0"",""Video"":""0"",""is_with_draw"":""0""},
                {""id"":""12"",""Money"":""50"",""Day"":""1"",""Level"":""0"",""Video"":""0"",""is_with_draw"":""1""},
                {""id"":""13"",""Money"":""100"",""Day"":""3"",""Level"":""0"",""Video"":""0"",""is_with_draw"":""-3""},
                {""id"":""14"",""Money"":""150"",""Day"":""1"",""Level"":""6"",""Video"":""0"",""is_with_draw"":""-2""},
                {""id"":""15"",""Money"":""200"",""Day"":""1"",""Level"":""0"",""Video"":""5"",""look_num"":""2"",""is_with_draw"":""-1""},
                {""id"":""16"",""Money"":""300"",""Day"":""1"",""Level"":""0"",""Video"":""0""}]");
            state["Friends"] = JArray.Parse(@"[
                {""id"":""21"",""Money"":""100"",""FriendsNum"":""1"",""InviteNnum"":""1"",""is_with_draw"":""0""},
                {""id"":""22"",""Money"":""300"",""FriendsNum"":""3"",""InviteNnum"":""1"",""is_with_draw"":""0""},
                {""id"":""23"",""Money"":""50"",""FriendsNum"":""1"",""InviteNnum"":""1"",""is_with_draw"":""1""}]");
            state["history"] = new JArray();
            return state;
        }

        #endregion
    }
}
