// 任务 8–12：仓库售卖、升级奖励、邻居偷取、道具、动态列表；以及它们依赖的规则
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobsCTests
{
    /// 先跑一次首次启动得到存档，再按 edit 改存档
    static GameRun Prepared(Action<JsonData> edit)
    {
        // One first start creates the save that the edit then changes.
        GameRun game = new GameRun();
        game.Run("wait 1");
        Edit(game, edit);
        return game;
    }

    static void Edit(GameRun game, Action<JsonData> edit)
    {
        // Reads the save, applies the edit and writes it back, so the next Run loads the edited
        // values.
        JsonData data = game.Saved;
        edit(data);
        File.WriteAllText(Path.Combine(game.Data, "recorddata.json"), data.ToJson());
    }

    //每次拜访：点邻居的第一个水滴和果树，再回家
    static string[] Visits(int n) => Enumerable.Repeat(new[] { "click ChangeScene/m_HomeSteal", "wait 1", "show ChangeScene/m_PerName", "show ChangeScene/m_PerLevel", "show ChangeScene/m_enemyTree/0", "click ChangeScene/m_enemyTree/0", "wait 1", "click ChangeScene/m_TreeImage", "show SeedStore/m_showTip", "click ChangeScene/m_Home", "wait 2" }, n).SelectMany(c => c).ToArray();

    //偷到的果实数（飘字"获得橙子x7"）
    static int[] Stolen(string output) => Regex.Matches(output, "获得[^x\"]+x(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();

    //点到的邻居水滴上的数字（水滴显示时才被点到）
    static int[] Drops(string output) => Regex.Matches(output, "\n0 \\[on\\]\n(?:  .*\n)*?  Text \\[on\\] text=\"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();

    /// <summary>
    /// Counts literal occurrences, with regex characters escaped.
    /// </summary>
    static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

    /// <summary>
    /// Runs up to five batches of four visits (Visits: open a neighbour, click its first drop and
    /// its tree, go home) until a gain text appears; output from all batches is joined so Stolen
    /// and Drops add up over every visit. No fruit after twenty visits fails the test.
    /// </summary>
    static string StealUntilFruit(GameRun game)
    {
        string output = "";
        for (int i = 0; i < 5 && Stolen(output).Length == 0; i++)
        {
            output += game.Run(Visits(4));
        }
        Assert.NotEmpty(Stolen(output));
        return output;
    }

    [Fact]
    public void Job08SellOneKindThenAllThenNothing()
    {
        // Fruits 3, 2 and 1: selling three apples gives 10 red and 5 gold each (3030 and 3015).
        GameRun game = Prepared(d => { d["_GuoShiNum"][0] = 3; d["_GuoShiNum"][1] = 2; d["_GuoShiNum"][2] = 1; });
        game.Run("click Panel/m_Bth_cangKu", "click WareHouse/m_GuoShi/0/sellBut", "show WareHouse/m_SellSingle_Window/0/fruitImageSale/allsell/appNum",
            "click WareHouse/m_single_SellBut/0", "wait 1", "show Panel/m_TotalRed", "show WareHouse/m_Part_TotalRedBag/1", "click WareHouse/m_CanKuSellAllBut", "show WareHouse/m_SingleApplePar",
            "click WareHouse/m_All_SellBut", "wait 1", "click WareHouse/m_CanKuSellAllBut", "show SeedStore/m_showTip");
        Assert.Contains("text=\"3\"", game.Line("appNum"));
        Assert.Contains("text=\"3030\"", game.Line("m_TotalRed"));
        // In the sell-all window fruit 1 shows 40 for two, and the rest then raises red to 3100
        // and gold to 3050.
        Assert.Contains("text=\"40\"", game.Line("1"));
        Assert.Contains("sdk: levelInfoPost 1 3030 3015", game.Output);
        // Two single-sell animation clones are shown.
        Assert.Equal(2, Count(game.Output, "singAppleNum(Clone) [on]"));
        Assert.Contains("text=\"没有果实哦,快去种植吧\"", game.Line("showText(Clone)"));
        JsonData saved = game.Saved;
        Assert.Equal(3100.0, (double)saved["TotalRedBag"]);
        Assert.Equal(3050.0, (double)saved["TotalGlod"]);
        Assert.Equal(100.0, (double)saved["Exp"]);
        Assert.Equal("[0,0,0,0,0]", saved["_GuoShiNum"].ToJson());

        //进程内：面板关了再开，按钮只处理一次；红包售价带小数也能显示
        Engine.Frame();
        GameObject go = new GameObject("house");
        go.SetActive(false);
        WareHouse house = go.AddComponent<WareHouse>();
        GameObject[] objects = Enumerable.Range(0, 9).Select(i => new GameObject(i.ToString())).ToArray();
        (house.m_GuoShi, house.m_GuoShi_seedsRedBag, house.m_single_SellBut, house.m_CanKuSellAllBut, house.m_All_SellBut) = (objects[..1], objects[1..2], objects[2..7], objects[7], objects[8]);
        jsonChange.list.Seed_Shop = new() { new Seed_Shop { SellPriceRed = "2.5" } };
        // Enabling the object twice must still leave one click handler on m_All_SellBut.
        go.SetActive(true);
        go.SetActive(false);
        go.SetActive(true);
        Assert.Single(UIEventListener.Get(house.m_All_SellBut).onClick.GetInvocationList());
        // The first fill runs with no apples; with 3 apples at price "2.5" the text is 7.5 (3 ×
        // 2.5).
        house.Initwarehouse();
        DataManager._GuoShiNum[0] = 3;
        house.Initwarehouse();
        Assert.Equal("7.5", objects[0].transform.Find("seedsRedBag").GetComponent<Text>().text);
    }

    [Fact]
    public void Job09LevelUpWindowAndDirectReward()
    {
        // Exp 290 plus one apple sale reaches level 2; the window offers 300.
        GameRun game = Prepared(d => { d["Exp"] = 290; d["_GuoShiNum"][0] = 1; });
        game.Run("click Panel/m_Bth_cangKu", "click WareHouse/m_GuoShi/0/sellBut", "click WareHouse/m_single_SellBut/0", "wait 1",
            "show Panel/m_getLevel", "show Panel/m_UserLevel", "click Panel/m_getLevel/getLevelSingle", "wait 1", "click Panel/m_getLevel/getLevelSingle", "wait 1", "show Panel/m_TotalRed");
        Assert.Contains("m_getLevel [on]", game.Output);
        Assert.Contains("Text [on] text=\"300\"", game.Output);
        Assert.Contains("text=\"2\"", game.Line("m_UserLevel"));
        Assert.Contains("text=\"3310\"", game.Line("m_TotalRed"));
        Assert.Equal(2, (int)game.Saved["level"]);
        Assert.Equal(3310.0, (double)game.Saved["TotalRedBag"]);
    }

    [Fact]
    public void Job10NeighbourVisitStealsFruitAndWater()
    {
        // 50 steals so visits don't run out.
        GameRun game = Prepared(d => d["recordStealTimes"] = 50);
        double water = (double)game.Saved["TotalWater"];
        string output = StealUntilFruit(game);
        Assert.Matches("m_PerName \\[on\\] text=\"邻居\\d+\"", output);
        Assert.Matches("m_PerLevel \\[on\\] text=\"\\d+\"", output);
        Assert.Contains("sdk: eventRidPost 100401 1", output);
        JsonData saved = game.Saved;
        // Saved fruits must equal the sum of the gain texts, and water must rise by the sum of the
        // clicked drops.
        Assert.Equal(Stolen(output).Sum(), saved["_GuoShiNum"].Cast<JsonData>().Sum(n => (int)n));
        Assert.Equal(water + Drops(output).Sum(), (double)saved["TotalWater"]);
        // Each steal logs event 100503 or 100504 and uses up one steal.
        int steals = Count(output, "eventRidPost 100503 1") + Count(output, "eventRidPost 100504 1");
        Assert.Equal(50 - steals, (int)saved["recordStealTimes"]);
        //上次登录在昨天：偷取次数重置为 StealTimes
        string sdk = Path.Combine(game.Data, "sdk.json");
        // Moves last_login_time in sdk.json to yesterday; the next start resets steals to 5.
        File.WriteAllText(sdk, Regex.Replace(File.ReadAllText(sdk), "\"last_login_time\": \"[^\"]+\"", "\"last_login_time\": \"" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss") + "\""));
        Assert.Contains("剩余偷取次数:5", game.Run("wait 1", "show ChangeScene/m_stealNum"));
        Assert.Equal(5, (int)game.Saved["recordStealTimes"]);
    }

    [Fact]
    public void Job11PropsShieldAndDoubleSteal()
    {
        GameRun game = new GameRun();
        string output = "";
        // Up to sixteen runs until both the shield ad and the double-steal ad have played.
        for (int i = 0; i < 16 && !(output.Contains("playfromRewardVideo Protected") && output.Contains("playfromRewardVideo DoubleSteal")); i++)
        {
            output += game.Run("wait 4", "click Panel/m_Bth_daoJu", "click Panel/m_SafetyMask/getBut", "click Panel/m_DoubleStealImage/getBut", "wait 10", "show Props/m_DaoJiShi", "show ChangeScene/m_Tree/0");
        }
        Assert.Matches("Text \\[on\\] text=\"\\d+S\"", output);
        Assert.Contains("playfromRewardVideo Protected C", output);
        Assert.Contains("获得双倍偷取3次", output);
        Assert.Contains("two [on]", output);
        // Each double-steal ad adds 3 to Steal_two.
        Assert.Equal(3 * Count(output, "playfromRewardVideo DoubleSteal"), (int)game.Saved["Steal_two"]);
        Assert.True((bool)game.Saved["OpenProps"]);
        //重启后防护罩恢复
        game.Run("wait 1", "show Panel/m_ProtoImage");
        Assert.Contains("视频防护罩回调", game.Output);
        Assert.Contains("m_ProtoImage [on]", game.Output);
    }

    [Fact]
    public void Job12DynamicListsRobotSteals()
    {
        string output = "";
        //机器人条数随机（可能为 0）：换新的数据目录再来
        for (int i = 0; i < 5 && !output.Contains("dyNickName [on]"); i++)
        {
            GameRun game = new GameRun();
            File.WriteAllText(Path.Combine(game.Data, "sdk.json"), "{\"player\":{\"user_info_id\":\"10001\",\"wx_nickname\":\"玩家\",\"wx_img_path\":\"\",\"bound\":false,\"last_login_time\":\""
                + DateTime.Now.AddHours(-3).ToString("yyyy-MM-dd HH:mm:ss") + "\"}}");
            output = game.Run("click Panel/m_Bth_Dynamic", "wait 1", "show Dynamic/m_dynamicSon");
        }
        Assert.Contains("sdk: eventRidPost 1005 1", output);
        Assert.Matches("dyNickName \\[on\\] text=\"邻居\\d+\"\n\\s+level \\[on\\]\n\\s+Text \\[on\\] text=\"\\d+\"", output);
        Assert.Matches("seedsMoney \\[on\\] text=\"偷了你", output);
        // The head image comes from the avatar.png the server puts into heat_img.
        Assert.Contains("headImage [on] texture=avatar", output);
    }

    [Fact]
    public void JobsCRuleStealTextByWaterAndFruit()
    {
        EnemyDynamic dynamic = new GameObject("dynamic").AddComponent<EnemyDynamic>();
        Text text = new GameObject("text").AddComponent<Text>();
        // Water only gives colored water text, fruit only plain fruit text, and both give both
        // colored; (0, 0) leaves the text as it was.
        dynamic.choiceStealWater(text, 5, 0);
        Assert.Equal("偷了你<color=#ec413a>5个水滴</color>", text.text);
        dynamic.choiceStealWater(text, 0, 3);
        Assert.Equal("偷了你3个水果", text.text);
        dynamic.choiceStealWater(text, 5, 3);
        Assert.Equal("偷了你<color=#ec413a>5个水滴</color>和<color=#ec413a>3个水果</color>", text.text);
        dynamic.choiceStealWater(text, 0, 0);
        Assert.Equal("偷了你<color=#ec413a>5个水滴</color>和<color=#ec413a>3个水果</color>", text.text);
    }

    [Fact]
    public void JobsCRuleNothingToSellNoStealsAndDoubleSteal()
    {
        // No steals left, and 50 double steals.
        GameRun game = Prepared(d => { d["recordStealTimes"] = 0; d["Steal_two"] = 50; });
        game.Run("click Panel/m_Bth_cangKu", "click WareHouse/m_GuoShi/2/sellBut", "show SeedStore/m_showTip", "show WareHouse/m_SellSingle_Window/2",
            "click ChangeScene/m_HomeSteal", "wait 1", "click ChangeScene/m_TreeImage", "show ChangeScene/m_StealContent",
            "click ChangeScene/m_PlayVideo", "wait 1", "show ChangeScene/m_stealNum");
        //没有果实：只有提示，不开售卖窗口
        Assert.Contains("text=\"没有果实哦,快去种植吧\"", game.Line("showText(Clone)"));
        Assert.DoesNotContain("appNum", game.Output);
        //没有偷取次数：视频窗口代替偷取，看完 +FreeSteal
        Assert.Contains("text=\"x3\"", game.Line("Text"));
        Assert.DoesNotContain("eventRidPost 100503", game.Output);
        Assert.Contains("sdk: playfromRewardVideo stealNum C", game.Output);
        Assert.Contains("text=\"剩余偷取次数:3\"", game.Line("m_stealNum"));
        Assert.Equal(3, (int)game.Saved["recordStealTimes"]);
        Assert.Equal("[0,0,0,0,0]", game.Saved["_GuoShiNum"].ToJson());
        //双倍偷取：果实和水滴都翻倍
        Edit(game, d => d["recordStealTimes"] = 50);
        double water = (double)game.Saved["TotalWater"];
        string output = StealUntilFruit(game);
        Assert.All(Stolen(output), n => Assert.Equal(0, n % 2));
        JsonData saved = game.Saved;
        Assert.Equal(Stolen(output).Sum(), saved["_GuoShiNum"].Cast<JsonData>().Sum(n => (int)n));
        Assert.Equal(water + 2 * Drops(output).Sum(), (double)saved["TotalWater"]);
        // Each steal here uses up one double steal.
        Assert.Equal(50 - Count(output, "eventRidPost 100503 1") - Count(output, "eventRidPost 100504 1"), (int)saved["Steal_two"]);
    }

    [Fact]
    public void JobsCRuleLevelRewardDirectVersusVideo()
    {
        //升到 3 级：奖励 400 金币，看视频翻倍；出售 1 个苹果另得 5 金币
        GameRun game = Prepared(d => { d["level"] = 2; d["Exp"] = 590; d["_GuoShiNum"][0] = 1; });
        string[] sell = { "click Panel/m_Bth_cangKu", "click WareHouse/m_GuoShi/0/sellBut", "click WareHouse/m_single_SellBut/0", "wait 1" };
        game.Run(sell.Concat(new[] { "click Panel/m_getLevel/getLevel", "wait 1", "show Panel/m_TotalGlod", "show Panel/m_getLevel" }).ToArray());
        Assert.Contains("sdk: playfromRewardVideo BagGold_1 C", game.Output);
        Assert.Contains("text=\"3805\"", game.Line("m_TotalGlod"));
        Assert.Contains("m_getLevel [off]", game.Output);
        Assert.Equal(3805.0, (double)game.Saved["TotalGlod"]);
    }
}
