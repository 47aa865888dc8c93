/*
 * Restores the player's saved game state from the local JSON save file at NetInterface.recorddata
 * into DataManager's static fields, and writes that state back. Awake first reads only the popup
 * and guide flags to set up those panels early. ReadJson is called after jsonChange has filled its
 * config list, because ReadLocalJson reads StealTimes and Appointment from it. An empty file
 * counts as a first login: defaults are built, user info from the NorroBexCallback SDK is merged
 * in, and the result is saved. A non-empty file fills DataManager and pushes the values into
 * SeedStore, growthTree and ControlPanel. Both paths then set the timed-reward, piggy-bank and
 * money widgets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RecordJson : MonoBehaviour
{

    /// <summary>
    /// Only written in SaveToLocal, where a fresh instance is created and serialized as the save
    /// content.
    /// </summary>
    private DataManager dataManager;

    private SeedStore seedstore;

    private growthTree growthTree;

    private ControlPanel controlPanel;
    /// <summary>
    /// Guide page, set from the inspector; a local position of (0,0,0) shows it in place and
    /// (0,3000,0) moves it 3000 units up.
    /// </summary>
    public GameObject m_YinDaoPage;
    /// <summary>
    /// Set at the end of Awake, so it is still unset while LocalSaveToLocal runs inside Awake.
    /// </summary>
    public static RecordJson Instance;

    private void Awake()
    {
        // Runs before the Find lookups below; it only needs getWindow.Instance and m_YinDaoPage.
        // GameObject.Find returns null when no object has that name, and the GetComponent call on
        // that null then throws.
        LocalSaveToLocal(NetInterface.recorddata);
        seedstore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
        growthTree = GameObject.Find("treeGrowth").GetComponent<growthTree>();
        controlPanel = GameObject.Find("Panel").GetComponent<ControlPanel>();
        Instance = this;
    }

    private void OnEnable()
    {
    }

    private void Start()
    {
    }
    
    /// <summary>
    /// Entry point used by jsonChange.ReadJson once the config list, seeds and warehouse are
    /// initialised.
    /// </summary>
    public void ReadJson()
    {
        ReadLocalJson(NetInterface.recorddata);
    }

    public void LocalSaveToLocal(string path)
    {
        // Creates an empty file when none exists, so the reader below gets an empty string rather
        // than a missing-file exception.
        FileInfo t = new FileInfo(path);
        if (!File.Exists(path))
        {
            t.CreateText().Close();
        }

        StreamReader sr = new StreamReader(path);

        string jsonStr = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();

        JsonData data = JsonMapper.ToObject(jsonStr);
        // An empty save is skipped here; the full first-login path in ReadLocalJson handles that
        // case later.
        if (jsonStr.Length != 0)
        {
            Debug.Log(jsonStr.Length);
            if (data.ContainsKey("isGetWindow") && data["isGetWindow"].ToString() != "")
            {
                // A non-zero isGetWindow hides the window background and zero shows it, e.g. 1
                // hides it. A value that is not an integer throws from int.Parse, and nothing in
                // this method catches it.
                DataManager.isGetWindow = int.Parse(data["isGetWindow"].ToString());
                if (DataManager.isGetWindow != 0)
                {
                    getWindow.Instance.Bg.SetActive(false);
                }
                else
                {
                    getWindow.Instance.Bg.SetActive(true);
                }
            }

            if (data.ContainsKey("IsOverYinDao") && data["IsOverYinDao"].ToString() != "")
            {
                DataManager.IsOverYinDao = bool.Parse(data["IsOverYinDao"].ToString());
                DataManager.IsOverYinDao = true;
                if (!DataManager.IsOverYinDao)
                {
                    m_YinDaoPage.transform.localPosition = new Vector3(0,0,0);
                }
                else
                {
                    m_YinDaoPage.transform.localPosition = new Vector3(0,3000f,0);
                }
            }

        }
        else
        {
            Debug.Log("加载");
        }
    }

    public void SaveToLocal()
    {
        string path = NetInterface.recorddata;
        // Set before serializing, so every save written here records isFirstLogin as true.
        DataManager.isFirstLogin = true;
        dataManager = new DataManager();
        FileInfo t = new FileInfo(path);
        if (!File.Exists(path))
        {
            t.CreateText().Close();
        }

        // The save content is whatever JsonMapper serializes from a new DataManager instance.
        string jsonStr = JsonMapper.ToJson(dataManager);

        // StreamWriter(path) replaces the existing file contents rather than appending.
        StreamWriter sw = new StreamWriter(path);
        sw.Write(jsonStr);
        sw.Close();

        // Sends level, red-bag total and gold total to the SDK as strings after the file is
        // written.
        NorroBexCallback.Instance.levelInfoPost(DataManager.level.ToString(),DataManager.TotalRedBag.ToString(),DataManager.TotalGlod.ToString());
    }

   public void ReadLocalJson(string path)
    {
        // Same create-if-absent step as LocalSaveToLocal, so a missing save is treated exactly
        // like an empty one.
        FileInfo t = new FileInfo(path);
        if (!File.Exists(path))
        {
            t.CreateText().Close();
        }

        StreamReader sr = new StreamReader(path);
        
        string jsonStr = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();


        JsonData data = JsonMapper.ToObject(jsonStr);

        Debug.Log("读取json数据长度" + jsonStr.Length);

        // Appends five zeros to isvideoLock and isPlant on each call. The later loops then
        // overwrite these slots by index from the save.
        for (int i = 0; i < 5; i++)
        {
            DataManager.isvideoLock.Add(0);
            DataManager.isPlant.Add(0);
        } //添加结束为json 赋值做流程准备

        if (jsonStr.Length == 0)//如果为首次登陆
        {
            try
            {
                Debug.Log("首次登录保存");
                getWindow.Instance.Bg.SetActive(true);
                Debug.Log("首次登录保存1");
                DataManager.IsOverYinDao = false;
                PersonYinDao.Instance.ChangeYinDao(null, -1);
                Debug.Log("首次登录保存2");
                DataManager.timeRewardFlag = 0;
                DataManager.timeRewardDays = 0;
                DataManager.rewardTotalMoney = 0;

                List<int> _collectFruitNum = new List<int>();
                _collectFruitNum.Add(0);
                _collectFruitNum.Add(0);
                _collectFruitNum.Add(0);
                _collectFruitNum.Add(0);
                _collectFruitNum.Add(0);

                DataManager.collectFruitNum = _collectFruitNum;
                Debug.Log("collectFruitNum");
                // Needs jsonChange.list already loaded; if StealTimes is not an integer string,
                // int.Parse throws and the catch below logs it.
                DataManager.recordStealTimes = int.Parse(jsonChange.list.General.StealTimes);
                Debug.Log("偷取次数" + int.Parse(jsonChange.list.General.StealTimes));
                Debug.Log(jsonChange.list.General.StealTimes);
                //树 ID  跟图片ID  未种植为 -1，种植时由 SeedStore.TreePic 赋值
                DataManager.treeId = -1;
                DataManager.treeIdPic = -1;
                DataManager.treeSlider = 0;

                // The reward money list comes from the server config, not from the save.
                DataManager.timeRewardMoney = jsonChange.list.Appointment;

                // This value is overwritten below from the server's last_login_time once user info
                // parses.
                DataManager.recordTime = GetTimeStamp(DateTime.Now);
                DataManager.dateDay = DateTime.Now.ToShortDateString();
                // Ten ads per day, the same value the daily reset uses in the non-first-login
                // path.
                DataManager.adNumPerDay = 10;
                DataManager.insertAdNum = 0;
                DataManager.isFirstLogin = true;
                DataManager.isPlay = false;
                Debug.Log("josn 首次登录后");
                //存钱罐
                DataManager.saveMoney = 0;
                DataManager.saveMoneyWithdraw = 0;
                DataManager.saveDate = DateTime.Now.ToShortDateString();
                DataManager.Steal_two = 0;
                Debug.Log("json 双倍偷取后");
                Debug.Log("立即预约后");
                // Server user info supplies the id, gold, red-bag and level. A missing key or bad
                // number aborts the rest of this block, including the save.
                string userInfoStr = NorroBexCallback.Instance.getUserInfo();//获取用户信息
                Debug.Log("获取用户信息");
                JsonData userInfo = JsonMapper.ToObject(userInfoStr);
                DataManager.user_info_id = userInfo["user_info_id"].ToString();//本地记录用户游戏ID
                DataManager.TotalGlod = double.Parse(userInfo["gold_amount"].ToString());
                DataManager.TotalRedBag = double.Parse(userInfo["red_package_amount"].ToString());
                DataManager.level = int.Parse(userInfo["user_level"].ToString());
                controlPanel.ShowLevel(DataManager.level);
                Debug.Log("显示等级");
                // Converts last_login_time to seconds since the Unix epoch expressed in local
                // time. For example, in a zone eight hours ahead of UTC, "1970-01-02 08:00:00"
                // gives 86400.
                DataManager.recordTime = (int)(DateTime.ParseExact(userInfo["last_login_time"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture) - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1))).TotalSeconds;
                Debug.Log(DataManager.recordTime);

                Debug.Log("加载机器人完毕");

                NorroBexCallback.Instance.controlPanel.m_UserName.text = userInfo["wx_nickname"].ToString();
                if(userInfo["wx_img_path"]!=null)
                    StartCoroutine(NorroBexCallback.Instance.LoadUserImage(userInfo["wx_img_path"].ToString()));
                Debug.Log("wx_img_path");
                // Writes the new defaults, so the next launch takes the non-first-login path.
                SaveToLocal();
            }
            catch (Exception e)
            {
                Debug.Log("首次登录异常信息：" + e);
            }
        }
        else//是给data里面相应的字段信息赋值
        {
            Debug.Log("非首次登录执行");
            //存档缺少的字段（如更新后新增的）取当前默认值，日期取今天
            JsonData defaults = JsonMapper.ToObject(JsonMapper.ToJson(new DataManager()));
            foreach (string key in defaults.Keys)
            {
                if (!data.ContainsKey(key)) data[key] = defaults[key] ?? DateTime.Now.ToShortDateString();
            }

                // Any parse failure in this block jumps to the catch. Fields assigned before the
                // failure keep their new values; the rest keep whatever DataManager already held.
                try
            {
                Debug.Log("非首次登录保存");
                DataManager.isGetWindow = int.Parse(data["isGetWindow"].ToString());//读取窗口
                Debug.Log("窗口Id" + DataManager.isGetWindow);
                if (DataManager.isGetWindow != 0)
                {
                    getWindow.Instance.Bg.SetActive(false);
                }
                else
                {
                    getWindow.Instance.Bg.SetActive(true);
                }

                Debug.Log("窗口Id" + getWindow.Instance.Bg.active);

                DataManager.isPlay = bool.Parse(data["isPlay"].ToString());
                DataManager.TotalWater = double.Parse(data["TotalWater"].ToString());
                DataManager.TotalMoney = double.Parse(data["TotalMoney"].ToString());
                DataManager.TotalGlod = double.Parse(data["TotalGlod"].ToString());
                DataManager.TotalRedBag = double.Parse(data["TotalRedBag"].ToString());
                DataManager.PartTotalGlod = double.Parse(data["PartTotalGlod"].ToString());
                DataManager.PartTotalRedBag = double.Parse(data["PartTotalRedBag"].ToString());

                // Fills only as many slots as _GuoShiNum already holds; a saved array shorter than
                // that makes the indexer throw.
                for (int i = 0; i < DataManager._GuoShiNum.Count;i++)
                {
                    DataManager._GuoShiNum[i] = int.Parse(data["_GuoShiNum"][i].ToString());
                }
                DataManager.level = int.Parse(data["level"].ToString());
                DataManager.Exp = int.Parse(data["Exp"].ToString());
                DataManager.isFirstLogin = bool.Parse(data["isFirstLogin"].ToString());
                DataManager.treeId = int.Parse(data["treeId"].ToString());
                DataManager.treeIdPic = int.Parse(data["treeIdPic"].ToString());
                DataManager._isHavaTree = bool.Parse(data["_isHavaTree"].ToString());
                DataManager.getTree = bool.Parse(data["getTree"].ToString());
                DataManager.treeSlider = double.Parse(data["treeSlider"].ToString());
                DataManager.recordStealTimes = int.Parse(data["recordStealTimes"].ToString());
                DataManager.OpenProps = bool.Parse(data["OpenProps"].ToString());
                DataManager.Steal_two = int.Parse(data["Steal_two"].ToString());
                DataManager.YinDaoId = int.Parse(data["YinDaoId"].ToString());
                DataManager.IsOverYinDao = bool.Parse(data["IsOverYinDao"].ToString());

                Debug.Log(" DataManager.YinDaoId：" + DataManager.YinDaoId + "DataManager.IsOverYinDao:" + DataManager.IsOverYinDao);

                Debug.Log("json 引导ID" + DataManager.YinDaoId);

                // The guide branch below reads IsOverYinDao after this assignment; the saved value
                // is read again further down.
                DataManager.IsOverYinDao = true;
                //新手引导未完成
                if (!DataManager.IsOverYinDao)
                {
                    PersonYinDao.Instance.ChangeYinDao(null,DataManager.YinDaoId);
                    m_YinDaoPage.transform.localPosition = new Vector3(0, 0, 0);
                }
                else
                {
                    m_YinDaoPage.transform.localPosition = new Vector3(0, 3000f, 0);
                }
                //待领取奖励时间赋值
                Debug.Log("json 引导");

                // The count includes the five slots appended above, so the saved isvideoLock array
                // must have at least that many entries.
                for (int i = 0; i < DataManager.isvideoLock.Count; i++)
            {
                    DataManager.isvideoLock[i] = int.Parse(data["isvideoLock"][i].ToString());
            }
            DataManager.timeRewardFlag = int.Parse(data["timeRewardFlag"].ToString());
                DataManager.timeRewardDays = int.Parse(data["timeRewardDays"].ToString());
                DataManager.timeRewardMoney = jsonChange.list.Appointment;

                DataManager.rewardTotalMoney = double.Parse(data["rewardTotalMoney"].ToString());

                DataManager.dateDay = data["dateDay"].ToString();
            DataManager.insertAdNum = int.Parse(data["insertAdNum"].ToString());
            DataManager.saveMoney = int.Parse(data["saveMoney"].ToString());
            DataManager.saveDate = data["saveDate"].ToString();

            // Restores the saved guide state and id after the guide branch above has run.
            DataManager.IsOverYinDao = bool.Parse(data["IsOverYinDao"].ToString());
            DataManager.YinDaoId = int.Parse(data["YinDaoId"].ToString());
                DataManager.UserSlider = double.Parse(data["UserSlider"].ToString());
                Debug.Log("josn  引导ID");
                //更新广告及上限
                Debug.Log(DataManager.dateDay + "::" + DateTime.Now.ToShortDateString());
            // Dates are compared as culture-formatted short date strings. On a new day the ad
            // allowance resets to 10; otherwise the saved remaining count is kept.
            if (DataManager.dateDay != DateTime.Now.ToShortDateString())
            {
                DataManager.adNumPerDay = 10;

            }
            else
            {
                DataManager.adNumPerDay = int.Parse(data["adNumPerDay"].ToString());
            }

            // Loops over the saved array length and writes by index, so
            // DataManager.collectFruitNum must already have at least that many elements.
            for (int i = 0; i < data["collectFruitNum"].Count; i++)
            {
                DataManager.collectFruitNum[i] = int.Parse(data["collectFruitNum"][i].ToString());
            }

            //初始化是否种植了种子和成长值不为空的赋值

            seedstore.isHavaTree = DataManager._isHavaTree;
            // Pushes the restored values into the scene components that show them.
            seedstore.treeId = DataManager.treeId;
            growthTree.getTree = DataManager.getTree;
            controlPanel.m_OpenProto_bool = DataManager.OpenProps;
            growthTree.isPlay = DataManager.isPlay;
            for (int i = 0; i < data["isPlant"].Count; i++)
            {
                DataManager.isPlant[i] = int.Parse(data["isPlant"][i].ToString());
            }


            controlPanel.ShowLevel(DataManager.level);

            // A tree is rebuilt only when one is flagged and its id is not -1, the value used for
            // no tree planted.
            if (DataManager._isHavaTree)
            {
                if (DataManager.treeId != -1)
                {
                    // The saved growth value drives both the slider and shitGrowthNum; above 99
                    // the tree counts as ripe and switches to fruit pictures.
                    float growth = (float)DataManager.treeSlider;
                    growthTree.m_growthSlider.gameObject.SetActive(true);
                    growthTree.CalculateGrowthNum(growth);
                    growthTree.shitGrowthNum = growth;
                    seedstore.TreePic(DataManager.treeId, DataManager.treeIdPic);
                    //判断是否成熟
                    if (DataManager.treeSlider > 99)
                    {
                        growthTree.ChangeFruitsPic();
                    }
                }

            }
            else
            {
                // With no tree, the tree image component is disabled.
                seedstore.Tree.enabled = false;
            }


            //拿取滑动条的值
            Debug.Log(DataManager.UserSlider.ToString());
            controlPanel.m_UserSlider.value = (float)DataManager.UserSlider;
            Debug.Log("json 引导2");
            // When the props flag is set, the ControlPanel props callback runs again.
            if (controlPanel.m_OpenProto_bool)
            {
                controlPanel.PlayVideoCallBackProto();
            }
            Debug.Log("json 引导3");
            //机器人模块赋值
            for (int i = 0; i < data["robotDynamicIns"].Count; i++)
            {
                RobotDynamic robot = new RobotDynamic();

                robot.AutoWater = (int)data["robotDynamicIns"][i]["AutoWater"];
                robot.randomNum = (int)data["robotDynamicIns"][i]["randomNum"];
                robot.nickname = data["robotDynamicIns"][i]["nickname"].ToString();
                robot.AutoFruits = (int)data["robotDynamicIns"][i]["AutoFruits"];
                robot.level = data["robotDynamicIns"][i]["level"].ToString();

                DataManager.robotDynamicIns.Add(robot);
            }
                Debug.Log("json 引导4");
                //用户信息json赋值处理
                JsonData userInfo = JsonMapper.ToObject(NorroBexCallback.Instance.getUserInfo());
                Debug.Log(userInfo);
            DataManager.user_info_id = userInfo["user_info_id"].ToString();//本地记录用户游戏ID
                Debug.Log(222);
                Debug.Log(userInfo["wx_nickname"].ToString());
                Debug.Log(userInfo["wx_nickname"].ToString());
            NorroBexCallback.Instance.controlPanel.m_UserName.text = userInfo["wx_nickname"].ToString();//获取用户昵称
                //获取用户头像
                if (userInfo["wx_img_path"] != null)
                    StartCoroutine(NorroBexCallback.Instance.LoadUserImage(userInfo["wx_img_path"].ToString()));
                Debug.Log(3333);
                //判断上次登录时间是否为隔夜

                DateTime loginTime = DateTime.ParseExact(userInfo["last_login_time"].ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
                Debug.Log("当前用户最后一次登录时间：" + loginTime);
                // Same epoch conversion as the first-login path.
                DataManager.recordTime = (int)(loginTime - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1))).TotalSeconds;
                Debug.Log(DataManager.recordTime);
                Debug.Log(6666);
                Debug.Log("json 引导5");
            }
                catch (Exception e)
                {
                    // On any failure, the save date becomes today and the current in-memory state
                    // overwrites the save file.
                    DataManager.saveDate = DateTime.Now.ToShortDateString();
                    SaveToLocal();
                    Debug.Log("接受数据异常信息：" + e);
                }
            }//非首次登陆结束

        //判断时间预约按钮转态
        Debug.Log("json   " + "立即领取前");

        // The timed reward shows as "claim now" when reserved on an earlier day, disabled when
        // reserved today, and "reserve now" when not reserved. For example, flag 1 with dateDay
        // from yesterday gives "立即领取".
        if (DataManager.timeRewardFlag == 1)
        {
            if (DataManager.dateDay != DateTime.Now.ToShortDateString())
            {
                NorroBexCallback.Instance.setTimeRewardStatus("立即领取");
            }
            else
            {
                NorroBexCallback.Instance.setRewardDisable();
            }
        }
        else
        {
            NorroBexCallback.Instance.setTimeRewardStatus("立即预约");
        }
        //----游园 等级控制关于文本信息---
        CollectMoney.Instance.SetDrawMoneyAmount((DataManager.rewardTotalMoney / 100f).ToString(),DataManager.adNumPerDay.ToString());

        //初始化果实收集  
        CollectMoney.Instance.InitFruitReward();
        Debug.Log("json   " + "初始化水果收集");

        //存钱罐
        //判断是否在可提现日期内
        if (DateTime.Now.AddDays(-1).ToShortDateString() == DataManager.saveDate)//如果本地文件记录的时间和昨天相同，说明可以提现
        {
            DataManager.saveMoneyWithdraw = DataManager.saveMoney;
            NorroBexCallback.Instance.setSaveMoneyBtn("领取");
            NorroBexCallback.Instance.setSaveListener();
            DataManager.saveDate = DateTime.Now.ToShortDateString();
        }
        else
        {
            //判断是否保存在同一天，保存在同一天继续对存钱罐进行添加
            if (DateTime.Now.ToShortDateString() != DataManager.saveDate)
            {
                DataManager.saveMoneyWithdraw = 0;
                DataManager.saveMoney = 0;
                NorroBexCallback.Instance.setSaveMoneyText();
            }

        }

        Debug.Log("json  " + "日期判断");
        NorroBexCallback.Instance.showRPMoney();
       NorroBexCallback.Instance.loadAllAdVideo();

    }



    /// <summary>
    /// Returns whole seconds since 1970-01-01 08:00 on dt's own clock; e.g. 1970-01-02 08:00 gives
    /// 86400. Convert.ToInt32 rounds the double to the nearest integer and throws OverflowException
    /// outside the int range.
    /// </summary>
    private int  GetTimeStamp(DateTime dt)
    {
        DateTime begin = new DateTime(1970, 1, 1, 8, 0, 0);
      return  Convert.ToInt32((dt - begin).TotalSeconds);
    }


}
