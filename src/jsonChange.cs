/*
 * Decrypts and parses the downloaded server config and robot-name files into the static ListClass
 * `list`, shared with other classes such as RecordJson. ReadJson fills the appointment, reward,
 * general, seed-shop, level, props and robot sections. It then starts the rest of the start-up
 * chain in order: seed store, warehouse, RecordJson.ReadJson and the SDK-backed friend, withdraw
 * and welfare panels. The scene components it calls are found by object name in Awake, which must
 * run first. The lists are appended to on each read, never cleared here.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class jsonChange : MonoBehaviour
{
    /// <summary>
    /// Shared config store; RecordJson reads General.StealTimes and Appointment from it, so it must
    /// be filled before RecordJson.ReadJson runs.
    /// </summary>
    public static ListClass list=new ListClass();
    public static jsonChange Instance;
    //定义静态变量
    public static int WaterNum_min;
    public static int WaterNum_max;
    public static int saveMoney_min;
    public static int saveMoney_max;
    private SeedStore seedstore;
    private WareHouse wareHouse;
    private InviteFriend inviteFriend;
    private WithDraw withDraw;
    private PersonWelfare personWelfare;
    private WithDrawHis withDrawHis;
    private EnemyDynamic enemydynamic;
    private RecordJson recordJson;

    public void Awake()
    {
        // Each Find needs an active scene object with exactly that name; a failed lookup makes
        // GetComponent throw here.
        Instance = this;
          seedstore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
          wareHouse = GameObject.Find("WareHouse").GetComponent<WareHouse>();
          inviteFriend = GameObject.Find("InviteFriend").GetComponent<InviteFriend>();
          withDraw = GameObject.Find("WithDraw").GetComponent<WithDraw>();
          personWelfare = GameObject.Find("Welfare").GetComponent<PersonWelfare>();
          withDrawHis = GameObject.Find("WithDrawHis").GetComponent<WithDrawHis>();
          enemydynamic = GameObject.Find("Dynamic").GetComponent<EnemyDynamic>();
          recordJson = GameObject.Find("Record").GetComponent<RecordJson>();
        
    }

    public void Start()
    {
    }

    //读取json公共方法
    //读取完收数据开始加载主界面数据
    public void ReadJson(string path)
    {
        // An absent file is created empty, then its text is passed through ReceiveNetData.Decrypt
        // before parsing. The expected shape is data.list.* for config and data.dynamic.data for
        // robots.
        FileInfo t = new FileInfo(path);
        if (!File.Exists(path))
        {
            t.CreateText().Close();

        }

        StreamReader sr = new StreamReader(path);
        string jsonStr = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();
        JsonData data = JsonMapper.ToObject(ReceiveNetData.Decrypt(jsonStr));

        //主体List
        //appointment
        for (int i = 0; i < data["data"]["list"]["Appointment"].Count; i++)
        {
            // Only each entry's Money field is kept, parsed as an int.
            list.Appointment.Add(int.Parse(data["data"]["list"]["Appointment"][i]["Money"].ToString()));
        }
        //appointmentRed
        for (int i = 0; i < data["data"]["list"]["AppointmentRed"].Count; i++)
        {
            FruitReward fr = new FruitReward();
            fr.id = data["data"]["list"]["AppointmentRed"][i]["id"].ToString();
            fr.total = data["data"]["list"]["AppointmentRed"][i]["total"].ToString();
            fr.Money = data["data"]["list"]["AppointmentRed"][i]["Money"].ToString();
            fr.AppNum = data["data"]["list"]["AppointmentRed"][i]["AppNum"].ToString();
            list.AppointmentRed.Add(fr);
        }
        //General
        for (int i = 0; i < data["data"]["list"]["General"].Count; i++)
        {
            General g = new General();
            g.WaterMax = data["data"]["list"]["General"]["WaterMax"].ToString();
            g.WaterNum = data["data"]["list"]["General"]["WaterNum"].ToString();
            g.GenerateWater = data["data"]["list"]["General"]["GenerateWater"].ToString();
            g.WateringNum = data["data"]["list"]["General"]["WateringNum"].ToString();
            g.WaterProportion = data["data"]["list"]["General"]["WaterProportion"].ToString();
            g.FruitProportion = data["data"]["list"]["General"]["FruitProportion"].ToString();
            g.StealTimes = data["data"]["list"]["General"]["StealTimes"].ToString();
            g.TreeRatio_1 = data["data"]["list"]["General"]["TreeRatio_1"].ToString();
            g.TreeRatio_2 = data["data"]["list"]["General"]["TreeRatio_2"].ToString();
            g.TreeRatio_3 = data["data"]["list"]["General"]["TreeRatio_3"].ToString();
            g.StealFWRatio = data["data"]["list"]["General"]["StealFWRatio"].ToString();
            g.StealFruitsRatio = data["data"]["list"]["General"]["StealFruitsRatio"].ToString();
            g.StealWaterRatio = data["data"]["list"]["General"]["StealWaterRatio"].ToString();
            g.PiggyBank = data["data"]["list"]["General"]["PiggyBank"].ToString();
            g.FreeGold = data["data"]["list"]["General"]["FreeGold"].ToString();
            g.FreeWater = data["data"]["list"]["General"]["FreeWater"].ToString();
            g.FreeSteal = data["data"]["list"]["General"]["FreeSteal"].ToString();
            list.General = g;
        }
        //splitString
        SplitString(list.General.WaterNum, out WaterNum_min, out WaterNum_max);
        SplitString(list.General.PiggyBank, out saveMoney_min, out saveMoney_max);

        //seed_shop
        for (int i = 0; i < data["data"]["list"]["Seed_Shop"].Count; i++)
        {
            Seed_Shop s = new Seed_Shop();
            s.id = data["data"]["list"]["Seed_Shop"][i]["id"].ToString();
            s.SeedName = data["data"]["list"]["Seed_Shop"][i]["SeedName"].ToString();
            s.BuyType = data["data"]["list"]["Seed_Shop"][i]["BuyType"].ToString();
            s.BuyPrice = data["data"]["list"]["Seed_Shop"][i]["BuyPrice"].ToString();
            s.Unlocking = data["data"]["list"]["Seed_Shop"][i]["Unlocking"].ToString();
            s.SellPriceRed = data["data"]["list"]["Seed_Shop"][i]["SellPriceRed"].ToString();
            s.SellPriceGold = data["data"]["list"]["Seed_Shop"][i]["SellPriceGold"].ToString();
            s.ProgressBar = data["data"]["list"]["Seed_Shop"][i]["ProgressBar"].ToString();
            s.Growth = data["data"]["list"]["Seed_Shop"][i]["Growth"].ToString();
            s.FruitsNum = data["data"]["list"]["Seed_Shop"][i]["FruitsNum"].ToString();
            s.GenerateRatio = data["data"]["list"]["Seed_Shop"][i]["GenerateRatio"].ToString();
            s.exp = data["data"]["list"]["Seed_Shop"][i]["exp"].ToString();
            list.Seed_Shop.Add(s);
        }

        //level
        for (int i = 0; i < data["data"]["list"]["Level"].Count; i++)
        {
            Level v = new Level();
            v.id = data["data"]["list"]["Level"][i]["id"].ToString();
            v.Exp = data["data"]["list"]["Level"][i]["Exp"].ToString();
            v.RewardType = data["data"]["list"]["Level"][i]["RewardType"].ToString();
            v.RewardNum = data["data"]["list"]["Level"][i]["RewardNum"].ToString();
            list.Level.Add(v);
        }
        //Props
        for (int i = 0; i < data["data"]["list"]["Props"].Count; i++)
        {
            Props p = new Props();
            p.id = data["data"]["list"]["Props"][i]["id"].ToString();
            p.PropsName = data["data"]["list"]["Props"][i]["PropsName"].ToString();
            p.Ratio = data["data"]["list"]["Props"][i]["Ratio"].ToString();
            p.PropsFrequency = data["data"]["list"]["Props"][i]["PropsFrequency"].ToString();
            p.CountdownOfProps = data["data"]["list"]["Props"][i]["CountdownOfProps"].ToString();
            p.Desc = data["data"]["list"]["Props"][i]["Desc"].ToString();
            list.Props.Add(p);
        }//Dynamic

       Debug.Log("初始化动态");

        // Robots from the dynamic section are appended to TenRobot after any already there.
        JsonData tenDynamic = data["data"]["dynamic"]["data"];
        for (int i = 0; i < tenDynamic.Count; i++)
        {
            Robot tenRobot = new Robot();
            tenRobot.id = int.Parse(tenDynamic[i]["id"].ToString());
            tenRobot.level = tenDynamic[i]["level"].ToString();
            tenRobot.nickname = tenDynamic[i]["nickname"].ToString();
            tenRobot.heat_img = tenDynamic[i]["heat_img"].ToString();
            list.TenRobot.Add(tenRobot);
        }

        // Seeds and warehouse are set up before the save is read, since ReadLocalJson calls
        // SeedStore.TreePic for a planted tree.
        Debug.Log("初始化种子");
        seedstore.InitSeed();
        Debug.Log("初始化商店");
        wareHouse.Initwarehouse();

        Debug.Log("初始化后 读json");
        recordJson.ReadJson();

        Debug.Log("初始化后 sdk钱");
        // The SDK withdraw JSON is fetched and parsed once, then the same object is handed to the
        // friend, withdraw and welfare initialisers.
        string sdkWithDrawStr = NorroBexCallback.Instance.getWithDraw();//一次性获取数据
        Debug.Log("sdk1");
        JsonData sdkWithDraw = JsonMapper.ToObject(sdkWithDrawStr);
        Debug.Log("sdk1——1");
        inviteFriend.InitFriendList(sdkWithDraw);
        Debug.Log("sdk2");
        withDraw.InitWithDraw(sdkWithDraw);
        Debug.Log("sdk3");
        personWelfare.InitPersonWelfare(sdkWithDraw);
        Debug.Log("sdk4");
        NorroBexCallback.Instance.recordMoneyList();
        Debug.Log("初始化后 sdk");
      

        Debug.Log("加载数据");
    }//end ReadJson


    //读取机器人昵称 的方法
    public void GetnickName(string path)
    {
        // Reads the robot-name file the same way as ReadJson: create if absent, decrypt, then
        // parse.
        FileInfo t = new FileInfo(path);
        if (!File.Exists(path))
        {
            t.CreateText().Close();

        }

        StreamReader sr = new StreamReader(path);
        string jsonStr = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();
        JsonData data = JsonMapper.ToObject(ReceiveNetData.Decrypt(jsonStr));

        // The loop runs once per member of data, but reads data.data by key each time, so
        // list.robot holds the values from the last pass.
        for (int i = 0; i < data["data"].Count; i++)
        {
            Robot robot = new Robot();
            robot.id = int.Parse(data["data"]["id"].ToString());
            robot.level = data["data"]["level"].ToString();
            robot.nickname = data["data"]["nickname"].ToString();
            robot.heat_img = data["data"]["heat_img"].ToString();
            list.robot = robot;
        }
        
    }
    //读取动态界面 机器人昵称 的方法
    public void GetDynamicnickName(string path)
    {
        // Same file handling as the other readers; the robots in data.list are appended to
        // TenRobot.
        FileInfo t = new FileInfo(path);
        if (!File.Exists(path))
        {
            t.CreateText().Close();

        }

        StreamReader sr = new StreamReader(path);
        string jsonStr = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();
        JsonData data = JsonMapper.ToObject(ReceiveNetData.Decrypt(jsonStr));

        for (int i = 0; i < data["data"]["list"].Count; i++)
        {
            Robot robot = new Robot();
            robot.id = int.Parse(data["data"]["list"][i]["id"].ToString()); 
            robot.level = data["data"]["list"][i]["level"].ToString();
            robot.nickname = data["data"]["list"][i]["nickname"].ToString();
            robot.heat_img = data["data"]["list"][i]["heat_img"].ToString();
            list.TenRobot.Add(robot);
        }

    }

    //分割方法
    public void SplitString(string range, out int min, out int max)
    {
        // Expects "[min,max]". For "[10,30]", splitting on the comma gives "[10" and "30]", which
        // yield 10 and 30. Input without a comma or brackets throws IndexOutOfRangeException, and
        // surrounding spaces are accepted by int.Parse.
        string[] str = range.Split(',');
        string[] minPart = str[0].Split('[');
        string[] maxPart = str[1].Split(']');
        min = int.Parse(minPart[1]);
        max = int.Parse(maxPart[0]);
    }

    public void Update()
    {

    }


}
