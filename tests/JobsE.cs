// 任务 24 屏幕适配、25 小脚本、26 原生查询
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobsEHost
{
    /// <summary>
    /// Host assembly path passed to Start. The second argument of Start carries the screen size.
    /// </summary>
    const string Host = "host/bin/Debug/net10.0/Host.dll";

    /// <summary>
    /// Splits the output into lines without a trailing '\r', so Assert.Contains on the array checks
    /// a whole line rather than a substring.
    /// </summary>
    static string[] Lines(string output) => output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

    [Fact]
    public void ScreenFitSizesTheCameraAndPicksTheGuideLayout()
    {
        // 1080/2340 = 0.4615, which is narrower than the design ratio 750/1334 = 0.5622.
        string tall = new GameRun().Start(Host, "--screen 1080x2340", new[] { "wait 1" });
        Assert.Contains("屏幕分辨率:::0.4615", tall);
        // 1.218141 is 0.5622 / 0.4615, the design ratio divided by the screen ratio, printed on
        // its own line.
        Assert.Contains("1.218141", Lines(tall));
        string design = new GameRun().Start(Host, "--screen 750x1334", new[] { "wait 1" });
        Assert.Contains("屏幕分辨率:::0.5622", design);
        // At the design size the printed factor is exactly 1.
        Assert.Contains("1", Lines(design));
        Assert.DoesNotContain("1.218141", Lines(design));
    }

    [Fact]
    public void SmallScriptsRunBySendAndWait()
    {
        GameRun game = new GameRun();
        File.WriteAllText(Path.Combine(game.Data, "level.txt"), "等级文本");
        string output = game.Run("wait 1", "show gameMove", "wait 1", "show gameMove",
            "send PersonMessage GetImage file://" + Path.Combine(game.Data, "level.txt"), "wait 1", "show PersonMessage/UserLevel",
            "send test Test", "send Panel GetAndroidStr {\"wx_nickname\":\"x\"}", "show Panel/m_TextData",
            "click Panel/m_PlayGG", "send Panel SendIdApp 3", "send Panel closeGoldWindowPostID", "send Panel CloseHengFu", "click TreeAni");
        // gameMove must appear switched on, and that line must come before it appears off.
        Assert.True(output.IndexOf("gameMove [on]") < output.IndexOf("gameMove [off]") && output.Contains("gameMove [on]"));
        Assert.Contains("text=\"等级文本\"", game.Line("UserLevel"));
        Assert.Contains("BJHFDEOMZ9XNE59BEKZRTQ==", output);
        Assert.Contains("测试按钮", output);
        Assert.Contains("TestData 返回：{\"code\":200", output);
        Assert.Contains("text=\"x\"", game.Line("m_TextData"));
        // These four SDK lines are checked for presence only, not for order.
        foreach (string sdk in new[] { "fullVideo true", "eventRidPost 100304 1", "eventRidPost 100209 1", "playNativeExpressClose" })
        {
            Assert.Contains("sdk: " + sdk, output);
        }
        // The host may not report any click of this run as ignored.
        Assert.DoesNotContain("host: click ignored", output);
    }
}

