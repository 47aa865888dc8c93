// 提现、新人福利、邀请好友、提现记录、原生回调（JOBS.md 16-20）及其规则
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using Xunit;

/// <summary>
/// Helpers for the withdraw-family tests: prepared SDK state, and readers over the last show
/// output.
/// </summary>
static class JobsFRun
{
    public const string Agree = "click getWindow/m_agree";
    //场景里的弹窗起初都开着：先全部关上，再看谁被打开
    public const string Closed = "send Panel CloseAllPanel";

    /// 首次运行前写入 SDK 状态（缺的列表由替身补默认值）
    public static GameRun With(bool bound, string red = "3000", string history = "[]")
    {
        GameRun game = new GameRun();
        // last_login_time is the current moment in yyyy-MM-dd HH:mm:ss.
        string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        // bound, red and history go straight into the JSON text, so history must be a JSON array
        // and red a plain number string.
        File.WriteAllText(Path.Combine(game.Data, "sdk.json"),
            "{\"player\":{\"user_info_id\":\"10001\",\"wx_nickname\":\"玩家\",\"wx_img_path\":\"\",\"bound\":" + (bound ? "true" : "false") +
            ",\"last_login_time\":\"" + now + "\"},\"level\":{\"user_level\":\"1\",\"red_package_amount\":\"" + red +
            "\",\"gold_amount\":\"3000\"},\"history\":" + history + "}");
        return game;
    }

    /// 最后一次 show ROOT 打印的、名字以 prefix 开头的行数
    public static int Rows(GameRun game, string root, string prefix)
    {
        // Starts at the header line of the last show of root, so earlier shows of the same panel
        // are ignored. If root was never shown, LastIndexOf gives −1 and Substring throws.
        string shown = game.Output.Substring(game.Output.LastIndexOf("\n" + root + " [", StringComparison.Ordinal));
        // The cut text starts with '\n', so Skip(2) drops the empty piece and the header line.
        // TakeWhile keeps the indented lines below them.
        shown = string.Join("\n", shown.Split('\n').Skip(2).TakeWhile(l => l.StartsWith(" ")));
        // Only lines with exactly four spaces before prefix and digits are counted, e.g. "
        // withDraw3 [on]". Deeper lines start with more spaces and are skipped.
        return Regex.Matches(shown, "^    " + prefix + "\\d+ \\[", RegexOptions.Multiline).Count;
    }

    public static string RowLine(GameRun game, string row, string child)
    {
        string o = game.Output;
        // The row header is matched at four-space indent in the last output, and "withDraw0 ["
        // never matches withDrawHis0.
        int at = o.LastIndexOf("    " + row + " [", StringComparison.Ordinal);
        // Searches the lines indented six or more spaces under the row for the first one named
        // child. Returns "" when none matches.
        return o.Substring(at).Split('\n').Skip(1).TakeWhile(l => l.StartsWith("      ")).FirstOrDefault(l => l.TrimStart().StartsWith(child + " [")) ?? "";
    }
}

public class JobsFWithdraw
{
    [Fact]
    public void BindThenWithdrawShowsSuccessMarksTierAndHistory()
    {
        // Unbound player with a 3000 red bag: the first click on tier 0 binds and the second
        // withdraws.
        GameRun game = JobsFRun.With(false);
        string o = game.Run("wait 1", JobsFRun.Agree, "wait 3", JobsFRun.Closed, "click Panel/m_btn_withDrawHead",
            "click WithDraw/m_Content/withDraw0/drawButton", "wait 1", "show Panel/m_UserName",
            "click WithDraw/m_Content/withDraw0/drawButton", "wait 1",
            "click WithDraw/m_Content/withDraw2/drawButton", "click WithDraw/m_Content/withDraw3/drawButton",
            "show Panel/m_drawSuccessMoney", "show WithDraw", "show WithDrawHis");
        // The bind call must come before the Withdraw_3000 payout.
        int bind = o.IndexOf("sdk: getWxBind");
        int draw = o.IndexOf("sdk: getGameWithDraw 1 Withdraw_3000");
        Assert.True(bind > 0 && draw > bind, "bind first, then withdraw");
        Assert.Contains("sdk: toast 微信绑定成功", o);
        Assert.Contains("sdk: eventRidPost 101101 1", o);
        // After paying, the success panel is on and tier 0 is marked drawn with its button off.
        // History row 0 shows 0.3元.
        Assert.Contains("[on]", game.Line("m_drawSuccessMoney"));
        Assert.Contains("[on]", JobsFRun.RowLine(game, "withDraw0", "haveDraw"));
        Assert.Contains("[off]", JobsFRun.RowLine(game, "withDraw0", "drawButton"));
        Assert.Contains("text=\"0.3元\"", JobsFRun.RowLine(game, "withDrawHis0", "money"));
        // Tier 2 only toasts the level it needs; tier 3 plays a video for Withdraw_30000.
        Assert.Contains("sdk: toast 达到5级可立即提现", o);
        Assert.Contains("sdk: playfromRewardVideo Withdraw_30000 A", o);
    }
}

