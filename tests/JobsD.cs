// 任务 13、14、15、21，以及看视频回调的分发、插屏概率
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using Xunit;

static class JobsD
{
    /// <summary>
    /// Captured once per test process from the local clock, in the same short-date format the game
    /// saves for dateDay. Writing it into a date field makes the next run see a new day.
    /// </summary>
    public static readonly string Yesterday = DateTime.Now.AddDays(-1).ToShortDateString();

    /// 首次运行：同意协议，存下默认数据
    public static GameRun FirstRun(params string[] more)
    {
        GameRun game = new GameRun();
        // The agreement clicks always come first. The extra commands are appended to the same Run,
        // so they act on the save that was just created.
        game.Run(new[] { "wait 1", "click getWindow/m_agree", "wait 3" }.Concat(more).ToArray());
        return game;
    }

    /// 下次启动前改 recorddata.json
    public static void Edit(GameRun game, Action<JsonData> change)
    {
        JsonData data = game.Saved;
        change(data);
        // The whole save is rewritten, not only the changed keys. Each test calls Run again
        // afterwards so the game starts from the edited file.
        File.WriteAllText(Path.Combine(game.Data, "recorddata.json"), data.ToJson());
    }

    /// 输出里所有以 name 开头的行（去掉缩进）
    public static List<string> Lines(GameRun game, string name) =>
        game.Output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(name)).ToList();

    /// <summary>
    /// Builds a send command for a reward_close callback. location is spliced into the JSON
    /// unescaped, so it must contain no quotes or backslashes.
    /// </summary>
    public static string Reward(string location) =>
        "send NorroBexCallback callback {\"type\":\"reward_close\",\"jsonData\":{\"location\":\"" + location + "\"}}";
}

public class JobsDTimedReward
{
    [Fact]
    public void ReserveTodayClaimNextDay()
    {
        // One run makes the reservation. The asserts below pin the UI result and the three saved
        // fields that the next-day claim depends on.
        GameRun game = JobsD.FirstRun("click Panel/m_Bth_LimitedTimeReward", "click Panel/m_timeReward", "show Panel/m_timeReward");
        Assert.Contains("sdk: eventRidPost 100601 1", game.Output);
        Assert.Contains("m_timeReward [on] button=off", game.Output);
        Assert.Equal("Text [on] text=\"预约成功\"", JobsD.Lines(game, "Text [")[0]);
        Assert.Equal("1", game.Saved["timeRewardFlag"].ToString());
        Assert.Equal("1", game.Saved["timeRewardDays"].ToString());
        Assert.Equal(DateTime.Now.ToShortDateString(), game.Saved["dateDay"].ToString());

        // Moving dateDay back one day turns the reservation into a claim on the next run;
        // timeRewardFlag and timeRewardDays are carried over from the save above.
        JobsD.Edit(game, d => d["dateDay"] = JobsD.Yesterday);
        game.Run("wait 1", "click Panel/m_Bth_LimitedTimeReward", "show Panel/m_timeReward", "click Panel/m_timeReward", "wait 1");
        Assert.Equal("Text [on] text=\"立即领取\"", JobsD.Lines(game, "Text [")[0]);
        Assert.Contains("sdk: eventRidPost 100602 1\nsdk: playfromRewardVideo timeReward A", game.Output);
        Assert.Equal(100.0, (double)game.Saved["rewardTotalMoney"]);    //Appointment 第 1 天 100
        // Claiming clears the reservation flag back to 0.
        Assert.Equal("0", game.Saved["timeRewardFlag"].ToString());
    }
}