// 进程内：引擎替身上直接创建脚本的物体（Screen、DataManager 为进程级静态量）
public class JobsEInProcess
{
    /// <summary>
    /// Advances a frame, then creates the object inactive. The test can add components and set
    /// their fields before calling SetActive(true).
    /// </summary>
    static GameObject Inactive(string name)
    {
        Engine.Frame();
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Screen.width and Screen.height are process-wide, so callers restore them afterwards. The
    /// camera starts at size 5, and its size is read after Destroy through the kept reference.
    /// </summary>
    static float CameraSize(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        GameObject go = Inactive("camera");
        UICameraAdjustor adjustor = go.AddComponent<UICameraAdjustor>();
        adjustor.camera = go.AddComponent<Camera>();
        adjustor.camera.orthographicSize = 5;
        go.SetActive(true);
        Object.Destroy(go);
        return adjustor.camera.orthographicSize;
    }

    /// <summary>
    /// Objects named like the scene panels exist while the guide activates. Then everything is
    /// destroyed and a frame runs before the y of step 1 is read.
    /// </summary>
    static float GuideStepY(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        GameObject[] found = new[] { "SeedStore", "Panel", "WareHouse", "treeGrowth", "fruitMove" }.Select(n => new GameObject(n)).ToArray();
        GameObject go = Inactive("guide");
        PersonYinDao guide = go.AddComponent<PersonYinDao>();
        // Nine step objects; only index 1 is measured.
        guide.m_YinDao = Enumerable.Range(0, 9).Select(i => new GameObject(i.ToString())).ToArray();
        go.SetActive(true);
        foreach (GameObject g in found.Concat(guide.m_YinDao).Append(go))
        {
            Object.Destroy(g);
        }
        Engine.Frame();
        return guide.m_YinDao[1].transform.localPosition.y;
    }

    [Fact]
    public void ScreenFitOnlyNarrowerScreensChangeTheCameraAndTheGuideFollowsTheRatio()
    {
        // 1080/1920 = 0.5625 is wider than 0.5622, so the camera keeps size 5.
        Assert.Equal(5f, CameraSize(1080, 1920));
        // The step y follows the ratio: 0.4615 gives 824, the design ratio 0.5622 gives 666, and
        // 0.5 gives 748.
        Assert.Equal(824f, GuideStepY(1080, 2340));
        Assert.Equal(666f, GuideStepY(750, 1334));
        Assert.Equal(748f, GuideStepY(1000, 2000));
        // Restores the design resolution for the other in-process tests that share Screen.
        Screen.width = 750;
        Screen.height = 1334;
    }

    [Fact]
    public void MovingScriptsFallClampAndPop()
    {
        GameObject fall = Inactive("fall");
        fall.transform.localPosition = new Vector3(0, 100, 0);
        fall.AddComponent<gameMove>();
        fall.SetActive(true);
        Engine.Run(1);
        // After one second the object is still active and below −150.
        Assert.True(fall.activeSelf && fall.transform.localPosition.y < -150);
        Engine.Run(1);
        // After another second it deactivates and is back at its start height of 100.
        Assert.False(fall.activeSelf);
        Assert.Equal(100f, fall.transform.localPosition.y);

        GameObject screw = Inactive("screw");
        ScrewGo go = screw.AddComponent<ScrewGo>();
        go.MaxValue = 100;
        go.MinValue = -50;
        screw.SetActive(true);
        screw.transform.localPosition = new Vector3(3, 300, 0);
        Engine.Frame();
        // (3, 300) becomes (0, 100): x is forced to 0 and y is clamped to MaxValue.
        Assert.Equal(new Vector3(0, 100, 0), screw.transform.localPosition);
        screw.transform.localPosition = new Vector3(0, -200, 0);
        Engine.Frame();
        // −200 is clamped to MinValue, −50.
        Assert.Equal(-50f, screw.transform.localPosition.y);
        go.GoBack();
        Assert.Equal(Vector3.zero, screw.transform.localPosition);

        GameObject pop = Inactive("pop");
        pop.AddComponent<finger>();
        pop.SetActive(true);
        GameObject window = new GameObject("window");
        finger.Instance.SetWindow(window);
        // SetWindow starts the window at scale 0.3, and half a second later it is at 1.
        Assert.Equal(0.3f, window.transform.localScale.x, 3);
        Engine.Run(0.5f);
        Assert.Equal(1f, window.transform.localScale.x, 3);
        // Destroys all four objects and runs a frame so the next test starts without them.
        foreach (GameObject g in new[] { fall, screw, pop, window })
        {
            Object.Destroy(g);
        }
        Engine.Frame();
    }

    [Fact]
    public void EventPenetrateLetsThroughOnlyOutsideTheTarget()
    {
        EventPenetrate penetrate = Inactive("penetrate").AddComponent<EventPenetrate>();
        RawImage target = new GameObject("target").AddComponent<RawImage>();
        target.transform.position = new Vector3(100, 200, 0);
        target.rectTransform.sizeDelta = new Vector2(50, 40);
        // A null target lets every point through.
        Assert.True(penetrate.setGame(null, new Vector2(100, 200), null));
        // The asserts imply the 50x40 rect is centered on (100, 200), covering x 75–125 and y
        // 180–220. (200, 200) lies outside it and passes.
        Assert.True(penetrate.setGame(target, new Vector2(200, 200), null));
        // (110, 190) lies inside the rect, so the event is blocked.
        Assert.False(penetrate.setGame(target, new Vector2(110, 190), null));
        Object.Destroy(penetrate.gameObject);
        Object.Destroy(target.gameObject);
        Engine.Frame();
    }

    [Fact]
    public void NativeQueriesAnswerTimeRedBagAndShareInfo()
    {
        long before = System.DateTimeOffset.Now.ToUnixTimeMilliseconds();
        long now = NorroBexCallback.getCurrentTime();
        // The time is in Unix milliseconds and must fall within 5 seconds after before.
        Assert.InRange(now, before, before + 5000);
        DataManager.TotalRedBag = 12345;
        DataManager.TotalGlod = 2900;
        JObject red = JObject.Parse(NorroBexCallback.getRedNumber());
        // 12345 is reported as "1.23", that is 1.2345 with two decimals.
        Assert.Equal("1.23", (string)red["red_package_amount"]);
        Assert.Equal(2900, (double)red["gold_amount"]);
        DataManager.user_info_id = "share42";
        // The resolution is changed only around the query and reset before the asserts, so a
        // failing assert cannot leave Screen changed.
        Screen.width = 1080;
        Screen.height = 2340;
        JObject info = JObject.Parse(NorroBexCallback.getUnityInfoData());
        Screen.width = 750;
        Screen.height = 1334;
        Assert.Equal("share42", (string)info["share_code"]);
        Assert.Equal("1080x2340", (string)info["resolution"]);
    }
}