public class JobsFWelfare
{
    [Fact]
    public void TiersWithdrawToastOrAd()
    {
        // Bound player, so welfare tier 0 pays without a bind step.
        GameRun game = JobsFRun.With(true);
        string o = game.Run("wait 1", JobsFRun.Agree, "wait 3", JobsFRun.Closed, "click Panel/m_Bth_newPersonMoney",
            "click Welfare/m_Content/withDraw0/drawButton", "wait 1",
            "click Welfare/m_Content/withDraw2/drawButton", "click Welfare/m_Content/withDraw3/drawButton",
            "click Welfare/m_Content/withDraw4/drawButton", "wait 1",
            "show Panel/m_drawingMoney", "show Panel/m_drawSuccessMoney", "show Welfare");
        int drawing = o.IndexOf("提现中");
        // The 提现中 text must appear before the payout call.
        Assert.True(drawing > 0 && drawing < o.IndexOf("sdk: getGameWithDraw 11 Welfare"), "drawing panel first");
        Assert.Contains("sdk: eventRidPost 101301 1", o);
        // By the end, the in-progress panel is closed and the success panel is on.
        Assert.Contains("[off]", game.Line("m_drawingMoney"));
        Assert.Contains("[on]", game.Line("m_drawSuccessMoney"));
        Assert.Contains("[on]", JobsFRun.RowLine(game, "withDraw0", "haveDraw"));
        // Tiers 2 and 3 toast their requirements; tier 4 plays a video.
        Assert.Contains("sdk: toast 累计登录3天可立即提现", o);
        Assert.Contains("sdk: toast 达到6级可立即提现", o);
        Assert.Contains("sdk: playfromRewardVideo welfare A", o);
    }
}

public class JobsFInvite
{
    [Fact]
    public void ShareRebuildsListAndReachedRowPaysOut()
    {
        // No sdk.json is written here, so the SDK starts from its defaults.
        GameRun game = new GameRun();
        string o = game.Run("wait 1", JobsFRun.Agree, "wait 3", JobsFRun.Closed, "click Panel/m_Bth_inviteFriend",
            "click InviteFriend/m_Content/friend1/drawButton", "wait 1",
            "click InviteFriend/m_Content/friend0/drawButton", "wait 1",
            "click InviteFriend/m_Content/friend0/drawButton", "wait 1", "show InviteFriend");
        Assert.Contains("sdk: getWxShared", o);
        // The friend-list log line must appear exactly twice over the run.
        Assert.Equal(2, Regex.Matches(o, "邀请好友，新人福利等：：1").Count);
        int bind = o.IndexOf("sdk: getWxBind");
        // Binding must happen before the Friends payout.
        Assert.True(bind > 0 && bind < o.IndexOf("sdk: getGameWithDraw 21 Friends"), "bind first, then payout");
        Assert.Contains("sdk: eventRidPost 101201 1", o);
        // Rebuilding does not double the list: there are still three friend rows, with friend 1 at
        // 1/3.
        Assert.Equal(3, JobsFRun.Rows(game, "InviteFriend", "friend"));
        Assert.Contains("text=\"1/3\"", JobsFRun.RowLine(game, "friend1", "drawText"));
        Assert.Contains("[on]", JobsFRun.RowLine(game, "friend0", "haveDraw"));
    }
}

public class JobsFHistory
{
    [Fact]
    public void RowsFromTheSdkHistoryAfterAWithdrawal()
    {
        // One SDK history entry of 150 exists before the withdrawal.
        GameRun game = JobsFRun.With(true, history: "[{\"id\":\"12\",\"Money\":\"150\",\"type\":\"Welfare\",\"time\":\"2026-01-02 03:04:05\"}]");
        game.Run("wait 1", JobsFRun.Agree, "wait 3", JobsFRun.Closed, "click Panel/m_btn_withDrawHead",
            "click WithDraw/m_Content/withDraw0/drawButton", "wait 1", "show WithDrawHis");
        Assert.Contains("sdk: recordMoneyList", game.Output);
        // The SDK entry stays first at 1.5元, and the new 0.3元 withdrawal follows as row 1.
        Assert.Equal(2, JobsFRun.Rows(game, "WithDrawHis", "withDrawHis"));
        Assert.Contains("text=\"1.5元\"", JobsFRun.RowLine(game, "withDrawHis0", "money"));
        Assert.Contains("text=\"2026-01-02 03:04:05\"", JobsFRun.RowLine(game, "withDrawHis0", "time"));
        Assert.Contains("text=\"0.3元\"", JobsFRun.RowLine(game, "withDrawHis1", "money"));
    }
}

