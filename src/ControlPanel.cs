/*
 * Runs the main game screen. It mirrors the water, red-bag and gold totals from DataManager into
 * text labels every physics step, turns numbered button clicks into popups and reward-video
 * requests, and applies each reward when its video callback arrives. Awake finds sibling
 * components by object name and records the start positions of the fly-in icons, and OnEnable
 * registers every button with a case number that changePanel switches on. Most popups also show
 * the shared backdrop m_BgPanel, which the close buttons and the reward callbacks hide again.
 * Reward videos are requested with a location string, and the matching PlayVideoCallBack method
 * credits DataManager and closes its popup.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// The serialized references below are used without null checks in Awake, OnEnable and the popup
/// methods, so each one must be assigned in the scene.
/// </summary>
public class ControlPanel : MonoBehaviour
{
    /// <summary>
    /// Refreshed from DataManager by AlterMoney on every FixedUpdate, so other code only has to
    /// change DataManager.
    /// </summary>
    public Text m_TotalWater;
    public Text m_TotalRed;
    public Text m_TotalGlod;
    [Header("用户等级")] 
    public Text m_UserLevel;

    /// <summary>
    /// Set by GetSlider to the share of the current level's Exp threshold already reached, rounded
    /// to two decimals.
    /// </summary>
    public Slider m_UserSlider;

    [Header("第一部分")]
    public RawImage m_UserHead;

    public Text m_UserName;
    public GameObject m_btn_withDrawHead;
    public Text m_Level;
    public Scrollbar m_LevelSlider;
    [Header("第二部分")]
    public GameObject m_Bth_LimitedTimeReward;

    public GameObject m_Bth_CollectMoney;
    public GameObject m_Bth_Dynamic;
    public GameObject m_Bth_inviteFriend;
    public GameObject m_Bth_collectMoney;
    public GameObject m_Bth_newPersonMoney;
    public GameObject m_Bth_daoJu;
    [Header("第四部分")]

    public GameObject m_Bth_StealWater;
    public GameObject m_Bth_SeedStore;
    public GameObject m_Bth_cangKu;
    public GameObject m_Bth_waterAmount;
    [Header("提现")]
    public GameObject m_Bth_WithdrawMiddle;

    public GameObject m_Bth_WithdrawFile;
    public GameObject m_Bth_WithdrawSuccess;

    [Header("弹窗")]

    public GameObject m_LimitedTimeReward;
    [Header("道具")]
    public GameObject m_PropsImage;

    public GameObject m_PropsRawImage;
    public GameObject m_SafetyMask;
    public GameObject m_DoubleStealImage;
    public GameObject m_saveMoney;
    public GameObject m_inviteFriend;
    public GameObject m_withDraw;
    public GameObject m_NewPersonMoney;
    public GameObject m_collectMoney;
    public GameObject m_dynamic;
    public GameObject m_wareHouse;
    public GameObject m_sell;
    public GameObject m_sellAll;
    public GameObject m_seedStore;
    public GameObject m_seedStoreSingle;
    public GameObject m_recordMoney;
    public GameObject m_drawFailMoney;
    public GameObject m_drawFailMoneyCollect;
    public GameObject m_drawSuccessMoney;
    public GameObject m_drawingMoney;
    public GameObject m_getWater;
    public GameObject m_getGold;
    public GameObject m_getLevel;
    public GameObject m_getLock;

    [Header("GetLevel  动画")] 
    public GameObject m_RedMoveSin;

    /// <summary>
    /// Each red-bag icon flies to m_LevelMovePos[0] in RedMove and is put back at its Awake
    /// position afterwards.
    /// </summary>
    public GameObject[] m_RedMove;
    /// <summary>
    /// Each gold icon flies to m_LevelMovePos[1] in GoldMove; it is indexed by the same counter as
    /// m_RedMove in Awake.
    /// </summary>
    public GameObject[] m_GoldMove;
    /// <summary>
    /// Local start positions captured in Awake, one per icon and in the same order, so IRedMove and
    /// IGoldMove can reset the icons after each flight.
    /// </summary>
    private List<Vector3> listRedMove;
    private List<Vector3> listGoldMove;

    /// <summary>
    /// Index 0 is the red-bag target and index 1 the gold target, so the list needs at least two
    /// entries.
    /// </summary>
    public List<GameObject> m_LevelMovePos;
    /// <summary>
    /// GoldMoveRed moves m_RedMoveSin from index 0 to index 1 of this list.
    /// </summary>
    public List<GameObject> m_RedBagMovePos;
    public GameObject m_AnimatUpLevel;
    public PlayableDirector playable;

    [Header("防护罩")]
    public RawImage m_ProtoImage;

    /// <summary>
    /// Kept equal to DataManager.OpenProps by PlayVideoCallBackProto and PlayVideoNoProto.
    /// </summary>
    public bool m_OpenProto_bool;

    public int m_Steal_two;

    [Header("大背景")]
    public GameObject m_BgPanel;

    public GameObject m_BgPanel_1;

    [Header("水壶")]
    public GameObject m_kettlt;

    [Header("播放广告")]
    public GameObject m_PlayGG;

    public Text m_TextData;

    [Header("水")] public GameObject m_WaterPar;
    /// <summary>
    /// Droplets shown one by one by MakeWater while the kettle plays.
    /// </summary>
    public GameObject[] m_Water;

    [Header("广告按钮")]
    public Button m_timeReward;

    [Header("规则说明")]
    public GameObject m_speekImage;

    public GameObject m_speekImage1;

    public bool _isCanCloseBg;
    [Header("设置")] 
    public GameObject m_SetAudio;

    AndroidJavaClass javaClass;
    AndroidJavaObject currentActivity;
    AndroidJavaClass unityPlayer;
    private SeedStore seedstore;
    private growthTree growthtree;
    private WareHouse wareHouse;
    private EnemyDynamic enemyDynamic;
    private InviteFriend inviteFriend;
    private WithDraw withDraw;
    private PersonWelfare personWelfare;
    private WithDrawHis withDrawHis;
    private PropsMove propsMove;
    /// <summary>
    /// Starts true so the dynamic list loads once, on the first visit to case 8; later visits only
    /// show the panel.
    /// </summary>
    private bool isAutoPer = true;
    /// <summary>
    /// True while a kettle sequence is running, so a second tap cannot start another sequence on
    /// top of it.
    /// </summary>
    bool isplay;

    public void Awake()
    {
        // GameObject.Find only returns active objects whose name matches exactly, so each named
        // object must exist and be active when Awake runs, or GetComponent is called on null.
        seedstore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
        growthtree = GameObject.Find("treeGrowth").GetComponent<growthTree>();
        wareHouse = GameObject.Find("WareHouse").GetComponent<WareHouse>();
        enemyDynamic = GameObject.Find("Dynamic").GetComponent<EnemyDynamic>();
        inviteFriend = GameObject.Find("InviteFriend").GetComponent<InviteFriend>();
        withDraw = GameObject.Find("WithDraw").GetComponent<WithDraw>();
        personWelfare = GameObject.Find("Welfare").GetComponent<PersonWelfare>();
        withDrawHis = GameObject.Find("WithDrawHis").GetComponent<WithDrawHis>();
        propsMove = GameObject.Find("Props").GetComponent<PropsMove>();
        // Java class handle used by PlaY_GG for its static call.
        javaClass = new AndroidJavaClass("com.cylarix.ytBUIS.YTBusiSdk");
        listRedMove = new List<Vector3>();
        listGoldMove = new List<Vector3>();
        // The loop runs over m_RedMove.Length but also indexes m_GoldMove, so m_GoldMove needs at
        // least as many entries as m_RedMove.
        for (int i = 0; i < m_RedMove.Length; i++)
        {
            listRedMove.Add(m_RedMove[i].transform.localPosition);
            listGoldMove.Add(m_GoldMove[i].transform.localPosition);
        }
    }

    /// <summary>
    /// 数据初始化
    /// </summary>
    /// <param name="jsonData"></param>
    /// <param name="type"> 1是正常打开即初始化 2是打开提现记录 3 是打开邀请 4 是打开提现 5 是打开新人福利</param>
    public void sdkUpdateData(JsonData jsonData, int type)
    {
        Debug.Log("sdkUpdateData：" + jsonData);

        // The type code picks which sub-panels receive the data; any code other than 1 to 5 only
        // logs it. Type 1 is the only one that feeds three panels at once.
        if (type == 1)
        {
            //初始化好友列表
            inviteFriend.InitFriendList(jsonData);
            //初始化提现
            withDraw.InitWithDraw(jsonData);
            //初始化新人福利
            personWelfare.InitPersonWelfare(jsonData);
            return;
        }

        if (type == 2)
        {
            withDrawHis.InitWithDrawHis(jsonData);
            //初始化提现历史
            return;
        }

        if (type == 3)
        {
            //更新好友列表
            inviteFriend.InitFriendList(jsonData);
            return;
        }

        if (type == 4)
        {
            Debug.Log("初始化提现");
            //更新提现
            withDraw.InitWithDraw(jsonData);
            return;
        }

        if (type == 5)
        {
            Debug.Log("初始新人福利");
            personWelfare.InitPersonWelfare(jsonData);
        }
    }

    public void OnEnable()
    {
        // The number given to UIEventListener.Get is passed back as i to changePanel; here 5 opens
        // the withdrawal panel.
        UIEventListener.Get(m_btn_withDrawHead, 5).onIntClick += changePanel;
        //限时奖励
        UIEventListener.Get(m_Bth_LimitedTimeReward, 1).onIntClick += changePanel;

        UIEventListener.Get(m_Bth_CollectMoney, 7).onIntClick += changePanel;
        UIEventListener.Get(m_Bth_Dynamic, 8).onIntClick += changePanel;

        UIEventListener.Get(m_Bth_inviteFriend, 4).onIntClick += changePanel;
   
     

        //收取金币
        UIEventListener.Get(m_Bth_collectMoney, 3).onIntClick += changePanel;

        //新人福利
        UIEventListener.Get(m_Bth_newPersonMoney, 6).onIntClick += changePanel;
        //道具盒子
        UIEventListener.Get(m_Bth_daoJu, 2).onIntClick += changePanel;

        //种子商店
        UIEventListener.Get(m_Bth_SeedStore, 11).onIntClick += changePanel;
        //仓库
        UIEventListener.Get(m_Bth_cangKu, 9).onIntClick += changePanel;
        //浇水
        UIEventListener.Get(m_Bth_waterAmount, 17).onIntClick += changePanel;

        //播放视频获取水滴
        UIEventListener.Get(m_getWater.transform.FindChild("getWater").gameObject, 18).onIntClick += changePanel;
        //播放视频获取金币
        UIEventListener.Get(m_getGold.transform.FindChild("getGold").gameObject, 21).onIntClick += changePanel;
 
        //播放视频获取红包或者金币
        UIEventListener.Get(m_getLevel.transform.FindChild("getLevel").gameObject, 22).onIntClick += changePanel;
        // getLevel uses 22, which requests a video for a doubled level reward, while
        // getLevelSingle uses 25, which grants the plain reward at once.
        UIEventListener.Get(m_getLevel.transform.FindChild("getLevelSingle").gameObject, 25).onIntClick += changePanel;

        //播放视频获取防护罩
        UIEventListener.Get(m_SafetyMask.transform.Find("getBut").gameObject, 23).onIntClick += changePanel;
        //播放视频获取双倍偷取
        UIEventListener.Get(m_DoubleStealImage.transform.Find("getBut").gameObject, 27).onIntClick += changePanel;
        //提现
        UIEventListener.Get(m_Bth_WithdrawMiddle, 16).onIntClick += changePanel;
        //提现记录
        UIEventListener.Get(m_Bth_WithdrawFile, 14).onIntClick += changePanel;
        //提现成功
        UIEventListener.Get(m_Bth_WithdrawSuccess, 15).onIntClick += changePanel;
        //关闭大背景
        UIEventListener.Get(m_BgPanel_1).onClick += closeBg;
        //游戏规则
        UIEventListener.Get(m_speekImage).onClick += closeBg;
        //提现失败知道了
        UIEventListener.Get(m_speekImage1).onClick += closeBg;
        //播放广告
        UIEventListener.Get(m_PlayGG).onClick += PlaY_GG;
        //关闭提现
        UIEventListener.Get(m_drawSuccessMoney.transform.Find("downBut").gameObject, 20)
            .onIntClick += changePanel;
        //关闭提现失败
        UIEventListener.Get(m_drawFailMoney.transform.Find("downBut").gameObject, 20)
            .onIntClick += changePanel;
    }

    private void FixedUpdate()
    {
        // Re-reads the totals every physics step, so they show up no matter which method changed
        // them.
        AlterMoney();
    }

    /// <summary>
    /// 事件控制
    /// </summary>
    /// <param name="ga"></param>
    /// <param name="i"></param>
    public void changePanel(GameObject ga, int i)
    {
        // Every click plays sound 0 before the switch, including clicks that only close something.
        ControlAudio.Instance.PlayAudio(0);
        // Every case except watering (17) shows the backdrop first. Cases 5, 14, 15, 16, 20, 23
        // and 27 hide it again right away, and a number with no case, such as 19, leaves only the
        // backdrop showing.
        if (i != 17)
        {
            m_BgPanel.SetActive(true);
        }

        switch (i)
        {
            //限时奖励
            case 1:
                NorroBexCallback.Instance.eventRidPost(SeedStoreId.m_1006, 1L);
                m_LimitedTimeReward.SetActive(true);
                break;
            //道具盒子
            case 2:
                // PropsId 0 opens the shield popup; any other value opens the double-steal popup,
                // whose count text comes from Props[1].PropsFrequency and throws on a non-integer
                // value.
                if (propsMove.PropsId == 0)
                {
                    finger.Instance.SetWindow(m_SafetyMask);
                    m_SafetyMask.SetActive(true);
                    m_DoubleStealImage.SetActive(false);
                    Debug.Log("防护罩");
                }
                else
                {
                    finger.Instance.SetWindow(m_DoubleStealImage);
                    m_DoubleStealImage.SetActive(true);
                    m_DoubleStealImage.transform.FindChild("protectText").GetComponent<Text>().text =
                        "获得双倍偷取" + int.Parse(jsonChange.list.Props[1].PropsFrequency) +
                        "次";
                    m_SafetyMask.SetActive(false);
                    Debug.Log("双倍偷取");
                }
                NorroBexCallback.Instance.eventRidPost(SeedStoreId.m_1007, 1L);
                break;
            //存钱罐
            case 3:
                m_saveMoney.SetActive(true);
                NorroBexCallback.Instance.eventRidPost(SeedStoreId.m_1008, 1L);
                break;
            //邀请好友
            case 4:
                m_inviteFriend.SetActive(true);
                NorroBexCallback.Instance.flushWithDrawUI(1);    //刷新邀请界面
                NorroBexCallback.Instance.eventRidPost("1012", 1L);
                break;
            //提现
            case 5:
                NorroBexCallback.Instance.eventRidPost(SeedStoreId.m_1011, 1L);
                NorroBexCallback.Instance.flushWithDrawUI(2);    //刷新提现界面
                NorroBexCallback.Instance.showRPMoney();         //查询钱
                m_withDraw.SetActive(true);
                m_BgPanel.SetActive(false);
                break;
            //新人福利
            case 6:
                NorroBexCallback.Instance.eventRidPost("1013", 1L);
                NorroBexCallback.Instance.flushWithDrawUI(2);    //刷新提现界面
                m_NewPersonMoney.SetActive(true);
                break;
            //收取红包
            case 7:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100603, 1L);
                m_collectMoney.SetActive(true);
                break;
            //动态
            case 8:
                NorroBexCallback.Instance.eventRidPost(SeedStoreId.m_1005, 1L);
                m_dynamic.SetActive(true);
                // Only the first visit triggers LoadDynamicSinceLastLogin; isAutoPer then stays
                // false for the life of this component.
                if (isAutoPer)
                {
                    EnemyDynamic.Instance.LoadDynamicSinceLastLogin();
                    isAutoPer = false;
                }
                break;
            //仓库
            case 9:
                NorroBexCallback.Instance.eventRidPost(SeedStoreId.m_1003, 1L);
                m_wareHouse.SetActive(true);
                // Fruit counts and the sell total are refreshed each time the warehouse opens, so
                // they reflect the current data.
                wareHouse.SetFruitsNum();
                wareHouse.ShowTotalSell();
                break;
            //售卖
            case 10:
                m_sell.SetActive(true);
                NorroBexCallback.Instance.eventRidPost(SeedStoreId.m_1008, 1L);
                break;
            //种子商店
            case 11:
                m_seedStore.SetActive(true);
                // Seed buttons are reset on each opening of the store.
                seedstore.ResetSeedBut();
                NorroBexCallback.Instance.eventRidPost(SeedStoreId.m_1002, 1L);
                break;
            case 12:
                m_seedStoreSingle.SetActive(true);
                break;
            case 13:
                NorroBexCallback.Instance.eventRidPost("101110", 1L);
                m_recordMoney.SetActive(true);
                break;
            // 提现失败
            case 14:
                m_drawFailMoney.SetActive(true);
                m_BgPanel.SetActive(false);
                break;
            //提现成功
            case 15:
                m_drawSuccessMoney.SetActive(true);
                m_BgPanel.SetActive(false);
                break;
            //提现中
            case 16:
                m_drawingMoney.SetActive(true);
                m_BgPanel.SetActive(false);
                break;

            //浇水
            case 17:
                PlayKettlt();
                break;
            //播放视频获取水滴
            case 18:
                PlayVideoWater();
                break;
            //播放视频获取金币取消按钮
            case 20:
                m_BgPanel.SetActive(false);
                NorroBexCallback.Instance.playNativeExpressClose();
                break;
            //播放视频获取金币
            case 21:
                PlayVideoGetGold();
                break;
            //播放视频获取红包或者金币
            case 22:
                PlayVideoBagOrGold();
                break;
            //播放视频获取防护罩
            case 23:
                m_BgPanel.SetActive(false);
                PlayVideoProto();
                break;
            //点击获得防护罩
            case 24:
                m_SafetyMask.SetActive(true);
                break;
            //点击获得等级礼包
            case 25:
                LevelGetGoldOrBag();
                break;
            case 26://设置页面
                SetAudio();
                break;
            case 27://播放视频获取双倍偷取
                m_BgPanel.SetActive(false);
                PlayVideoDoubleSteal();
                break;
        }
    }

    /// <summary>
    /// 关闭大背景
    /// </summary>
    /// <param name="g"></param>
    public void closeBg(GameObject g)
    {
        // All three are hidden whichever object was clicked, so one handler serves the rules text,
        // the failure notice and the outer backdrop.
        m_speekImage.SetActive(false);
        m_BgPanel_1.SetActive(false);
        m_speekImage1.SetActive(false);
    }


    /// <summary>
    /// 水壶施肥
    /// </summary>
    public void PlayKettlt()
    {
        // Watering needs timed steps, so the work runs as a coroutine.
        StartCoroutine(IPlayKettlt());
    }

    public IEnumerator IPlayKettlt()
    {
        // Checks in order: no tree shows TextMove(4), a tree in recovery shows TextMove(3), less
        // than 100 water opens the free-water popup, and otherwise the kettle sequence runs.
        if (seedstore.isHavaTree == true)
        {
            if (growthtree.getTree == false) //成长期间施肥
            {

                if (DataManager.TotalWater >= 100) //总水滴大于100
                {
                    DataManager.IsOverYinDao = true;
                    if (DataManager.IsOverYinDao == false)
                    {
                        if (isplay == false)
                        {
                            StartCoroutine(MakeWater());
                            isplay = true;
                            Animator MyanimatorComponent = m_kettlt.GetComponent<Animator>();
                            AnimatorStateInfo _currentStateInfo =
                                MyanimatorComponent
                                    .GetCurrentAnimatorStateInfo(0); //允许调用MyanimatorComponent  的函数
                            m_kettlt.SetActive(true);
                            MyanimatorComponent.Play("kettle");
                            ControlAudio.Instance.PlayAudio(5);
                            m_AnimatUpLevel.SetActive(true);
                            yield return new WaitForSeconds(1);
                            m_AnimatUpLevel.SetActive(false);
                            yield return new WaitForSeconds(1);
                            DataManager.TotalWater -= 500;
                            m_kettlt.SetActive(false);
                            isplay = false;
                            seedstore.GrowTreeYinDao();
                        }
                    }
                    else
                    {
                        // isplay blocks a second tap until the two one-second waits below have
                        // finished.
                        if (isplay == false)
                        {
                            StartCoroutine(MakeWater());
                            isplay = true;
                            Animator MyanimatorComponent = m_kettlt.GetComponent<Animator>();
                            AnimatorStateInfo _currentStateInfo =
                                MyanimatorComponent
                                    .GetCurrentAnimatorStateInfo(0); //允许调用MyanimatorComponent  的函数
                            m_kettlt.SetActive(true);
                            MyanimatorComponent.Play("kettle");
                            ControlAudio.Instance.PlayAudio(5);
                            m_AnimatUpLevel.SetActive(true);
                            yield return new WaitForSeconds(1);
                            m_AnimatUpLevel.SetActive(false);
                            yield return new WaitForSeconds(1);
                            // The cost comes from WateringNum in the config and is taken after the
                            // animation. For example, 150 water with WateringNum "100" leaves 50,
                            // and then GrowTree runs.
                            DataManager.TotalWater -= int.Parse(jsonChange.list.General.WateringNum);
                            m_kettlt.SetActive(false);
                            isplay = false;
                            seedstore.GrowTree();
                        }
                    }
                }
                else
                {
                    WaterWondow();
                }
            }
            else //恢复期间施肥
            {
                seedstore.TextMove(3);
            }
        }

        else
        {
            seedstore.TextMove(4);
        }
    }


    public IEnumerator MakeWater()
    {
        // Droplets turn on 0.3 s apart, first indices 0 and 1 and then 3 to the end. With six
        // entries that is five droplets over 1.5 s.
        for (int i = 0; i < 2; i++)
        {
            m_Water[i].SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }

        for (int j = 3; j < m_Water.Length; j++)
        {
            m_Water[j].SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// 关闭所有界面
    /// </summary>
    /// <param name="g"></param>
    public void CloseAllPanel(GameObject g)
    {
        // Hides the content popups and the backdrop; m_getLock, m_SafetyMask and
        // m_DoubleStealImage are left as they are. The parameter is unused and only matches the
        // click-handler signature.
        m_LimitedTimeReward.SetActive(false);
        m_saveMoney.SetActive(false);
        m_inviteFriend.SetActive(false);
        m_withDraw.SetActive(false);
        m_NewPersonMoney.SetActive(false);
        m_collectMoney.SetActive(false);
        m_dynamic.SetActive(false);
        m_wareHouse.SetActive(false);
        m_sell.SetActive(false);
        m_seedStore.SetActive(false);
        m_seedStoreSingle.SetActive(false);
        m_recordMoney.SetActive(false);
        m_drawFailMoney.SetActive(false);
        m_drawSuccessMoney.SetActive(false);
        m_drawingMoney.SetActive(false);
        m_BgPanel.SetActive(false);
        m_sellAll.SetActive(false);
        m_getWater.SetActive(false);
        m_getGold.SetActive(false);
        m_getLevel.SetActive(false);
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    public void SetAudio()
    {
        m_SetAudio.gameObject.SetActive(true);
    }

    //广告播放
    public void PlaY_GG(GameObject g)
    {
        // Calls the static Java method fullVideo with true and currentActivity.
        javaClass.CallStatic("fullVideo", true, currentActivity);
    }

    public void timeRewardPlay(bool isdirection, string location)
    {
        // Passes the direction flag and location string straight to NorroBexCallback's
        // reward-video request.
        NorroBexCallback.Instance.playNowRewardVideo(isdirection, location);
    }

    public void GetAndroidStr(string path1)
    {
        // Expects a JSON object with a wx_nickname member and shows its value in m_TextData.
        JsonData jdata1 = JsonMapper.ToObject(path1);
        m_TextData.text = jdata1["wx_nickname"].ToString();
    }
    /// <summary>
    /// 全局数据更新
    /// </summary>
    private void AlterMoney()
    {
        m_TotalRed.text = DataManager.TotalRedBag.ToString();
        m_TotalWater.text = DataManager.TotalWater.ToString();
        m_TotalGlod.text = DataManager.TotalGlod.ToString();
    }

    /// <summary>
    /// 改变滑块
    /// </summary>
    public void GetSlider()
    {
        int num_level = DataManager.level;
        Debug.Log(num_level);
        // Walks every level row in list order. Each row whose id is above the current level and
        // whose Exp threshold is met raises the level and shows UpLevel. For example, at level 2
        // with Exp 350 and rows id 3 at 200, id 4 at 300 and id 5 at 500, popups for 3 and then 4
        // appear, and the level ends at 4.
        for (int i = 0; i < jsonChange.list.Level.Count; i++)
        {
            if (int.Parse(jsonChange.list.Level[i].id) > num_level &&
                DataManager.Exp >= double.Parse(jsonChange.list.Level[i].Exp))
            {
                num_level = int.Parse(jsonChange.list.Level[i].id);
                DataManager.level = num_level;
                UpLevel(num_level);
            }
        }

        double num_Slider = 0;
        // Level is used as a list index here but compared with the parsed id above, so row
        // positions must match the ids. For example, Exp 150 against a threshold of 500 gives 0.3.
        num_Slider = DataManager.Exp / double.Parse(jsonChange.list.Level[DataManager.level].Exp);
        // Formatting with F2 and parsing back rounds the ratio to two decimals, so 0.3333 becomes
        // 0.33.
        m_UserSlider.value = float.Parse(num_Slider.ToString("F2"));
        Debug.Log("经验值：：" + DataManager.Exp + "::" + jsonChange.list.Level[DataManager.level].Exp + "::" + num_Slider);
        DataManager.UserSlider = m_UserSlider.value;
        ShowLevel(DataManager.level);
    }


    //升级弹窗界面
    public void UpLevel(int level)
    {
        // RewardType of the new level picks the popup icon; the progress is then saved locally so
        // a level-up survives a restart.
        LevelWondow(level.ToString(), int.Parse(jsonChange.list.Level[level].RewardType));
        m_BgPanel.SetActive(true);
        Debug.Log("升级弹窗");
        ShowLevel(level);
        RecordJson.Instance.SaveToLocal();
    }
    public void ShowLevel(int level)
    {
        m_UserLevel.text = level.ToString();
    }
    /// <summary>
    /// 水滴弹窗
    /// </summary>
    public void WaterWondow()
    {
        // The label is always x100. The water credited comes later from FreeWater in
        // PlayVideoCallBackGetWater.
        m_getWater.transform.FindChild("water/Text").GetComponent<Text>().text =
              "x" + 100.ToString();

        m_getWater.SetActive(true);
        m_BgPanel.SetActive(true);
        Debug.Log("水滴弹窗");
        // Both ads use the location freeWater, the same one PlayVideoWater later uses for the
        // video.
        NorroBexCallback.Instance.playNativeExpress("freeWater");
        NorroBexCallback.Instance.playInsertScreen("freeWater");
    }

    /// <summary>
    /// 金币弹窗
    /// </summary>
    public void GoldWondow()
    {
        NorroBexCallback.Instance.eventRidPost(DetailId.m_100208, 1L);
        // Shows the config's FreeGold, the same value PlayVideoCallBackGetGold adds.
        m_getGold.transform.FindChild("gold/Text").GetComponent<Text>().text =
           jsonChange.list.General.FreeGold;

        m_getGold.SetActive(true);
        m_BgPanel.SetActive(true);
        Debug.Log("金币弹窗");
    }
    public void closeGoldWindowPostID()
    {
        NorroBexCallback.Instance.eventRidPost(DetailId.m_100209, 1L);
    }
    public void SendIdApp(int i)
    {
        // Maps choices 0 to 5 to six event ids in order; any other value sends nothing.
        switch (i)
        {
            case 0:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100301, 1L);
                break;
            case 1:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100302, 1L);
                break;
            case 2:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100303, 1L);
                break;
            case 3:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100304, 1L);
                break;
            case 4:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100305, 1L);
                break;
            case 5:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100306, 1L);
                break;

        }
    }
    /// <summary>
    /// 关闭弹横幅
    /// </summary>
    public void CloseHengFu()
    {
        NorroBexCallback.Instance.playNativeExpressClose();
    }
    /// <summary>
    /// 升级得红包或者金币
    /// </summary>
    /// <param name="level"></param>
    /// <param name="id"></param>
    public void LevelWondow(string level, int id)
    {
        // id indexes seedstore.allTex2d, so each RewardType value needs a texture at that index.
        // The level string is parsed back to index the reward row.
        m_getLevel.transform.FindChild("level").GetComponent<RawImage>().texture =
            seedstore.allTex2d[id];
        m_getLevel.transform.FindChild("level/Text").GetComponent<Text>().text =
            jsonChange.list.Level[int.Parse(level)].RewardNum;

        m_getLevel.SetActive(true);
        m_BgPanel.SetActive(true);
        Debug.Log("升级弹窗");
    }

    public void LockWondow(string name)
    {
        // The unlocked item's name is appended to a fixed congratulation text.
        m_getLock.transform.FindChild("apple/Text").GetComponent<Text>().text = "恭喜你成功解锁" + name;
        m_getLock.SetActive(true);
        m_BgPanel.SetActive(true);
        Debug.Log("解锁串口");
    }
    /// <summary>
    /// 播放视频获得金币
    /// </summary>
    public void PlayVideoGetGold()
    {

        // Only requests the video; the gold is credited later in PlayVideoCallBackGetGold.
        NorroBexCallback.Instance.playNowRewardVideo(false, "freeGold");
        Debug.Log("视频金币");
    }
    /// <summary>
    /// 播放视频获得金币回调
    /// </summary>
    public void PlayVideoCallBackGetGold()
    {
        // FreeGold is parsed as a double here, unlike the int parse used for the water reward.
        DataManager.TotalGlod += double.Parse(jsonChange.list.General.FreeGold);
        m_getGold.SetActive(false);
        m_BgPanel.SetActive(false);
        Debug.Log("视频金币回调");

    }
    /// <summary>
    /// 播放视频获得水滴
    /// </summary>
    public void PlayVideoWater()
    {
        NorroBexCallback.Instance.playNowRewardVideo(false, "freeWater");
        Debug.Log("视频水滴");
    }

    /// <summary>
    /// 播放视频获得水滴回调
    /// </summary>
    public void PlayVideoCallBackGetWater()
    {
        // The water popup opened a native express ad, so CloseHengFu closes it together with the
        // popup.
        DataManager.TotalWater += int.Parse(jsonChange.list.General.FreeWater);
        m_getWater.SetActive(false);
        m_BgPanel.SetActive(false);
        Debug.Log("视频回调水滴回调");
        CloseHengFu();
    }

    /// <summary>
    /// 播放视频获得红包或者金币
    /// </summary>
    public void PlayVideoBagOrGold()
    {
        // The reward type is put into the location string, so RewardType "0" sends "BagGold_0".
        // PlayVideoCallBackBagOrGold splits that string back apart.
        NorroBexCallback.Instance.playNowRewardVideo(false,
            "BagGold_" + int.Parse(jsonChange.list.Level[DataManager.level].RewardType));
        Debug.Log("视频红包金币回调");
    }
    /// <summary>
    /// 点击后直接获得
    /// </summary>
    public void LevelGetGoldOrBag()
    {
        // RewardType 0 pays red bags and any other value pays gold. For example, RewardNum "20"
        // adds 20. The row is read at the current DataManager.level when the button is clicked.
        if (int.Parse(jsonChange.list.Level[DataManager.level].RewardType) == 0) //红包
        {
            DataManager.TotalRedBag += int.Parse(jsonChange.list.Level[DataManager.level].RewardNum);
            RedMove();
        }
        else
        {
            DataManager.TotalGlod += int.Parse(jsonChange.list.Level[DataManager.level].RewardNum);
            GoldMove();
        }

        m_getLevel.SetActive(false);
        m_BgPanel.SetActive(false);
        RecordJson.Instance.SaveToLocal();
        Debug.Log("直接获得红包金币");
    }

    public void RedMove()
    {
        // DOMove tweens each icon to the target's world position over one second. IRedMove then
        // waits the same second before hiding and resetting the icons.
        for (int k = 0; k < m_RedMove.Length; k++)
        {
            m_RedMove[k].SetActive(true);
            m_RedMove[k].transform.DOMove(m_LevelMovePos[0].transform.position, 1);
        }

        StartCoroutine(IRedMove());
    }

    IEnumerator IRedMove()
    {
        // Sound 6 plays with the red-bag flight; IGoldMove plays no sound.
        ControlAudio.Instance.PlayAudio(6);
        yield return new WaitForSeconds(1);
        for (int k = 0; k < m_RedMove.Length; k++)
        {
            m_RedMove[k].SetActive(false);
            // Restores the local position saved in Awake so the next flight starts from the same
            // place.
            m_RedMove[k].transform.localPosition = listRedMove[k];
        }
    }

    public void GoldMove()
    {
        for (int k = 0; k < m_GoldMove.Length; k++)
        {
            m_GoldMove[k].SetActive(true);
            m_GoldMove[k].transform.DOMove(m_LevelMovePos[1].transform.position, 1);
        }

        StartCoroutine(IGoldMove());
    }

    IEnumerator IGoldMove()
    {
        yield return new WaitForSeconds(1);
        for (int k = 0; k < m_GoldMove.Length; k++)
        {
            m_GoldMove[k].SetActive(false);
            // Icons are reset with localPosition even though DOMove moved them in world space,
            // matching the local positions recorded in Awake.
            m_GoldMove[k].transform.localPosition = listGoldMove[k];
        }
    }

    public void GoldMoveRed()
    {
        ControlAudio.Instance.PlayAudio(6);
        // The icon is placed at the start point first, so each call flies the full path even if an
        // earlier flight was cut short.
        m_RedMoveSin.SetActive(true);
        m_RedMoveSin.transform.position = m_RedBagMovePos[0].transform.position;
        // OnComplete hides the icon when the one-second tween ends, with no coroutine needed.
        m_RedMoveSin.transform.DOMove(m_RedBagMovePos[1].transform.position, 1).OnComplete(() =>
        {
            m_RedMoveSin.SetActive(false);
        });
    }
    /// <summary>
    /// 播放视频获得红包或者金币回调
    /// </summary>
    /// <param name="str"></param>
    public void PlayVideoCallBackBagOrGold(string str)
    {
        // Reads the reward type after the underscore, so "BagGold_0" gives "0" for red bags and
        // anything else gives gold. A string with no underscore throws. The amount is doubled; for
        // example, RewardNum "20" adds 40.
        if (str.Split('_')[1] == "0")
        {
            DataManager.TotalRedBag += int.Parse(jsonChange.list.Level[DataManager.level].RewardNum) * 2;
            RedMove();

        }
        else
        {
            DataManager.TotalGlod += int.Parse(jsonChange.list.Level[DataManager.level].RewardNum) * 2;
            GoldMove();

        }

        m_getLevel.SetActive(false);
        m_BgPanel.SetActive(false);
        Debug.Log("升级获取红包或者金币回调");
    }
    /// <summary>
    /// 播放视频获取防护罩
    /// </summary>
    public void PlayVideoProto()
    {
        // The shield is applied in PlayVideoCallBackProto when the video reports back.
        NorroBexCallback.Instance.playNowRewardVideo(false, "Protected");
        Debug.Log("视频防护罩");
    }
    /// <summary>
    /// 获取防护罩
    /// </summary>
    public void PlayVideoCallBackProto()
    {
        // Shows the shield icon, sets both shield flags and saves, so the shield is kept on the
        // next load.
        m_ProtoImage.gameObject.SetActive(true);
        m_OpenProto_bool = true;
        DataManager.OpenProps = true;
        m_SafetyMask.SetActive(false);
        m_BgPanel.SetActive(false);
        Debug.Log("视频防护罩回调");
        RecordJson.Instance.SaveToLocal();

    }
    /// <summary>
    /// 关掉防护罩
    /// </summary>
    public void PlayVideoNoProto()
    {
        // Clears the icon and the same two flags that PlayVideoCallBackProto sets.
        m_ProtoImage.gameObject.SetActive(false);
        m_OpenProto_bool = false;
        DataManager.OpenProps = false;
    }

    /// <summary>
    /// 播放视频获取双倍偷取
    /// </summary>
    public void PlayVideoDoubleSteal()
    {
        // Requests the video under the location DoubleSteal; PlayVideoCallBackDoubleSteal applies
        // the reward.
        NorroBexCallback.Instance.playNowRewardVideo(false, "DoubleSteal");
        Debug.Log("双倍偷取");

    }

    /// <summary>
    /// 播放视频获取双倍偷取回调
    /// </summary>
    public void PlayVideoCallBackDoubleSteal()
    {
        m_DoubleStealImage.SetActive(false);
        m_BgPanel.SetActive(false);
        Debug.Log("双倍偷取回调");
        // Adds the config count to the stored steals. For example, PropsFrequency "3" raises
        // Steal_two by 3, the same number the popup and the message show.
        DataManager.Steal_two += int.Parse(jsonChange.list.Props[1].PropsFrequency);
        ChangeScene.Instance.IsCloseTreeTwo(true);
        seedstore.TextMove("获得双倍偷取" + int.Parse(jsonChange.list.Props[1].PropsFrequency) + "次");
        Debug.Log("获得双倍偷取" + int.Parse(jsonChange.list.Props[1].PropsFrequency) + "次");
    }

    public void Update()
    {
    }
}
