// 任务 4 浇水成长、5 收获、6 水滴、7 免费水滴/金币、22 新手引导，以及它们依赖的规则
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using Xunit;

public class JobsBTests
{
    /// <summary>
    /// Agree answers the first start: accept the agreement, then wait three seconds.
    /// </summary>
    static readonly string[] Agree = { "wait 1", "click getWindow/m_agree", "wait 3" };
    const string Kettle = "click Panel/m_Bth_waterAmount";
    const string Plant = "click SeedStore/m_Content/苹果/seed";

    /// 首次运行（同意协议）后改存档：新手引导已结束；tree >= 0 时种着苹果，成长值为 tree
    static GameRun Played(double tree = -1, double water = 3000)
    {
        // Runs one agreed first start, then edits the save. treeSlider is on a 0–100 scale while
        // the slider shows 0–1, so tree 75 later shows slider 0.75.
        GameRun game = new GameRun();
        game.Run(Agree);
        JsonData saved = game.Saved;
        saved["IsOverYinDao"] = true;
        saved["TotalWater"] = water;
        if (tree >= 0)
        {
            saved["_isHavaTree"] = true;
            saved["treeId"] = 0;
            // Only with tree >= 0: an apple (treeId 0) is planted at growth tree, with stage
            // picture 3.
            saved["treeIdPic"] = 3;
            saved["treeSlider"] = tree;
            saved["isPlant"][0] = -1;
        }
        File.WriteAllText(Path.Combine(game.Data, "recorddata.json"), saved.ToJson());
        return game;
    }

    /// <summary>
    /// Returns group 1 of every match in the whole output, in order.
    /// </summary>
    static string[] All(GameRun game, string pattern) =>
        Regex.Matches(game.Output, pattern).Select(m => m.Groups[1].Value).ToArray();

    /// <summary>
    /// Parses through the string, so an integer or a double in the save compares the same.
    /// </summary>
    static double Num(JsonData d) => double.Parse(d.ToString());

    [Fact]
    public void JobsB04_WateringGrowsTheTreeThroughItsStages()
    {
        GameRun game = Played();
        // The kettle is clicked once before planting to get the plant-first tip; then four rounds
        // of kettle and a three-second wait each dump the slider and the tree.
        game.Run(new[] { Kettle, "show SeedStore/m_showTip", "click Panel/m_Bth_SeedStore", Plant }
            .Concat(Enumerable.Repeat(new[] { Kettle, "wait 3", "show treeGrowth/m_growthSlider", "show SeedStore/Tree" }, 4).SelectMany(c => c))
            .Append("show Panel/m_TotalWater").ToArray());
        Assert.Contains("text=\"请先种植一棵果树吧\"", game.Output);
        Assert.Equal(new[] { "0.25", "0.5", "0.75", "1" }, All(game, @"m_growthSlider \[on\] slider=(\S+)"));
        Assert.Equal(new[] { "1", "2", "3", "4" }, All(game, @"Tree \[on\] texture=(\S+)"));
        // Four waterings at 100 each take water from 3000 to 2600; growth ends at 100 with stage
        // picture 4.
        Assert.Contains("text=\"2600\"", game.Line("m_TotalWater"));
        Assert.Equal(2600, Num(game.Saved["TotalWater"]));
        Assert.Equal(100, Num(game.Saved["treeSlider"]));
        Assert.Equal("4", game.Saved["treeIdPic"].ToString());
    }

    [Fact]
    public void JobsB05_HarvestAddsFruitsNumAndClearsTheTree()
    {
        // From 75 one watering reaches 100; the second kettle click only shows the harvestable
        // tip, and a click on the tree harvests.
        GameRun game = Played(tree: 75);
        game.Run(Kettle, "wait 3", Kettle, "show SeedStore/m_showTip", "click SeedStore/Tree", "show fruitMove/m_MainFruits",
            "wait 1", "show treeGrowth/m_growthSlider", "click Panel/m_Bth_SeedStore", Plant, "show SeedStore/m_showTip", "show SeedStore/Tree");
        Assert.Contains("text=\"可收货\"", game.Output);
        // Counts dump lines like "  0 [on] texture=0": three apple images fly to the warehouse.
        Assert.Equal(3, All(game, @"\n  \d (\[on\]) texture=0").Length);
        Assert.Contains("[off] slider=0", game.Line("m_growthSlider"));
        Assert.Contains("text=\"种植成功\"", game.Output);
        Assert.Contains("texture=0", game.Line("Tree"));
        // The harvest saves 10 apples; the slider goes back to 0 and is hidden, and the replant
        // leaves a tree in the save.
        Assert.Equal("10", game.Saved["_GuoShiNum"][0].ToString());
        Assert.True((bool)game.Saved["_isHavaTree"]);
    }