public class JobsFCallbacks
{
    [Fact]
    public void NativeResultsFillProfileToastSwapPanelsRebuildAndSave()
    {
        GameRun game = new GameRun();
        // Each callback is a send to NorroBexCallback carrying a JSON type and jsonData.
        const string send = "send NorroBexCallback callback ";
        // A two-entry money list that is sent twice below.
        string list = send + "{\"type\":\"money_list\",\"jsonData\":[{\"Money\":\"30\",\"time\":\"t1\"},{\"Money\":\"150\",\"time\":\"t2\"}]}";
        string o = game.Run("wait 1", JobsFRun.Agree, "wait 3", JobsFRun.Closed,
            send + "{\"type\":\"wx_success\",\"jsonData\":{\"user_info_id\":\"777\",\"wx_open_id\":\"wx_777\",\"wx_nickname\":\"小明\",\"wx_img_path\":\"" + GameRun.Server + "/avatar.png\"}}",
            "wait 1", "show Panel/m_UserName", "show Panel/m_UserHead",
            send + "{\"type\":\"wx_fail\",\"jsonData\":{}}",
            send + "{\"type\":\"reward_error\",\"jsonData\":{}}",
            "click Panel/m_Bth_WithdrawMiddle",
            send + "{\"type\":\"money_fail\",\"jsonData\":{}}", "show Panel/m_drawingMoney", "show Panel/m_drawFailMoney",
            send + "{\"type\":\"money_success\",\"jsonData\":{}}", "wait 1", "show Panel/m_drawSuccessMoney",
            list, list, "show WithDrawHis",
            send + "{\"type\":\"wxshare_success\",\"jsonData\":{}}", "show InviteFriend");
        // wx_success fills the name, loads the avatar from the test server and saves user_info_id
        // 777.
        Assert.Contains("text=\"小明\"", game.Line("m_UserName"));
        Assert.Contains("texture=avatar", game.Line("m_UserHead"));
        Assert.Contains("sdk: toast 微信绑定成功", o);
        Assert.Contains("sdk: toast 微信绑定失败", o);
        Assert.Equal("777", game.Saved["user_info_id"].ToString());
        // money_fail closes the in-progress panel, opens the failure panel and shows a native ad.
        Assert.Contains("[off]", game.Line("m_drawingMoney"));
        Assert.Contains("[on]", game.Line("m_drawFailMoney"));
        Assert.Contains("sdk: playNativeExpress money_fail B", o);
        Assert.Contains("[on]", game.Line("m_drawSuccessMoney"));
        Assert.Contains("sdk: playNativeExpress money_success B", o);
        // The same list sent twice still gives two rows, so the list is replaced, not appended.
        Assert.Equal(2, JobsFRun.Rows(game, "WithDrawHis", "withDrawHis"));
        Assert.Contains("text=\"t2\"", JobsFRun.RowLine(game, "withDrawHis1", "time"));
        // wxshare_success rebuilds the friend list, again with three rows.
        Assert.Contains("邀请好友，新人福利等：：1", o);
        Assert.Equal(3, JobsFRun.Rows(game, "InviteFriend", "friend"));
    }
}

public class JobsFRules
{
    [Fact]
    public void RepeatedOpensDoNotDoubleRows()
    {
        // One history entry. The panels are opened twice without closing all panels first.
        GameRun game = JobsFRun.With(false, history: "[{\"Money\":\"30\",\"time\":\"t1\"}]");
        game.Run("wait 1", JobsFRun.Agree, "wait 3", "click Panel/m_btn_withDrawHead", "wait 1", "click Panel/m_btn_withDrawHead", "wait 1",
            "click Panel/m_Bth_newPersonMoney", "wait 1", "click Panel/m_Bth_inviteFriend", "wait 1", "click Panel/m_Bth_inviteFriend", "wait 1",
            "show WithDraw", "show Welfare", "show InviteFriend", "show WithDrawHis");
        // Six withdraw tiers, six welfare tiers, three friends and one history row: reopening adds
        // no rows.
        Assert.Equal(6, JobsFRun.Rows(game, "WithDraw", "withDraw"));
        Assert.Equal(6, JobsFRun.Rows(game, "Welfare", "withDraw"));
        Assert.Equal(3, JobsFRun.Rows(game, "InviteFriend", "friend"));
        Assert.Equal(1, JobsFRun.Rows(game, "WithDrawHis", "withDrawHis"));
    }

    [Fact]
    public void WithdrawChecksRedBagBeforeBindingAndBindsInsteadOfPaying()
    {
        // A 2999 red bag is one below the 3000 needed for tier 0.
        GameRun game = JobsFRun.With(false, red: "2999");
        string o = game.Run("wait 1", JobsFRun.Agree, "wait 3", JobsFRun.Closed, "click Panel/m_btn_withDrawHead",
            "click WithDraw/m_Content/withDraw0/drawButton", "wait 1",
            "click Panel/m_Bth_newPersonMoney", "click Welfare/m_Content/withDraw0/drawButton", "wait 1", "show Panel/m_drawSuccessMoney");
        // The balance toast must come before any isWXBind query. The toast > 0 check also keeps
        // the Substring below in range.
        int toast = o.IndexOf("sdk: toast 红包余额不足");
        Assert.True(toast > 0);
        Assert.DoesNotContain("sdk: isWXBind", o.Substring(0, toast));
        // Welfare still asks to bind, but no payout call, no in-progress text and no success panel
        // follow.
        Assert.Contains("sdk: getWxBind", o);
        Assert.DoesNotContain("sdk: getGameWithDraw", o);
        Assert.DoesNotContain("提现中", o);
        Assert.Contains("[off]", game.Line("m_drawSuccessMoney"));
    }
}
