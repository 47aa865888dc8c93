/*
 * Bridges Unity and the Android native layer. Outgoing calls go through javaClass as static Java
 * calls for login, sharing, withdrawals, ads and event posts. Results come back to callback as
 * JSON strings, and callback routes them by their type field: login fills the profile, withdrawal
 * results swap panels, and a closed rewarded video goes to handleVideoLoc. That video carries a
 * location string, and handleVideoLoc matches it against the same names playNowRewardVideo is
 * called with, such as timeReward. Game state lives in the static DataManager, and RecordJson
 * writes it out after every callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using LitJson;

public class NorroBexCallback : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the latest instance; other scripts, such as ControlAudio, reach the
    /// bridge through it.
    /// </summary>
    public static NorroBexCallback Instance;
    /// <summary>
    /// Every native call in this class goes through this handle, so it must be assigned before the
    /// first of them runs.
    /// </summary>
    public AndroidJavaClass javaClass;
    AndroidJavaObject currentActivity;
    AndroidJavaClass unityPlayer;

    public Text showText;

    #region 各界面初始化，赋值
    public ControlPanel controlPanel;
    SeedStore seedStore;
    SaveMoney saveMoney;
    ChangeScene changescene;

    #endregion

    void Awake()
    {
        Instance = this;
        // The panels are found by exact GameObject name. These objects must exist and be active
        // when Awake runs, because GameObject.Find skips inactive objects and a miss makes
        // GetComponent throw.
        controlPanel = GameObject.Find("Panel").GetComponent<ControlPanel>();
        seedStore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
        saveMoney = GameObject.Find("SaveMoney").GetComponent<SaveMoney>();
        changescene = GameObject.Find("ChangeScene").GetComponent<ChangeScene>();
    }

    void OnEnable()
    {
    }

    #region 用于测试
    [SerializeField]
    public Button m_textBut;
    [SerializeField]
    public Button m_textBtn2;
    [SerializeField]
    public Button m_textBtn3;
    [SerializeField]
    public Button m_textBtn4;
    #endregion

    #region 微信提现三个子页面
    public GameObject m_contentDynamic; //动态列表
    public GameObject m_contentFriend;//我的好友
    public GameObject m_contentWithdraw;//可提现
    public GameObject m_contentWelfare;//新人福利
    public GameObject m_contentWithdrawHis;
    #endregion


    void Start()
    {
    }

    #region 微信SDK 所有回调参考

    /// <summary>
    /// jsonData must be a JSON object with a string type and, for most types, a nested jsonData
    /// object. Unknown types do nothing except reach the save at the end.
    /// </summary>
    public void callback(string jsonData)
    {
        // This Random is used only for the reward_close bonus below.
        System.Random random = new System.Random();

        //解析jsonData
        JsonData json = JsonMapper.ToObject(jsonData);

        //如果type=="wx_success"
        if (json["type"].ToString() == "wx_success")     //微信登陆
        {
            showToast("微信绑定成功");
            WxSuccess(json["jsonData"]);
        }
        else if (json["type"].ToString() == "wx_fail")      //微信登陆失败
        {
            showToast("微信绑定失败");
        }
        else if (json["type"].ToString() == "reward_error")        //激励视频失败
        {

        }
        else if (json["type"].ToString() == "reward_close")     //激励视频成功
        {
            // handleVideoLoc grants the reward for this location before the save-money bonus is
            // added.
            string videoLoc = json["jsonData"]["location"].ToString();
            handleVideoLoc(videoLoc);
            // Next excludes the maximum, so a minimum of 10 and a maximum of 20 give a bonus of 10
            // to 19.
            int saveMoney = random.Next(jsonChange.saveMoney_min, jsonChange.saveMoney_max);
            DataManager.saveMoney += saveMoney;
            setSaveMoneyText();

        }
        else if (json["type"].ToString() == "money_fail")     //红包提现失败
        {
            // Hides the in-progress panel that getGameWithDraw shows for Welfare withdrawals, then
            // shows the fail panel.
            controlPanel.m_drawingMoney.SetActive(false);
            controlPanel.m_drawFailMoney.SetActive(true);
            //每日红包提现原生广告（提现失败时）
            playNativeExpress("money_fail");
            playInsertScreenRatio("money_fail");
        }
        else if (json["type"].ToString() == "money_success")     //红包提现成功
        {
            controlPanel.m_drawingMoney.SetActive(false);
            controlPanel.m_drawSuccessMoney.SetActive(true);
            //每日红包提现原生广告（提现成功时）
            playNativeExpress("money_success");
            playInsertScreenRatio("money_success");
            //刷新微信红包金额
            flushWithDrawUI(-1);
        }
        else if (json["type"].ToString() == "money_list")     //历史提现记录
        {
            // Mode 2 is the history payload; flushWithDrawUI uses modes 1, 3, 4 and 5 for the
            // other lists. The payload is the whole history, so the list is cleared first.
            clearContent(5);
            controlPanel.sdkUpdateData(json["jsonData"], 2);
        }
        else if (json["type"].ToString() == "wxshare_success")
        {
            // A finished share rebuilds only the friend list.
            flushWithDrawUI(1);
        }

        // Runs after every type, unknown ones included, so each native result is saved once.
        RecordJson.Instance.SaveToLocal();
    }
    #endregion
    public void setSaveMoneyText()
    {
        controlPanel.m_saveMoney.transform.Find("saveImageSale/RawImage/Text").GetComponent<Text>().text = DataManager.saveMoney.ToString();
    }

    #region 提现UI刷新
    public void showRPMoney()
    {
        controlPanel.m_withDraw.transform.Find("with/RawImage/redPackage").GetComponent<Text>().text = DataManager.TotalRedBag.ToString();
        // TotalRedBag counts red-packet coins at 10000 per yuan, so 12345 shows as 1.23元 with two
        // decimals.
        controlPanel.m_withDraw.transform.Find("with/RawImage/redPackage/realMoney").GetComponent<Text>().text = (DataManager.TotalRedBag / 10000.0).ToString("#0.00") + "元";
    }

    //增加红包金币方法
    public void addRedPackage(int rpAmount)
    {
        // TotalMoney is recomputed from the coin total rather than adjusted, so the two stay in
        // step here.
        DataManager.TotalRedBag = DataManager.TotalRedBag + rpAmount;
        DataManager.TotalMoney = DataManager.TotalRedBag / 10000.0;
        showRPMoney();
    }
    public void setSaveMoneyBtn(string btnText)
    {
        controlPanel.m_saveMoney.transform.Find("getButGray/Text").GetComponent<Text>().text = btnText;
    }

    public void setSaveListener()
    {
        // The click credits saveMoneyWithdraw coins to the red bag and relabels the button for
        // tomorrow.
        controlPanel.m_saveMoney.transform.Find("getButGray").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            addRedPackage(DataManager.saveMoneyWithdraw);
            controlPanel.m_saveMoney.transform.Find("getButGray/Text").GetComponent<Text>().text =  "明日可领";
            finger.Instance.SetWindow(controlPanel.m_saveMoney);
        });
    }
    public void setRewardDisable()
    {
        // Puts the timed-reward button in its reserved state by setting the label, disabling the
        // button and hiding the hint image. The reserve branch of the handler in
        // setTimeRewardStatus repeats the same three steps.
        controlPanel.m_timeReward.transform.Find("Text").GetComponent<Text>().text = "预约成功";
        controlPanel.m_timeReward.enabled = false;
        controlPanel.m_timeReward.transform.Find("Image").gameObject.active = false;
    }

    public void setTimeRewardStatus(string showText)
    {
        controlPanel.m_timeReward.transform.Find("Text").GetComponent<Text>().text = showText;
        //领取1
        Debug.Log("领取1");
        // 立即预约 shows tomorrow's amount at index timeRewardDays. 立即领取 shows the reserved amount at
        // timeRewardDays - 1, because reserving already advanced the day count.
        if (showText == "立即预约")
        {
            // Amounts are divided by 100 before the 元 suffix, so a stored 300 displays as 3元.
            controlPanel.m_LimitedTimeReward.transform.Find("lrImageSale/lrTitleText").GetComponent<Text>().text = "明日登录再领" + (DataManager.timeRewardMoney[DataManager.timeRewardDays] / 100).ToString() + "元";
            controlPanel.m_LimitedTimeReward.transform.Find("lrImageSale/Text").GetComponent<Text>().text = (DataManager.timeRewardMoney[DataManager.timeRewardDays] / 100).ToString() + "元";
            controlPanel.m_LimitedTimeReward.transform.Find("getMoneyBut/Image").gameObject.SetActive(false);
            controlPanel.m_timeReward.transform.Find("Image").gameObject.active = false;
            Debug.Log("立即预约");
        }
        else if (showText == "立即领取")
        {
            Debug.Log("领取2");
            Debug.Log((DataManager.timeRewardMoney[DataManager.timeRewardDays - 1] / 100).ToString());
            Debug.Log(DataManager.timeRewardDays);
            // timeRewardDays must be at least 1 here, or the index would be -1.
            controlPanel.m_LimitedTimeReward.transform.Find("lrImageSale/lrTitleText").GetComponent<Text>().text = "立即领取" + (DataManager.timeRewardMoney[DataManager.timeRewardDays-1] / 100).ToString() + "元";
            controlPanel.m_LimitedTimeReward.transform.Find("lrImageSale/Text").GetComponent<Text>().text = (DataManager.timeRewardMoney[DataManager.timeRewardDays - 1] / 100).ToString() + "元";
            controlPanel.m_LimitedTimeReward.transform.Find("getMoneyBut/Image").gameObject.SetActive(true);
            controlPanel.m_timeReward.transform.FindChild("Image").GetComponent<Image>().enabled = true;
            Debug.Log(controlPanel.m_LimitedTimeReward.transform.Find("getMoneyBut/Text").localPosition);
        }
        //领取2
        Debug.Log("领取2_1");
        // The handler reads the label at click time, not showText, so later relabels, such as the
        // one in handleVideoLoc, change what a click does. Each call to this method registers one
        // more handler on the same button.
        controlPanel.m_timeReward.onClick.AddListener(delegate ()
        {
            string currentText = controlPanel.m_timeReward.transform.Find("Text").GetComponent<Text>().text;
            //领取3
            Debug.Log("领取3");
            if (currentText == "立即领取")
            {
                // Claiming only starts the video; the money is granted in handleVideoLoc when
                // reward_close returns with location timeReward.
                eventRidPost(DetailId.m_100602, 1L);
                playNowRewardVideo(false, "timeReward");
                //领取4
                Debug.Log("领取4");
            }
            else
            {
                eventRidPost(DetailId.m_100601, 1L);
                controlPanel.m_timeReward.transform.Find("Text").GetComponent<Text>().text = "预约成功";
                controlPanel.m_timeReward.enabled = false;
                controlPanel.m_timeReward.transform.Find("Image").gameObject.active = false;

                // No native callback follows a reservation, so it saves here. Example: days 2
                // become 3, and the next claim pays timeRewardMoney[2].
                DataManager.timeRewardFlag = 1;
                DataManager.timeRewardDays++;
                DataManager.dateDay = DateTime.Now.ToShortDateString();
                //领取5
                Debug.Log("领取5");
                RecordJson.Instance.SaveToLocal();
            }
        });
    }
    /// <summary>
    /// Exact names are compared first; later branches match substrings. A new location must not
    /// contain Withdraw, seed_, seedBuy_ or BagGold_ unless it belongs to that branch. Every
    /// location first rebuilds the withdraw lists.
    /// </summary>
    public void handleVideoLoc(string videoLoc)
    {
        //刷新微信红包金额
        flushWithDrawUI(-1);
        if (videoLoc == "timeReward")
        {
            DataManager.timeRewardFlag = 0;
            // The claimed amount sits one slot behind the advanced day count; with days 3 the
            // index is 2. It is clamped to 0 when no reservation advanced the count.
            int index = DataManager.timeRewardDays - 1;
            if (index < 0)
            {
                index = 0;
            }
            controlPanel.GoldMoveRed();
            //飘红包2
            Debug.Log("飘红包");
            // rewardTotalMoney is shown by CollectMoney beside the remaining ad count. Above 2000,
            // the draw coroutine starts and runs on this object.
            DataManager.rewardTotalMoney += DataManager.timeRewardMoney[index];
            RecordJson.Instance.SaveToLocal();
            CollectMoney.Instance.SetDrawMoneyAmount((DataManager.rewardTotalMoney / 100).ToString(), DataManager.adNumPerDay.ToString());
            if (DataManager.rewardTotalMoney > 2000)
            {
                StartCoroutine(CollectMoney.Instance.ISetDraw());
            }
            controlPanel.m_BgPanel.SetActive(false);
            controlPanel.m_BgPanel_1.SetActive(false);
            controlPanel.m_LimitedTimeReward.SetActive(false);
            // Resets the button for the next reservation and shows tomorrow's amount at
            // timeRewardDays, one slot past the amount just paid.
            controlPanel.m_timeReward.transform.Find("Text").GetComponent<Text>().text = "立即预约";
            controlPanel.m_timeReward.transform.Find("Image").gameObject.active = false;
            controlPanel.m_LimitedTimeReward.transform.Find("lrImageSale/lrTitleText").GetComponent<Text>().text = "明日登录再领" + (DataManager.timeRewardMoney[DataManager.timeRewardDays] / 100).ToString() + "元";
        }
        else if (videoLoc == "collection")
        {
            // Each collection video uses up one of the day's ad views. The count is saved before
            // the UI update, and at 0 the watch button is disabled.
            DataManager.adNumPerDay--;
            Debug.Log(DataManager.adNumPerDay);
            RecordJson.Instance.SaveToLocal();

            #region 检查本次看广告后是否完成收集目标
            if (DataManager.adNumPerDay == 0)
            {
                Debug.Log(DataManager.adNumPerDay + "==0");
                CollectMoney.Instance.SetDrawMoneyAmount((DataManager.rewardTotalMoney / 100).ToString(), "0");
                CollectMoney.Instance.m_collectWindow.transform.Find("LookGd/LookMoveBut").GetComponent<Button>().enabled = false;
            }
            else
            {
                Debug.Log(DataManager.adNumPerDay + "!=0");
                CollectMoney.Instance.SetDrawMoneyAmount((DataManager.rewardTotalMoney / 100).ToString(), DataManager.adNumPerDay.ToString());
            }
            #endregion
            CollectMoney.Instance.WatchAdUpdate();
        }
        else if (videoLoc.IndexOf("Withdraw") >= 0)
        {
            // The location must start with Withdraw_ followed by an integer coin amount.
            // Withdraw_500 subtracts 500 coins and 0.05 from TotalMoney.
            int withDrawAmount = int.Parse(videoLoc.Substring("Withdraw_".Length));
            DataManager.TotalRedBag = DataManager.TotalRedBag - withDrawAmount;
            DataManager.TotalMoney = DataManager.TotalMoney - (withDrawAmount / 10000.0);
            showRPMoney();
        }
        else if (videoLoc.IndexOf("seed_") >= 0)
        {
            // The full location string is passed on, so SeedStore reads its own suffix; seedBuy_
            // never contains seed_, so the two branches do not overlap.
            seedStore.LookVideoNoLock(videoLoc);
        }
        else if (videoLoc.IndexOf("seedBuy_") >= 0)
        {
            seedStore.LookVideoPlant(videoLoc);
        }
        else if (videoLoc == "freeGold")
        {
            controlPanel.PlayVideoCallBackGetGold();
        }
        else if (videoLoc == "freeWater")
        {
            controlPanel.PlayVideoCallBackGetWater();
        }
        else if (videoLoc == "stealNum")
        {
            changescene.GetStealNum();
        }
        else if (videoLoc.IndexOf("BagGold_") >= 0)
        {
            controlPanel.PlayVideoCallBackBagOrGold(videoLoc);
        }
        else if (videoLoc == "Protected")
        {
            controlPanel.PlayVideoCallBackProto();
        }
        else if (videoLoc == "DoubleSteal")
        {
            controlPanel.PlayVideoCallBackDoubleSteal();
        }
    }
    /// <summary>
    /// Clears before filling so entries don't double. -1 clears lists 2 to 5 and fills with mode 1.
    /// 1 clears the friend list and fills with mode 3. 2 clears lists 3 and 4 and fills with modes
    /// 4 and 5. Any other index clears nothing.
    /// </summary>
    public void flushWithDrawUI(int index)
    {
        Debug.Log("邀请好友，新人福利等：：" + index);
        if (index == -1)
        {
            clearContent(2);
            clearContent(3);
            clearContent(4);
            clearContent(5);
            JsonData json1 = JsonMapper.ToObject(getWithDraw());
            controlPanel.sdkUpdateData(json1, 1);//动态数据初始化
        }
        else if (index == 1)
        {
            clearContent(2);
            JsonData json2 = JsonMapper.ToObject(getWithDraw());
            controlPanel.sdkUpdateData(json2, 3);
        }
        else if (index == 2)
        {
            clearContent(3);
            clearContent(4);
            JsonData json4 = JsonMapper.ToObject(getWithDraw());
            controlPanel.sdkUpdateData(json4, 4);
            controlPanel.sdkUpdateData(json4, 5);
            Debug.Log("进入新人福利");
        }
        // Runs for every index; it only asks the native side for the withdrawal record and returns
        // nothing here.
        recordMoneyList();
    }
    #endregion
    public void WxSuccess(JsonData json)
    {
        string userID = json["user_info_id"].ToString();
        string wxOpenId = json["wx_open_id"].ToString();
        string wxNickname = json["wx_nickname"].ToString();
        string wxImgPath = json["wx_img_path"].ToString();
        //填充昵称
        controlPanel.m_UserName.text = wxNickname;
        //填充头像
        StartCoroutine(LoadUserImage(wxImgPath));
        //刷新微信红包金额
        flushWithDrawUI(-1);
        // Level, gold and red-packet totals come from a second, synchronous native query, not from
        // the login payload.
        JsonData json1 = JsonMapper.ToObject(getUserInfo());
        controlPanel.m_UserLevel.text = json1["user_level"].ToString();
        // The slider shows level over 100, so level 35 fills 0.35 of it.
        controlPanel.m_UserSlider.value = float.Parse(json1["user_level"].ToString()) / 100;
        controlPanel.m_TotalGlod.text = json1["gold_amount"].ToString();
        controlPanel.m_TotalRed.text = json1["red_package_amount"].ToString();

        DataManager.user_info_id = userID;
        DataManager.TotalGlod = double.Parse(json1["gold_amount"].ToString());
        DataManager.TotalRedBag = double.Parse(json1["red_package_amount"].ToString());
    }
    public IEnumerator LoadUserImage(string path)
    {
        WWW www = new WWW(path);
        // Waits until the download finishes, so the head texture appears on a later frame than the
        // nickname.
        yield return www;
        // 图片获取到后放在Image组件上
        controlPanel.m_UserHead.texture = www.texture;
    }
    public string getUserInfo()
    {
        return javaClass.CallStatic<string>("getUserInfo");
    }
    /// <summary>
    /// index:清空节点编号 1、动态列表 2、我的好友 3、可领取现金 4、新人福利
    /// </summary>
    /// <param name="index"></param>
    public void clearContent(int index)
    {
        // index must be 1 to 5, where 5 is the withdrawal history list; any other value leaves
        // m_Content null.
        GameObject m_Content = null;
        if (index == 1)
        {
            m_Content = m_contentDynamic;
        }
        else if (index == 2)
        {
            m_Content = m_contentFriend;
        }
        else if (index == 3)
        {
            m_Content = m_contentWithdraw;
        }
        else if (index == 4)
        {
            m_Content = m_contentWelfare;
        }
        else if (index == 5)
        {
            m_Content = m_contentWithdrawHis;
        }
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and every child is reached by index.
        for (int i = 0; i < m_Content.transform.childCount; i++)
        {
            Destroy(m_Content.transform.GetChild(i).gameObject);
        }

    }
    public void getWxBind()
    {
        javaClass.CallStatic("getWxBind");
    }
    public void getGameWithDraw(string with_draw_id, string with_draw_type)
    {
        Debug.Log("提现ID" + with_draw_id + "提现类型：" + with_draw_type);
        // The withdrawal goes to the native side only when WeChat is bound. The money_success and
        // money_fail callbacks hide the Welfare in-progress panel again. Otherwise binding starts
        // instead, and the withdrawal is not retried here.
        if (isWXBind())
        {
            if (with_draw_type == "Welfare")
            {
                controlPanel.m_drawingMoney.SetActive(true);
                Debug.Log("提现中");
            }
            javaClass.CallStatic("getGameWithDraw", with_draw_id, with_draw_type);
            Debug.Log("提现成功");
        }
        else
        {
            Debug.Log("绑定微信");
            javaClass.CallStatic("getWxBind");
        }

    }
    public string getWithDraw()
    {
        return javaClass.CallStatic<string>("getDrawMission");
    }
    public void recordMoneyList()
    {
        javaClass.CallStatic("recordMoneyList");
    }
    public void loadAllAdVideo()
    {
        javaClass.CallStatic("loadAllAdVideo");
    }
    public void playNowRewardVideo(bool isdirection, string location)
    {
        // The ad slot follows the location. welfare, Withdraw_ and timeReward use A. Names
        // containing free or seed use B. The rest, such as collection, Protected and DoubleSteal,
        // use C. The checks run in order, so a name that matches two rules takes the earlier one.
        if (location == "welfare")
        {
            javaClass.CallStatic("playfromRewardVideo", location, "A");
        }
        else if (location.IndexOf("Withdraw_") >= 0)
        {
            //所有现金提现补查广告
            javaClass.CallStatic("playfromRewardVideo", location, "A");
        }
        else if (location.IndexOf("timeReward") >= 0)
        {
            //限时领取补查广告
            javaClass.CallStatic("playfromRewardVideo", location, "A");
        }
        else if (location.IndexOf("free") >= 0)
        {
            //免费领取水、金币补查广告
            javaClass.CallStatic("playfromRewardVideo", location, "B");
        }
        else if (location.IndexOf("seed") >= 0)
        {
            //种子解锁及小窝升级补查广告
            javaClass.CallStatic("playfromRewardVideo", location, "B");
        }
        else
        {
            //双倍收获及保护盾补查广告
            javaClass.CallStatic("playfromRewardVideo", location, "C");
        }
    }
    public void playFullScreen(string location)
    {
        javaClass.CallStatic("playFullScreen", location);
    }
    public void playInsertScreenRatio(string location)
    {
        System.Random random = new System.Random();

        // A roll of 51 to 99 (49 in 100) shows an interstitial and resets the miss count; any
        // other roll adds a miss. The third miss in a row forces a show: counts 1, 2, 3, and 3 > 2
        // plays and resets. The count lives in DataManager, so a streak spans calls.
        if (random.Next(0, 100) > 50)
        {
            playInsertScreen(location);
            DataManager.insertAdNum = 0;
        }
        else
        {
            DataManager.insertAdNum++;
        }
        if (DataManager.insertAdNum > 2)
        {
            playInsertScreen(location);
            DataManager.insertAdNum = 0;
        }
    }
    public void playInsertScreen(string location)
    {
        // freeWater uses slot A and every other location uses B; playNativeExpress splits the same
        // way.
        if (location == "freeWater")
        {
            javaClass.CallStatic("playInsertScreen", location, "A");
        }
        else
        {
            javaClass.CallStatic("playInsertScreen", location, "B");
        }
    }

    public void playNativeExpress(string location)
    {
        if (location == "freeWater")
        {
            javaClass.CallStatic("playNativeExpress", location, "A");
        }
        else
        {
            javaClass.CallStatic("playNativeExpress", location, "B");
        }
    }

    public void playNativeExpressClose()
    {
        javaClass.CallStatic("playNativeExpressClose");
    }

    public void PlaySelfPolicy()
    {
        javaClass.CallStatic("startWebView");
    }

    public void eventRidPost(string app_rid, long value)
    {
        // The timed-reward button posts 100601 when reserving and 100602 when claiming, each with
        // value 1.
        javaClass.CallStatic("eventRidPost", app_rid, value);
    }


    #region U3d接口

    /// <summary>
    /// 获取游戏相关信息 拼接成Json字符串
    /// </summary>
    /// <returns></returns>
    public static string getUnityInfoData()
    {
        //返回字段：玩家分享的分享码，屏幕分辨率
        JObject info = new JObject();
        info.Add("share_code", DataManager.user_info_id);
        info.Add("resolution", Screen.width + "x" + Screen.height);
        return info.ToString(Formatting.None);
    }
    /// <summary>
    /// 当前时间戳 毫秒
    /// </summary>
    /// <returns>The current time.</returns>
    public static long getCurrentTime()
    {
        //返回字段：毫秒级时间戳
        return DateTimeOffset.Now.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// 获取游戏红包数额 返回的是红包数额 不是金币数量
    /// </summary>
    /// <returns>The red number.</returns>
    public static string getRedNumber()
    {
        //返回字段：红包数额，玩家累计金币总额
        JObject red = new JObject();
        red.Add("red_package_amount", (DataManager.TotalRedBag / 10000.0).ToString("#0.00"));
        red.Add("gold_amount", DataManager.TotalGlod);
        return red.ToString(Formatting.None);
    }

    /// <summary>
    /// 游戏内部金币的兑换
    /// </summary>
    /// <param name="item_id">Item identifier.</param>
    /// <param name="item_count">Item count.</param>
    public static void SaleGoods(string item_id, int item_count)
    {
    }
    #endregion

    #region 微信SDK接口

    /// <summary>
    /// 弹出提示
    /// </summary>
    /// <param name="text">提示文字</param>
    public void showToast(string text)
    {
        javaClass.CallStatic("showToast", text);
    }
    /// <summary>
    /// 微信分享接口
    /// </summary>
    public void getWxShared()
    {
        javaClass.CallStatic("getWxShared");
    }

    /// <summary>
    /// 调用此方法上传用户等级，红包，金币数额
    /// </summary>
    public void levelInfoPost(string level, string rp_amount, string gold_amount)
    {
        javaClass.CallStatic("levelInfoPost", level, rp_amount, gold_amount);
    }
    /// <summary>
    /// 检查微信是否绑定
    /// </summary>
    public bool isWXBind()
    {
        // Queried synchronously on each withdrawal attempt.
        return javaClass.CallStatic<bool>("isWXBind");
    }
    #endregion
}