    [Fact]
    public void JobsB06_WaterDropsAppearAndFillTheKettle()
    {
        GameRun game = new GameRun();
        // About a minute after agreeing, drops are shown twice, and the first one is clicked.
        game.Run(Agree.Concat(new[] { "wait 52", "show waterDropG/m_tree", "wait 10", "show waterDropG/m_tree",
            "click waterDropG/m_tree/enemy(Clone)", "wait 2", "show Panel/m_TotalWater" }).ToArray());
        // Every drop number from both dumps, ten in all, each between 10 and 49.
        int[] drops = All(game, @"\n    Text \[on\] text=""(\d+)""").Select(int.Parse).ToArray();
        Assert.Equal(10, drops.Length);
        Assert.All(drops, n => Assert.InRange(n, 10, 49));
        // The clicked drop is taken to be the first one dumped: a drop of 23 would make the saved
        // water 3023.
        Assert.Equal(3000 + drops[0], Num(game.Saved["TotalWater"]));
        Assert.Contains($"text=\"{3000 + drops[0]}\"", game.Line("m_TotalWater"));
    }

    [Fact]
    public void JobsB07_FreeWaterAndFreeGoldAfterTheAd()
    {
        GameRun game = new GameRun();
        game.Run(Agree.Concat(new[] { "click Panel/m_getWater/getWater", "wait 1", "show Panel/m_getWater",
            "click Panel/m_getGold/getGold", "wait 1", "show Panel/m_getGold" }).ToArray());
        // After the free-water and free-gold ads, both windows close; water goes from 3000 to 3300
        // and gold from 3000 to 3200.
        Assert.Contains("sdk: playfromRewardVideo freeWater B", game.Output);
        Assert.Contains("sdk: playfromRewardVideo freeGold B", game.Output);
        Assert.StartsWith("m_getWater [off]", game.Line("m_getWater"));
        Assert.StartsWith("m_getGold [off]", game.Line("m_getGold"));
        Assert.Equal(3300, Num(game.Saved["TotalWater"]));
        Assert.Equal(3200, Num(game.Saved["TotalGlod"]));
    }