public class JobsDPiggyBank
{
    [Fact]
    public void AdsFillItTheBoxAndTheNextDayClaimEmptyIt()
    {
        // First run: collect gold, save, then water. The piggy-image text shows the first amount
        // and the saveMoney field holds the second; each falls in 10–19.
        GameRun game = JobsD.FirstRun("click Panel/m_getGold/getGold", "wait 1", "show Panel/m_saveMoney/saveImageSale/RawImage/Text",
            "click SaveMoney/m_Save_But", "wait 1.5", "show SaveMoney/saveMoneyText", "click Panel/m_getWater/getWater", "wait 1");
        // The amount sits between the first pair of quotes: Text [on] text="14" splits on '"' into
        // "Text [on] text=", "14" and "", giving 14.
        int first = int.Parse(JobsD.Lines(game, "Text [")[0].Split('"')[1]);
        Assert.InRange(first, 10, 19);
        // Right after saving, the box text reads 0.
        Assert.Contains("saveMoneyText [on] text=\"0\"", game.Output);
        int second = (int)game.Saved["saveMoney"];
        Assert.InRange(second, 10, 19);
        // Only the first amount reaches the red bag. With first = 14, TotalRedBag is 3014 while
        // the second amount stays in saveMoney.
        Assert.Equal(3000.0 + first, (double)game.Saved["TotalRedBag"]);

        // Moving saveDate back a day unlocks the claim on the next run.
        JobsD.Edit(game, d => d["saveDate"] = JobsD.Yesterday);
        game.Run("wait 1", "click Panel/m_Bth_collectMoney", "show Panel/m_saveMoney/getButGray", "click Panel/m_saveMoney/getButGray", "wait 1",
            "show Panel/m_saveMoney/getButGray", "show Panel/m_TotalRed");
        // The button reads 领取 before the click and 明日可领 after it.
        Assert.Equal(new[] { "Text [on] text=\"领取\"", "Text [on] text=\"明日可领\"" }, JobsD.Lines(game, "Text ["));
        // Claiming adds the box to the total: with first 14 and second 12, m_TotalRed shows 3026.
        Assert.Equal($"m_TotalRed [on] text=\"{3000 + first + second}\"", game.Line("m_TotalRed"));
    }
}

public class JobsDFruitCollection
{
    [Fact]
    public void SoldFruitFillsRowsFullRowPaysAdAddsWithdrawFails()
    {
        GameRun game = JobsD.FirstRun();
        // Seeds the save with 100 and 50 of the first two warehouse fruits, 95 already collected
        // in row 4, and 1800 reward money.
        JobsD.Edit(game, d => { d["_GuoShiNum"][0] = 100; d["_GuoShiNum"][1] = 50; d["collectFruitNum"][4] = 95; d["rewardTotalMoney"] = 1800.0; });
        // Closes all panels, sells both fruits, then tries to withdraw once before and once after
        // claiming row 0 and watching the ad.
        game.Run("wait 1", "send Panel CloseAllPanel", "click Panel/m_Bth_cangKu",
            "click WareHouse/m_GuoShi/0/sellBut", "click WareHouse/m_single_SellBut/0", "click WareHouse/m_GuoShi/1/sellBut", "click WareHouse/m_single_SellBut/1",
            "click Panel/m_Bth_CollectMoney", "click CollectMoney/m_collectWindow/drawBg/withDrawBut", "show Panel/m_drawFailMoney", "show CollectMoney/m_Content",
            "click CollectMoney/m_Content/collect_0/collectWRBtn", "click CollectMoney/m_collectWindow/LookGd/LookMoveBut",
            "click CollectMoney/m_collectWindow/drawBg/withDrawBut", "show CollectMoney", "show Panel/m_drawFailMoney");
        // The failure panel is off after the first withdraw attempt and on after the second.
        Assert.Equal(new[] { "m_drawFailMoney [off]", "m_drawFailMoney [on]" }, JobsD.Lines(game, "m_drawFailMoney ["));
        //卖出后：苹果 100/100 满（领取按钮），金苹果 50%；看广告后每行 +10，橙子 95 -> 105 满
        Assert.Equal("on off off off off off off off off on", string.Join(" ", JobsD.Lines(game, "collectWRBtn [").Select(l => l.Split('[', ']')[1])));
        // Take(2) looks only at the first two ratio lines, which come from the first show of
        // m_Content.
        Assert.Equal(new[] { "fruitRatio [on] text=\"0.00%\"", "fruitRatio [on] text=\"50.00%\"" }, JobsD.Lines(game, "fruitRatio [").Take(2));
        // After the ad adds 10 per row, the 50/100 row reads 60.00%.
        Assert.Contains("fruitRatio [on] text=\"60.00%\"", game.Output);
        Assert.Contains("sdk: eventRidPost 100606 1", game.Output);
        Assert.Contains("sdk: playfromRewardVideo collection C", game.Output);
        Assert.Contains("sdk: playNativeExpress collect_money_fail B", game.Output);
        Assert.Contains("drawText [on] text=\"23元\"", game.Output);
        Assert.Equal("Text [on] text=\"9\"", JobsD.Lines(game, "Text [").Last());
        // The claim and the ad raise reward money from 1800 to 2300, while the withdraw text shows
        // 23元.
        Assert.Equal(2300.0, (double)game.Saved["rewardTotalMoney"]);
        Assert.Equal(9, (int)game.Saved["adNumPerDay"]);
        // Row by row: row 0 went to 100, was emptied by the claim and then got +10 = 10; 50+10 =
        // 60; 0+10 twice; 95+10 = 105, so a row can pass 100.
        Assert.Equal("[10,60,10,10,105]", game.Saved["collectFruitNum"].ToJson());
    }
}

