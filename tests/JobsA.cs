// 工作 1、2、3、23 的测试（各一个，从 host 启动），以及它们依赖的规则：请求签名、选树分支
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using Newtonsoft.Json.Linq;
using Xunit;

public class JobsAJobs
{
    /// show 打印的某个物体的所有行（按出现顺序）
    internal static string[] Lines(GameRun game, string name) =>
        game.Output.Split('\n').Where(l => l.TrimStart().StartsWith(name + " [")).ToArray();

    /// <summary>
    /// Writes only the level object of sdk.json, with all three values as JSON strings; the tests
    /// expect them back verbatim, e.g. Sdk(game, "3", "4321", "1234") shows m_TotalGlod text
    /// "1234", m_TotalRed "4321" and m_UserLevel "3".
    /// </summary>
    internal static void Sdk(GameRun game, string level, string red, string gold) =>
        File.WriteAllText(Path.Combine(game.Data, "sdk.json"),
            "{\"level\":{\"user_level\":\"" + level + "\",\"red_package_amount\":\"" + red + "\",\"gold_amount\":\"" + gold + "\"}}");

    [Fact]
    public void Job1StartLoadsConfigPlayerListsRobotAndSavesDefaults()
    {
        GameRun game = new GameRun();
        Sdk(game, "3", "4321", "1234");
        // The first "wait 1" gives startup one second before anything is shown; clicking
        // m_HomeSteal is what loads a neighbour, so m_PerName and m_PerLevel have values to show.
        game.Run("wait 1", "show SeedStore/m_Content", "show WithDraw/m_Content", "show Welfare/m_Content", "show InviteFriend/m_Content",
            "show Panel/m_TotalGlod", "show Panel/m_TotalRed", "show Panel/m_UserLevel", "show Panel/m_ProtoImage", "click ChangeScene/m_HomeSteal", "show ChangeScene/m_PerName", "show ChangeScene/m_PerLevel");

        //downjson.json 是加密的，解密后就是服务器的回答
        string stored = File.ReadAllText(Path.Combine(game.Data, "downjson.json")).Trim();
        // The saved config must not contain the plain key Seed_Shop, so the file is not stored as
        // plain text; the Decrypt comparison below ties its content to the logged reply.
        Assert.DoesNotContain("Seed_Shop", stored);
        // Takes the first trimmed output line that starts with the received-message prefix and
        // mentions Seed_Shop, which is the info reply, and cuts the prefix off to leave just the
        // JSON.
        string answer = game.Output.Split('\n').Select(l => l.Trim()).First(l => l.StartsWith("接收的message：") && l.Contains("Seed_Shop")).Substring("接收的message：".Length);
        Assert.Equal(answer, ReceiveNetData.Decrypt(stored).Trim());
        // config is data.list of that reply, which the server copies from data.json's list.
        JsonData config = JsonMapper.ToObject(answer)["data"]["list"];

        //商店的行 = 服务器的种子
        JsonData seeds = config["Seed_Shop"];
        Assert.Equal(5, seeds.Count);
        for (int i = 0; i < seeds.Count; i++)
        {
            // Builds the exact show dump of one shop row: the item at two spaces named after
            // SeedName, then its name, seedsMoney (BuyPrice) and sell-price texts at four spaces,
            // each on its own line.
            string row = "  " + seeds[i]["SeedName"] + " [on]\n    name [on] text=\"" + seeds[i]["SeedName"] + "\"\n    seedsMoney [on] text=\"" + seeds[i]["BuyPrice"]
                + "\"\n    sell [on] text=\"售价:" + seeds[i]["SellPriceRed"] + "红包/个\"";
            Assert.Contains(row, game.Output);
        }

        //玩家的金币、红包、等级来自 SDK
        Assert.Contains("text=\"1234\"", game.Line("m_TotalGlod"));
        Assert.Contains("text=\"4321\"", game.Line("m_TotalRed"));
        Assert.Contains("text=\"3\"", game.Line("m_UserLevel"));
        Assert.Contains("m_ProtoImage [off]", game.Output);

        //提现、福利、邀请好友三张列表按 SDK 的任务建立
        Assert.Contains("sdk: getDrawMission", game.Output);
        // Both regexes are anchored at the line start with exactly two spaces, so only direct
        // children of the shown content are counted: 12 withdrawal rows and 3 friend rows.
        Assert.Equal(12, game.Output.Split('\n').Count(l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^  withDraw\d \[on\]")));
        Assert.Equal(3, game.Output.Split('\n').Count(l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^  friend\d \[on\]")));
        Assert.Contains("text=\"达到5级可立即提现\"", game.Output);
        Assert.Contains("text=\"累计登录3天可立即提现\"", game.Output);
        Assert.Contains("text=\"3元\"", game.Output);

        //拜访的机器人已读入
        string level = game.Line("m_PerLevel").Split('"')[1];
        Assert.Contains("text=\"邻居" + level + "\"", game.Line("m_PerName"));

        //首次登录保存默认值
        JsonData saved = game.Saved;
        // First-start defaults: isGetWindow 0, treeId -1, recordStealTimes copied from
        // General.StealTimes, TotalGlod from the SDK gold, and one timeRewardMoney entry per
        // Appointment row.
        Assert.Equal("0", saved["isGetWindow"].ToString());
        Assert.Equal("-1", saved["treeId"].ToString());
        Assert.Equal(config["General"]["StealTimes"].ToString(), saved["recordStealTimes"].ToString());
        Assert.Equal("1234", saved["TotalGlod"].ToString());
        Assert.Equal(config["Appointment"].Count, saved["timeRewardMoney"].Count);

        //服务器不可达：保存的配置不被覆盖，照常读入
        game.ServerUrl = "http://127.0.0.1:1";
        game.Run("wait 1", "show SeedStore/m_Content");
        // The saved config is unchanged after trimming, and the shop still shows prices taken from
        // it.
        Assert.Equal(stored, File.ReadAllText(Path.Combine(game.Data, "downjson.json")).Trim());
        Assert.Contains("text=\"售价:" + seeds[0]["SellPriceRed"] + "红包/个\"", game.Output);
    }

    [Fact]
    public void Job2AgreementWindowAgreeTextsAndDisagree()
    {
        GameRun game = new GameRun();
        // m_xieyi and m_yisi each appear three times: in the first full dump, in their own shows
        // after the two button clicks, and in the last full dump.
        game.Run("wait 1", "show getWindow", "click getWindow/but_xieyi", "click getWindow/but_yisi", "show getWindow/m_xieyi", "show getWindow/m_yisi",
            "click getWindow/m_agree", "wait 3", "show getWindow");
        // Those three dumps must read off, on, on; Bg must be on first and off after agreeing, and
        // the slider must end at 1.
        Assert.Equal(new[] { "off", "on", "on" }, Lines(game, "m_xieyi").Select(l => l.Contains("[on]") ? "on" : "off"));
        Assert.Equal(new[] { "off", "on", "on" }, Lines(game, "m_yisi").Select(l => l.Contains("[on]") ? "on" : "off"));
        Assert.Contains("[on]", Lines(game, "Bg").First());
        Assert.Contains("[off]", Lines(game, "Bg").Last());
        Assert.Contains("slider=1", Lines(game, "m_SliderValue").Last());
        Assert.Equal("1", game.Saved["isGetWindow"].ToString());

        //下次启动没有协议窗口；不同意则程序退出，后面的命令不再执行
        game.Run("wait 1", "show getWindow/Bg", "click getWindow/m_Noagree", "show getWindow");
        Assert.Contains("Bg [off]", game.Output);
        Assert.Empty(Lines(game, "getWindow"));
        Assert.EndsWith("host: quit", game.Output.Trim());
    }

    [Fact]
    public void Job3SeedStorePlantsUnlocksAndKeepsTheTree()
    {
        GameRun game = new GameRun();
        // Level 5 with 3000 gold and 3000 red packets: one seed shows its unlock level, and the
        // video-unlock button of another is hidden after its ad.
        Sdk(game, "5", "3000", "3000");
        game.Run("wait 1", "send SeedStore InitSeed", "click Panel/m_Bth_SeedStore", "show SeedStore/m_Content/哈密瓜/seedLevel", "show SeedStore/m_Content/百香果/seedVideoBuy",
            "click SeedStore/m_Content/金苹果/seed", "click SeedStore/m_Content/百香果/seedVideo", "wait 0.1",
            "click SeedStore/m_Content/苹果/seed", "click Panel/m_Bth_SeedStore", "click SeedStore/m_Content/金苹果/seed",
            "show SeedStore", "show Panel/m_getLock", "show Panel/m_TotalGlod");
        Assert.Contains("text=\"Lv.5解锁\"", game.Output);
        Assert.Contains("seedVideoBuy [off]", game.Line("seedVideoBuy"));
        Assert.Contains("sdk: playfromRewardVideo seed_2 B", game.Output);
        Assert.Contains("text=\"恭喜你成功解锁百香果\"", game.Output);
        // Planting the apple costs 100 gold (3000 to 2900), and its first stage shows texture 0.
        Assert.Contains("text=\"2900\"", game.Line("m_TotalGlod"));
        Assert.Contains("texture=0", game.Line("Tree"));
        string[] tips = Lines(game, "showText(Clone)");
        // Three tips in order: the first click on the first seed is refused for red packets, the
        // apple plants, and the second click on that first seed is refused because a tree is
        // already planted.
        Assert.Equal(new[] { "红包余额不足！", "种植成功", "当前已种植果树,快去浇水吧" }, tips.Select(l => l.Split('"')[1]));
        Assert.Contains("sdk: eventRidPost 100201 1", game.Output);

        //重启后果树还在
        game.Run("wait 1", "show SeedStore/Tree", "show Panel/m_TotalGlod");
        Assert.Contains("texture=0", game.Line("Tree"));
        Assert.Contains("text=\"2900\"", game.Line("m_TotalGlod"));
        Assert.Equal("0", game.Saved["treeId"].ToString());
    }

    [Fact]
    public void Job23RestartRestoresTheGame()
    {
        GameRun game = new GameRun();
        // Plants the apple, waters it once and takes the shield, so the save holds a growing tree
        // and OpenProps is True.
        game.Run("wait 1", "click Panel/m_Bth_SeedStore", "click SeedStore/m_Content/苹果/seed",
            "click Panel/m_Bth_waterAmount", "wait 2.5", "click Panel/m_SafetyMask/getBut", "wait 0.5");
        JsonData before = game.Saved;
        Assert.Equal("True", before["OpenProps"].ToString());
        // Edits the save between runs: three of fruit 2, two steals left, the appointment flag
        // set, and UserSlider removed, so the second start has to load a save without that field.
        before["_GuoShiNum"][2] = 3;
        before["recordStealTimes"] = 2;
        before["timeRewardFlag"] = 1;
        ((System.Collections.IDictionary)before).Remove("UserSlider");//更新前的存档少一个字段
        File.WriteAllText(Path.Combine(game.Data, "recorddata.json"), before.ToJson());

        game.Run("wait 1", "show treeGrowth/m_growthSlider", "show SeedStore/Tree", "show Panel/m_TotalWater", "show Panel/m_TotalGlod",
            "show Panel/m_SafetyMask", "show ChangeScene/m_stealNum", "show Panel/m_timeReward", "click Panel/m_Bth_cangKu", "show WareHouse/m_GuoShi/2/sellNum");
        // One watering gives slider 0.25 and texture 1; water 2900 is 3000 minus 100 for that
        // watering, and gold 2900 is 3000 minus the apple's price.
        Assert.Contains("slider=0.25", game.Line("m_growthSlider"));
        Assert.Contains("texture=1", game.Line("Tree"));
        Assert.Contains("text=\"2900\"", game.Line("m_TotalWater"));
        Assert.Contains("text=\"2900\"", game.Line("m_TotalGlod"));
        Assert.Contains("m_SafetyMask [off]", game.Output);
        Assert.Contains("text=\"剩余偷取次数:2\"", game.Line("m_stealNum"));
        Assert.Contains("text=\"预约成功\"", game.Output);
        Assert.Contains("text=\"3\"", game.Line("sellNum"));
        JsonData after = game.Saved;
        // These keys must come back from load and save unchanged.
        foreach (string key in new[] { "TotalWater", "TotalGlod", "treeId", "treeIdPic", "treeSlider", "_isHavaTree", "OpenProps", "recordStealTimes", "dateDay", "saveDate" })
        {
            Assert.Equal(before[key].ToString(), after[key].ToString());
        }
        Assert.Equal("3", after["_GuoShiNum"][2].ToString());
    }
}

public class JobsARules
{
    [Fact]
    public void ConfigEncryptionRoundTripsAndRequestSignatureIsUpperMd5()
    {
        const string key = "YOUR_PRIVATE_KEY";
        string sort = "app_idYOUR_APP_IDuser_info_id10001";
        // The signature is uppercase hex MD5 of the sort string followed by "random_str" and the
        // random string, "timestamp" and the time, and then the key, as rebuilt in expected.
        string sign = ReceiveNetData.decodeHeader(new JObject(), sort, "abcXYZ123", "1700000000");
        string expected = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(sort + "random_str" + "abcXYZ123" + "timestamp" + "1700000000" + key)));
        Assert.Equal(expected, sign);
        // Convert.ToHexString already returns uppercase, so equality alone proves the uppercase
        // form; this line states it outright.
        Assert.Equal(sign.ToUpperInvariant(), sign);
    }

    [Fact]
    public void ChooseTreeTooLittleGoldOpensGoldWindowAndVideoSeedPlantsAfterAd()
    {
        GameRun game = new GameRun();
        // With only 50 gold the apple cannot be bought: event 100208 is sent, the gold window
        // offers 200, gold stays 50 and no tree is shown.
        JobsAJobs.Sdk(game, "1", "3000", "50");
        game.Run("wait 1", "click Panel/m_Bth_SeedStore", "click SeedStore/m_Content/苹果/seed", "show Panel/m_getGold", "show Panel/m_TotalGlod", "show SeedStore/Tree",
            "click SeedStore/m_Content/百香果/seedVideo", "wait 0.1", "click SeedStore/m_Content/百香果/seedVideoBuy", "wait 0.1", "show SeedStore/Tree");
        Assert.Contains("sdk: eventRidPost 100208 1", game.Output);
        // The substring starts at the first dump of the open gold window, so the 200 must be found
        // in or after it.
        Assert.Contains("text=\"200\"", game.Output.Substring(game.Output.IndexOf("m_getGold [on]")));
        Assert.Contains("text=\"50\"", game.Line("m_TotalGlod"));
        Assert.Contains("texture=none", JobsAJobs.Lines(game, "Tree").First());
        Assert.Contains("sdk: playfromRewardVideo seedBuy_2", game.Output);
        // The video seed plants tree 2 after the seedBuy_2 ad; its first stage is texture 10,
        // while the apple's stages run from 0 to 4.
        Assert.Contains("texture=10", JobsAJobs.Lines(game, "Tree").Last());

        //收获后还能再看视频种下
        game.Run(Enumerable.Repeat(new[] { "click Panel/m_Bth_waterAmount", "wait 3" }, 5).SelectMany(c => c)
            .Concat(new[] { "click SeedStore/Tree", "wait 1", "show SeedStore/Tree", "click Panel/m_Bth_SeedStore", "click SeedStore/m_Content/百香果/seedVideoBuy", "wait 0.1", "show SeedStore/Tree" }).ToArray());
        // The harvest saved 6 of fruit 2, and the tree dumps read 14 (ripe) and then 10
        // (replanted).
        Assert.Equal("6", game.Saved["_GuoShiNum"][2].ToString());
        Assert.Equal(new[] { "14", "10" }, JobsAJobs.Lines(game, "Tree").Select(l => l.Split('=')[1]));

        //看视频种下的果树重启后还在
        game.Run("wait 1", "show SeedStore/Tree");
        Assert.Contains("texture=10", game.Line("Tree"));
    }
}