    [Fact]
    public void JobsB22_NewbieGuideWalksEveryScreenAndEnds()
    {
        GameRun game = new GameRun();
        string[] shows = { "show PersonYinDao/m_YinDao", "show Panel/m_seedStore", "show Panel/m_wareHouse", "show WareHouse/m_SellSingle_Window/0",
            "show Panel/m_NewPersonMoney", "show treeGrowth/m_growthSlider", "show Panel/m_TotalRed" };
        // Each of the thirteen guide clicks is followed by the tip, a three-second wait and the
        // seven shows; step 2 is clicked five times.
        game.Run(Agree.Append("send Panel CloseAllPanel")
            .Concat(new[] { 0, 1, 2, 2, 2, 2, 2, 3, 4, 5, 6, 7, 8 }.SelectMany(i => new[] { "click PersonYinDao/m_YinDao/" + i, "show SeedStore/m_showTip", "wait 3" }.Concat(shows)))
            .ToArray());
        // 每一步后亮着的引导步骤：浇水那一步一次浇一回水，成熟后再点一次才往下走
        Assert.Equal(new[] { "1", "2", "2", "2", "2", "2", "3", "4", "5", "6", "7", "8", "8" }, All(game, @"m_YinDao \[on\]\n(?:  \d \[off\]\n)*  (\d) \[on\]"));
        // The leading newline keeps only unindented lines, i.e. each panel's own line in its dump.
        string[] store = All(game, @"\nm_seedStore \[(\w+)\]"), ware = All(game, @"\nm_wareHouse \[(\w+)\]"), welfare = All(game, @"\nm_NewPersonMoney \[(\w+)\]");
        string[] growth = All(game, @"m_growthSlider \[(\w+\] slider=\S+)"), red = All(game, @"m_TotalRed \[on\] text=""(\d+)""");
        Assert.Equal(new[] { "on", "off" }, store.Take(2));                                   //商店，种植后关闭
        Assert.Contains("sdk: eventRidPost 100201 1", game.Output);
        // The first two slider dumps come before watering; then four waterings reach 1, and the
        // fifth click of step 2 leaves it at 1.
        Assert.Equal(new[] { "on] slider=0.25", "on] slider=0.5", "on] slider=0.75", "on] slider=1", "on] slider=1" }, growth.Skip(2).Take(5)); //浇水：照常成长
        Assert.Equal(2600, Num(game.Saved["TotalWater"]));
        Assert.Contains("text=\"可收货\"", game.Output);
        // After harvesting in the guide the slider is hidden; no fruit is saved, so selling finds
        // nothing.
        Assert.StartsWith("off]", growth[7]);                                                  //收获：果实飞走，不加果实
        Assert.Equal(new[] { "off", "on", "off" }, ware.Skip(7).Take(3));                       //仓库
        Assert.Contains("text=\"没有果实哦,快去种植吧\"", game.Output);                        //出售：没有果实
        // Red packets stay 3000 through the whole guide.
        Assert.All(red, r => Assert.Equal("3000", r));
        Assert.Equal(new[] { "off", "on", "off" }, welfare.Skip(10).Take(3));                   //新人福利
        Assert.True((bool)game.Saved["IsOverYinDao"]);
        Assert.Equal("8", game.Saved["YinDaoId"].ToString());
    }

    [Fact]
    public void JobsB_GrowthCapsAt100AndOnlyARipeTreeHarvests()
    {
        // From 70 one watering gives 95 (slider 0.95, texture 3); a click on the unripe tree
        // harvests nothing, and the next watering stops at 100 instead of 120.
        GameRun game = Played(tree: 70);
        game.Run(Kettle, "wait 3", "show treeGrowth/m_growthSlider", "show SeedStore/Tree", "click SeedStore/Tree", "wait 1",
            Kettle, "show SeedStore/m_showTip", "wait 3", "show treeGrowth/m_growthSlider", "show SeedStore/Tree");
        Assert.Equal(new[] { "0.95", "1" }, All(game, @"m_growthSlider \[on\] slider=(\S+)"));
        Assert.Equal(new[] { "3", "4" }, All(game, @"Tree \[on\] texture=(\S+)"));
        Assert.DoesNotContain("可收货", game.Output);
        Assert.Equal("0", game.Saved["_GuoShiNum"][0].ToString());
        Assert.Equal(100, Num(game.Saved["treeSlider"]));
        Assert.True((bool)game.Saved["getTree"]);
        // Two waterings at 100 each: 3000 minus 200 is 2800.
        Assert.Equal(2800, Num(game.Saved["TotalWater"]));
    }

    [Fact]
    public void JobsB_LittleWaterOpensTheFreeWaterWindowWhoseRewardWaitsForRewardClose()
    {
        // 50 water cannot pay for a watering, so the free-water window opens with its native and
        // interstitial ads.
        GameRun game = Played(tree: 0, water: 50);
        game.Run("send Panel CloseAllPanel", Kettle, "wait 3", "show Panel/m_getWater", "show treeGrowth/m_growthSlider",
            "send NorroBexCallback callback {\"type\":\"reward_error\",\"jsonData\":{}}", "wait 1", "show Panel/m_TotalWater", "show Panel/m_getWater");
        Assert.Contains("sdk: playNativeExpress freeWater A", game.Output);
        Assert.Contains("sdk: playInsertScreen freeWater A", game.Output);
        Assert.Equal(new[] { "on", "on" }, All(game, @"\nm_getWater \[(\w+)\]"));
        Assert.Contains("text=\"50\"", game.Line("m_TotalWater"));
        Assert.Contains("slider=0", game.Line("m_growthSlider"));
        Assert.Equal(50, Num(game.Saved["TotalWater"]));
        Assert.Equal(0, Num(game.Saved["treeSlider"]));
    }
}