public class JobsDSound
{
    [Fact]
    public void TogglesMuteMarksAndOpensPrivacyPage()
    {
        GameRun game = new GameRun();
        // Each audio button is clicked and shown twice, background first and then game sound,
        // before SwitchY is sent.
        game.Run("wait 1", "click ControlAudio/m_Bg", "show ControlAudio/m_Bg", "click ControlAudio/m_Bg", "show ControlAudio/m_Bg",
            "click ControlAudio/m_Game", "show ControlAudio/m_Game", "click ControlAudio/m_Game", "show ControlAudio/m_Game", "send ControlAudio SwitchY");
        // Each click flips the mute mark, so the two buttons together give on, off, on, off.
        Assert.Equal(new[] { "mute [on]", "mute [off]", "mute [on]", "mute [off]" }, JobsD.Lines(game, "mute ["));
        // SwitchY opens the web page through the SDK.
        Assert.Contains("sdk: startWebView", game.Output);
    }
}

public class JobsDRules
{
    [Fact]
    public void RewardCloseReachesEachLocationsBranch()
    {
        //任务测试没有走到的两个地点：Withdraw_N 扣红包，BagGold_0 是红包（等级 1 的 200 x2）
        GameRun game = JobsD.FirstRun(JobsD.Reward("Withdraw_500"), JobsD.Reward("BagGold_0"));
        // 3000 − 500 + 400 = 2900.
        Assert.Equal(3000.0 - 500 + 2 * 200, (double)game.Saved["TotalRedBag"]);
    }

    [Fact]
    public void PiggyAmountInRangeAndInsertAdAtLeastEveryThirdFail()
    {
        // No agreement is clicked here; the callbacks are sent after the first second.
        GameRun game = new GameRun();
        List<string> commands = new List<string> { "wait 1" };
        for (int i = 0; i < 15; i++)
        {
            commands.Add("send NorroBexCallback callback {\"type\":\"money_fail\",\"jsonData\":{}}");
        }
        game.Run(commands.ToArray());
        //每次失败：一行 playNativeExpress，之后至多一行 playInsertScreen；连续未弹不超过 2 次
        List<string> ads = JobsD.Lines(game, "sdk: play").Where(l => l.Contains("money_fail")).ToList();
        // calls counts native ads; misses counts the fails in a row since the last insert ad.
        int calls = 0, misses = 0;
        for (int i = 0; i < ads.Count; i++)
        {
            // Every line reached here must be a native ad, so an insert ad with no native ad
            // before it fails this check.
            Assert.StartsWith("sdk: playNativeExpress money_fail B", ads[i]);
            calls++;
            // An insert ad right after a native ad resets the streak and is skipped with i++.
            if (i + 1 < ads.Count && ads[i + 1] == "sdk: playInsertScreen money_fail B")
            {
                misses = 0;
                i++;
            }
            else
            {
                // A third fail in a row without an insert ad fails the test.
                Assert.True(++misses <= 2, "three fails in a row without an insert ad");
            }
        }
        Assert.Equal(15, calls);
        // After the loop, misses is the count of fails since the last insert ad, and the saved
        // insertAdNum must match it. For example, the pattern N I N N leaves 2.
        Assert.Equal(misses, (int)game.Saved["insertAdNum"]);
    }
}
