/*
 * Launches the game through start.sh, agrees, then clicks the apple seed in the seed store. The
 * test checks the shop texts, the SDK event lines, and that the agreement flag and the gold total
 * of 2900 are saved.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartScriptPlantsTheFirstSeed()
    {
        GameRun game = new GameRun();
        string output = game.Start("start.sh", "", new[] { "wait 1", "click getWindow/m_agree", "wait 3", "click Panel/m_Bth_SeedStore", "click SeedStore/m_Content/苹果/seed", "show SeedStore" });
        Assert.Contains("text=\"售价:10红包/个\"", output);
        Assert.Contains("text=\"哈密瓜\"", output);
        Assert.Contains("sdk: eventRidPost 100201 1", output);
        Assert.Contains("sdk: levelInfoPost 1 3000 2900", output);
        Assert.Equal("1", game.Saved["isGetWindow"].ToString());
        Assert.Equal("2900", game.Saved["TotalGlod"].ToString());
    }
}
