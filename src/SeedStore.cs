/*
 * Builds and runs a shop of seed buttons. InitSeed creates one button per config row in
 * jsonChange.list.Seed_Shop, records each button in listSeed, seedAttributes and m_GetGame, then
 * getSeed wires the child buttons of the first five to the plant and video handlers. The child
 * buttons shown are chosen from each seed's Unlocking and BuyType strings plus DataManager state
 * (level, isvideoLock, isPlant, _isHavaTree). Planting either spends gold or red-bag balance at
 * once, or asks for a reward video whose tag string is later parsed by LookVideoNoLock or
 * LookVideoPlant. Awake must run before InitSeed and TreePic, because they read the textures it
 * loads.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SeedStore : MonoBehaviour
{
    public Text m_Text;
    public Text m_Text1;
    public Text m_Text2;
    /// <summary>
    /// Buttons in config-row order. Index i here is the same seed index used by
    /// DataManager.isPlant, DataManager.isvideoLock, the click handlers and TreePic.
    /// </summary>
    public List<GameObject> listSeed = new List<GameObject>();
    /// <summary>
    /// Copy of each button's config row, keyed by the button. Every lookup goes through
    /// listSeed[i], so this dictionary and listSeed must be filled together and in the same order.
    /// </summary>
    public Dictionary<GameObject, Seed_Shop> seedAttributes = new Dictionary<GameObject, Seed_Shop>();

    /// <summary>
    /// Buttons keyed by SeedName. Dictionary.Add throws if two config rows share a name.
    /// </summary>
    public Dictionary<string, GameObject> m_GetGame = new Dictionary<string, GameObject>();
    /// <summary>
    /// Currency icons loaded from NetInterface.moneyPath. InitSeed uses index 1 for BuyType "1" and
    /// index 0 for every other type, so at least two textures are needed.
    /// </summary>
    [HideInInspector]
    public List<Texture2D> allTex2d = new List<Texture2D>();
    /// <summary>
    /// Seed icons loaded from NetInterface.seed. InitSeed gives seedTex2d[i] to the i-th config
    /// row, so there must be at least as many icons as rows.
    /// </summary>
    public List<Texture2D> seedTex2d = new List<Texture2D>();
    private List<Sprite> allTex2d_sp = new List<Sprite>();
    [HideInInspector]
    public List<Vector3> InitPicPos = new List<Vector3>() {
        new Vector3(11,0,0),new Vector3(11,0,0),new Vector3(11,0,0),new Vector3(11,0,0),new Vector3(11,0,0)};

    /// <summary>
    /// Tree textures keyed by asset name. The TreePic overloads look up the decimal string of 5 *
    /// seed + stage, so names are expected to run from "0" upward in blocks of five per seed.
    /// </summary>
    public Dictionary<string, Texture2D> _DicTree = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Main image that shows the planted tree.
    /// </summary>
    public RawImage Tree;
    /// <summary>
    /// Parent transform for the seed buttons that InitSeed instantiates.
    /// </summary>
    public GameObject m_Content;

    /// <summary>
    /// True while a tree is planted. While it is true, ChooseTree and SwitchToVideoGetLock refuse
    /// with tip 0. Purchases copy its value into DataManager._isHavaTree.
    /// </summary>
    public bool isHavaTree = false;
    /// <summary>
    /// Makes InitSeed build the buttons only once.
    /// </summary>
    public bool isHaveSeed = false;





    /// <summary>
    /// Tips chosen by index in TextMove(int). The handlers use index 0 when a tree already exists
    /// and index 1 after a successful plant, so the Add order in Awake matters.
    /// </summary>
    List< string> showTipStr = new List<string>();
    /// <summary>
    /// Local start and end points of a floating tip. The tip rises 400 units, from y = -200 to y =
    /// 200.
    /// </summary>
    private Vector3 vStartPos = new Vector3(0, -200, 0);
    private Vector3 vEndPos = new Vector3(0, 200, 0);
    public Text m_showTip;
    private ControlPanel panel;
    private growthTree growthtree;
    /// <summary>
    /// Index of the seed that is currently planted. It is set on a successful plant and read by
    /// GrowTree and GrowTreeYinDao. getSeed passes its value at wiring time into the plant
    /// listeners.
    /// </summary>
    public int treeId;
    /// <summary>
    /// Scratch lists that GetImage clears and refills on each call.
    /// </summary>
    private List<string> filePaths = new List<string>();
    private List<string> fileName = new List<string>();

    /// <summary>
    /// Finds the panel and growth components by scene object name and hides the growth slider until
    /// GrowTree shows it. It then loads the three texture sets and fills the tips in the index
    /// order that TextMove(int) relies on.
    /// </summary>
    public void Awake()
    {
        panel = GameObject.Find("Panel").GetComponent<ControlPanel>();
        growthtree = GameObject.Find("treeGrowth").GetComponent<growthTree>();
        growthtree.m_growthSlider.gameObject.SetActive(false);
        ResoAll(NetInterface.seedPath, _DicTree);

        ResoAll(NetInterface.moneyPath, allTex2d);
        ResoAll(NetInterface.seed, seedTex2d);

        // Index 0 is used when a tree already exists and index 1 after planting.
        showTipStr.Add("当前已种植果树,快去浇水吧");
        showTipStr.Add("种植成功");
        showTipStr.Add("快去浇水让它茁壮成长吧!");
        showTipStr.Add("可收货");
        showTipStr.Add("请先种植一棵果树吧");
        showTipStr.Add("没有果实哦,快去种植吧");
    }

    public void OnEnable()
    {
       

    }


    /// <summary>
    /// Subscribes handlers on the first five buttons only, so listSeed must hold at least five
    /// entries. The "seed" and "seedVideoBuy" children both go to ChooseTree, which sends BuyType 3
    /// to the video purchase. The "seedVideo" children go to SwitchToVideoGetLock.
    /// </summary>
    public void getSeed()
    {
        //种植
        UIEventListener.Get(listSeed[0].transform.Find("seed").gameObject,0, treeId).onDoubleIntClick += ChooseTree;
        UIEventListener.Get(listSeed[1].transform.Find("seed").gameObject, 1, treeId).onDoubleIntClick += ChooseTree;
        UIEventListener.Get(listSeed[2].transform.Find("seed").gameObject, 2, treeId).onDoubleIntClick += ChooseTree;
        UIEventListener.Get(listSeed[3].transform.Find("seed").gameObject, 3, treeId).onDoubleIntClick += ChooseTree;
        UIEventListener.Get(listSeed[4].transform.Find("seed").gameObject, 4, treeId).onDoubleIntClick += ChooseTree;

        //解锁
        UIEventListener.Get(listSeed[0].transform.Find("seedVideo").gameObject,  0).onIntClick += SwitchToVideoGetLock;
        UIEventListener.Get(listSeed[1].transform.Find("seedVideo").gameObject, 1).onIntClick += SwitchToVideoGetLock;
        UIEventListener.Get(listSeed[2].transform.Find("seedVideo").gameObject, 2).onIntClick += SwitchToVideoGetLock;
        UIEventListener.Get(listSeed[3].transform.Find("seedVideo").gameObject, 3).onIntClick += SwitchToVideoGetLock;
        UIEventListener.Get(listSeed[4].transform.Find("seedVideo").gameObject, 4).onIntClick += SwitchToVideoGetLock;

        //购买种子
        UIEventListener.Get(listSeed[0].transform.Find("seedVideoBuy").gameObject, 0).onDoubleIntClick += ChooseTree;
        UIEventListener.Get(listSeed[1].transform.Find("seedVideoBuy").gameObject, 1).onDoubleIntClick += ChooseTree;
        UIEventListener.Get(listSeed[2].transform.Find("seedVideoBuy").gameObject, 2).onDoubleIntClick += ChooseTree;
        UIEventListener.Get(listSeed[3].transform.Find("seedVideoBuy").gameObject, 3).onDoubleIntClick += ChooseTree;
        UIEventListener.Get(listSeed[4].transform.Find("seedVideoBuy").gameObject, 4).onDoubleIntClick += ChooseTree;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Recomputes each button's visible children and then saves. Unlocking "None" means no gate.
    /// "-1" means a video gate, cleared once DataManager.isvideoLock[i] is -1. Any other value is
    /// parsed as the required level. Example: Unlocking "5" at level 4 shows only seedLevel, while
    /// level 5 or higher hands off to BuyType(i).
    /// </summary>
    public void ResetSeedBut()
    {
        Debug.Log("当前等级"+DataManager.level);
        // Loops over the count of seedAttributes but indexes listSeed and DataManager.isvideoLock,
        // so all three must cover the same indices.
        for (int i = 0; i < seedAttributes.Count; i++)
        {            
            //有解锁等级 
            if (seedAttributes[listSeed[i]].Unlocking != "-1" && seedAttributes[listSeed[i]].Unlocking != "None")
            {
                // This branch is reached only for values other than "-1" and "None". int.Parse
                // throws FormatException if such a value is not a whole number.
                Debug.Log(DataManager.level + "::" + int.Parse(seedAttributes[listSeed[i]].Unlocking));
                if (DataManager.level >= int.Parse(seedAttributes[listSeed[i]].Unlocking))
                {
                    Debug.Log("等级解锁购买" + i);
                    BuyType(i);
                }
                else
                {
                    Debug.Log("等级解锁原来" + i);
                    // Level not reached: only the seedLevel child stays visible.
                    listSeed[i].transform.FindChild("seedVideo").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedLevel").gameObject.active = true;
                    listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;
                    listSeed[i].transform.FindChild("seed").gameObject.active = false;

                    listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                }
            }
            //没有任何解锁你
            else if(seedAttributes[listSeed[i]].Unlocking== "-1")
            {
                //没有看广告解锁
                Debug.Log("是否视频解锁::" + i + "::" + DataManager.isvideoLock[i]);
                // -1 means the video for this seed was already watched, so from here on the seed
                // is treated like an ungated one.
                if (DataManager.isvideoLock[i] == -1)
                {
                    BuyType(i);
                }
                else
                {
                    //玩视频解锁
                    listSeed[i].transform.FindChild("appImage/lockImage").GetComponent<RawImage>().enabled = true;
                    listSeed[i].transform.Find("appImage/lockImage/Image").GetComponent<RawImage>().enabled = true;
                    listSeed[i].transform.FindChild("seedVideo").gameObject.active = true;                 
                    listSeed[i].transform.FindChild("seedLevel").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;              
                    listSeed[i].transform.FindChild("seed").gameObject.active = false;

                    listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                }
            }

            else if (seedAttributes[listSeed[i]].Unlocking == "None")
            {
                Debug.Log("无锁" + i);
                BuyType(i);
            }
        }

        // Persists the state after the refresh.
        RecordJson.Instance.SaveToLocal();
    }

    //购买类型
    public void BuyType(int i)
    {
        // Sets the visible children of an unlocked seed. BuyType "1" and "2" are currency
        // purchases. Any other value is treated as a video purchase. An index past the built
        // buttons changes nothing, but the state is still saved.
        if (i < seedAttributes.Count)
        {
            //红包金币购买
            if (seedAttributes[listSeed[i]].BuyType == "1" || seedAttributes[listSeed[i]].BuyType == "2")
            {
                listSeed[i].transform.FindChild("seedVideo").gameObject.active = false;
                listSeed[i].transform.FindChild("seedLevel").gameObject.active = false;
                listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;            
                listSeed[i].transform.FindChild("appImage/lockImage").GetComponent<RawImage>().enabled = false;
                listSeed[i].transform.Find("appImage/lockImage/Image").GetComponent<RawImage>().enabled = false;
                //是否有果树
                if (DataManager._isHavaTree)
                {
                    //是否种植
                    if (DataManager.isPlant[i] == -1)
                    {
                        // DataManager.isPlant[i] is set to -1 by ChooseTree when this seed is
                        // bought. Such a seed shows the seedNone label instead of its buy button.
                        listSeed[i].transform.FindChild("seedNone").gameObject.active = true;
                        listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "当前种植";
                       
                        listSeed[i].transform.FindChild("seed").gameObject.active = false;
                    }
                    else
                    {
                        listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
                        listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                        listSeed[i].transform.FindChild("seed").gameObject.active = true;
                    }
                }
                else
                {
                    listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                    listSeed[i].transform.FindChild("seed").gameObject.active = true;
                }
            }
            //视频购买
            else
            {
                // The video branch checks isPlant[i] without checking whether a tree exists.
                listSeed[i].transform.FindChild("seed").gameObject.active = false;
                listSeed[i].transform.FindChild("seedLevel").gameObject.active = false;
                listSeed[i].transform.FindChild("seedVideo").gameObject.active = false;
                listSeed[i].transform.FindChild("appImage/lockImage").GetComponent<RawImage>().enabled = false;
                listSeed[i].transform.Find("appImage/lockImage/Image").GetComponent<RawImage>().enabled = false;
                //是否种植
                if (DataManager.isPlant[i] == -1)
                {
                    listSeed[i].transform.FindChild("seedNone").gameObject.active = true;
                    listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "当前种植";                  
                    listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;
                }
                else
                {
                    listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                    listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = true;
                }
            }
        }

        RecordJson.Instance.SaveToLocal();
    }


    //合成果树
    public float GrowTree()
    {
        // Shows the growth slider and returns the value that growthTree computes from the
        // ProgressBar of the planted seed. treeId must index a built button.
        growthtree.m_growthSlider.gameObject.SetActive(true);
        return growthtree.CalculateGrowthNum(seedAttributes[listSeed[treeId]].ProgressBar);
    }
    public float GrowTreeYinDao()
    {
        // Same as GrowTree, but the value comes from growthTree.CalculateGrowthNumYinDao.
        growthtree.m_growthSlider.gameObject.SetActive(true);
        return growthtree.CalculateGrowthNumYinDao(seedAttributes[listSeed[treeId]].ProgressBar);
    }

    /// <summary>
    /// i is the seed index. j is the tree stage that TreePic uses. With no tree planted, BuyType
    /// picks the path: 1 spends gold, 2 spends red-bag balance, 3 asks for a video. A successful
    /// currency purchase shows the planted state, draws the tree, floats tip 1, closes the shop and
    /// background panels, stores treeId and posts the plant event. With a tree already planted, it
    /// refreshes all buttons and floats tip 0. Example: TotalGlod 100 and BuyPrice "30" leave 70.
    /// </summary>
    public void  ChooseTree(GameObject o,int i,int j)
    {
        Debug.Log("选择果树");
        if (isHavaTree == false)
        {
            // int.Parse throws on a non-numeric BuyType. A number other than 1, 2 or 3 buys
            // nothing and only syncs _isHavaTree.
            int seedType = int.Parse(seedAttributes[listSeed[i]].BuyType);
            if (seedType == 1)
            {
                // BuyPrice is parsed as a double on every check. A balance exactly equal to the
                // price is enough.
                if (DataManager.TotalGlod >= double.Parse(seedAttributes[listSeed[i]].BuyPrice))
                {
                    DataManager.TotalGlod = DataManager.TotalGlod - double.Parse(seedAttributes[listSeed[i]].BuyPrice);
                    isHavaTree = true;
                    DataManager.isPlant[i] = -1;
                    // Mode 2 shows the seedNone label and also sets isvideoLock[i] to -1.
                    LockButAction(i, 2);
                    TreePic(i, j);
                    TextMove(1);
                    panel.m_seedStore.active = false;
                    panel.m_BgPanel.active = false;
                    treeId = i;
                    SendId(i);


                }
                else
                {
                    // Not enough gold: control goes to the panel's GoldWondow.
                    panel.GoldWondow();
                }
            }
            else if (seedType == 2)
            {
                if (DataManager.TotalRedBag >= double.Parse(seedAttributes[listSeed[i]].BuyPrice))
                {
                    DataManager.TotalRedBag = DataManager.TotalRedBag - double.Parse(seedAttributes[listSeed[i]].BuyPrice);
                    isHavaTree = true;
                    DataManager.isPlant[i] = -1;
                    LockButAction(i, 2);
                    TreePic(i, j);
                    TextMove(1);
                    panel.m_seedStore.active = false;
                    panel.m_BgPanel.active = false;
                    treeId = i;
                    SendId(i);


                }
                else
                {
                    // Not enough red-bag balance: a free-text floating tip is shown instead.
                    TextMove("红包余额不足！");
                }
            }
            else if (seedType == 3)
            {
                // Only asks for the video. isHavaTree stays false until LookVideoPlant runs, so
                // the sync below writes false for this path.
                SwitchToVideoBuy(null,i);
                
            }
            DataManager._isHavaTree = isHavaTree;
        }
        else
        {
            ResetSeedBut();
            TextMove(0);
           
        }

        RecordJson.Instance.SaveToLocal();
    }

    //发送事件ID种植
    public void SendId(int i)
    {
        // Maps seed indexes 0 to 4 to a plant event id, posted with count 1. Any other index posts
        // nothing.
        switch (i)
        {
            case 0:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100201, 1);
                break;
            case 1:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100202, 1);
                break;
            case 2:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100203, 1);
                break;
            case 3:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100204, 1);
                break;
            case 4:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100206, 1);
                break;
          
        }
    }
    //发送事件ID看视频解锁
    public void LockId(int i)
    {
        // Posts an unlock event only for indexes 4 and 5. Every other value passes through
        // silently.
        switch (i)
        {
            case 4:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100205, 1);
                break;
            case 5:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100207, 1);
                break;

        }
    }


    //视频解锁
    public void SwitchToVideoGetLock(GameObject o,int i)
    {
        // Asks for a reward video tagged "seed_" plus the index. LookVideoNoLock expects a tag of
        // this shape and reads the index after the underscore. If a tree is planted, tip 0 is
        // shown instead.
        if (isHavaTree == false)
        {
            Debug.Log("看视频解锁");
            NorroBexCallback.Instance.playNowRewardVideo(false, "seed_" + i.ToString());

        }
        else
        {
            TextMove(0);
        }
    }

    //看视频解锁回调
    public void LookVideoNoLock(string str)
    {
        // Handles a tag like "seed_3", which splits into "seed" and "3" and gives seed 3. It marks
        // that seed's video gate as cleared, shows the matching buy button, opens the panel's lock
        // window with the button's name, posts the unlock event and saves. A tag without an
        // underscore makes _splitStr[1] throw.
        Debug.Log("看视频解锁回调");
        string[] _splitStr = str.Split('_');

        DataManager.isvideoLock[int.Parse(_splitStr[1])] = -1;
        if (DataManager.isvideoLock[int.Parse(_splitStr[1])] == -1)
        {
            // BuyButAction shows the buy control that matches the seed's BuyType.
            BuyButAction(int.Parse(_splitStr[1]));
        }
        panel.LockWondow(listSeed[int.Parse(_splitStr[1])].name);
        //发送视频解锁事件
        LockId(int.Parse(_splitStr[1]));


        RecordJson.Instance.SaveToLocal();
    }

    /// <summary>
    /// The sender argument o is not read. The tag "seedBuy_" plus the index is what LookVideoPlant
    /// later splits.
    /// </summary>
    public void SwitchToVideoBuy(GameObject o, int i)
    {
       
            Debug.Log("看视频购买");
            NorroBexCallback.Instance.playNowRewardVideo(false, "seedBuy_" + i.ToString());
        
       
    }

    /// <summary>
    /// Completes a video purchase from a tag like "seedBuy_2". It shows seed 2 at stage 0, sets the
    /// planted flag, floats tip 1, closes both panels, stores treeId, syncs DataManager._isHavaTree
    /// and posts the plant event. Unlike the currency path, it does not call LockButAction, change
    /// DataManager.isPlant or save.
    /// </summary>
    public void LookVideoPlant(string str)
    {
        Debug.Log("看视频种植");
        string[] _splitStr = str.Split('_');

        TreePic(int.Parse(_splitStr[1]), 0);
        isHavaTree = true;
        TextMove(1);
        panel.m_seedStore.active = false;
        panel.m_BgPanel.active = false;
        treeId = int.Parse(_splitStr[1]);
        DataManager._isHavaTree = isHavaTree;
        SendId(treeId);
    }

    //按钮切换
    public void LockButAction(int i,int j)
    {
        // j picks the mode. Mode 1 restores the locked look from Unlocking. Mode 2 marks the seed
        // as planted. Any other j only logs.
        Debug.Log("按钮切换");
        switch (j)
        {
            // For Unlocking "None", mode 1 shows the seedNone label. "-1" shows the video button,
            // and any level value shows seedLevel.
            case 1:
                if (seedAttributes[listSeed[i]].Unlocking == "None")
                {
                    listSeed[i].transform.FindChild("seed").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedVideo").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedLevel").gameObject.active = false;

                    listSeed[i].transform.FindChild("seedNone").gameObject.active = true;
                    listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "当前种植";
                    listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;
                }
                else if(seedAttributes[listSeed[i]].Unlocking == "-1")
                {
                    listSeed[i].transform.FindChild("seed").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedVideo").gameObject.active = true;
                    listSeed[i].transform.FindChild("seedLevel").gameObject.active = false;

                    listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                }
                else
                {
                    listSeed[i].transform.FindChild("seed").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedVideo").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedLevel").gameObject.active = true;

                    listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;
                    listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                }
               
                break;
            case 2:
                listSeed[i].transform.FindChild("seed").gameObject.active = false;
                listSeed[i].transform.FindChild("seedVideo").gameObject.active = false;
                listSeed[i].transform.FindChild("seedLevel").gameObject.active = false;

                listSeed[i].transform.FindChild("seedNone").gameObject.active = true;
                listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;
                listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "当前种植";
                // Setting isvideoLock[i] to -1 means a later ResetSeedBut treats this seed as
                // ungated, even if it was level- or video-locked before.
                DataManager.isvideoLock[i] = -1;
                Debug.Log("视频种植::" + i + "::" + DataManager.isvideoLock[i]);
                break;
        }
    }

    /// <summary>
    /// Shows the buy control that matches BuyType. "1" and "2" show the "seed" button. "3" shows
    /// "seedVideoBuy" and hides the lock overlay. Any other value leaves the children unchanged.
    /// </summary>
    public void BuyButAction(int i)
    {
        Debug.Log("按钮购买");
        if (seedAttributes[listSeed[i]].BuyType == "1")
        {
            listSeed[i].transform.FindChild("seed").gameObject.active = true;
            listSeed[i].transform.FindChild("seedVideo").gameObject.active = false;
            listSeed[i].transform.FindChild("seedLevel").gameObject.active = false;

            listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
            listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;
            listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
        }
        else if (seedAttributes[listSeed[i]].BuyType == "2")
        {
            listSeed[i].transform.FindChild("seed").gameObject.active = true;
            listSeed[i].transform.FindChild("seedVideo").gameObject.active = false;
            listSeed[i].transform.FindChild("seedLevel").gameObject.active = false;

            listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
            listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = false;
            listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
        }
        else if (seedAttributes[listSeed[i]].BuyType == "3")
        {
            listSeed[i].transform.FindChild("seed").gameObject.active = false;
            listSeed[i].transform.FindChild("seedVideo").gameObject.active = false;         
            listSeed[i].transform.FindChild("seedLevel").gameObject.active = false;

            listSeed[i].transform.FindChild("seedNone").gameObject.active = false;
            listSeed[i].transform.FindChild("seedVideoBuy").gameObject.active = true;
            listSeed[i].transform.FindChild("appImage/lockImage").GetComponent<RawImage>().enabled = false;
            listSeed[i].transform.FindChild("appImage/lockImage/Image").GetComponent<RawImage>().enabled = false;
            listSeed[i].transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
        }
    }

    //果树选择
    public void TreePic(int i, int j)
    {
        // Draws seed i at stage j on the main Tree image and stores both values in DataManager.
        // The key is 5 * i + j as a string, for example i = 3 and j = 2 give "17". An i outside 0
        // to 4 keeps the previous texture. A key not in _DicTree throws KeyNotFoundException.
        Tree.enabled = true;
        DataManager.treeId = i;
        DataManager.treeIdPic = j;
        if (i == 0)
        {
            Tree.texture = _DicTree["" + j];
        }
        else if (i == 1)
        {
            Tree.texture = _DicTree["" + (5 + j)];
        }
        else if (i == 2)
        {
            Tree.texture = _DicTree["" + (10 + j)];
        }
        else if (i == 3)
        {
            Tree.texture = _DicTree["" + (15 + j)];
        }
        else if (i == 4)
        {
            Tree.texture = _DicTree["" + (20 + j)];
        }
        // Resizes the image to the pixel size of the chosen texture.
        Tree.SetNativeSize();
    }

    //初始化果树选择
    public void TreePic(int i, int j, int seedPos)
    {
        // Same key mapping as the two-argument overload, but DataManager.treeId and treeIdPic are
        // left unchanged.
        Debug.Log("种植");
        Tree.enabled = true;
        if (i == 0)
        {
            Tree.texture = _DicTree["" + j];
        }
        else if (i == 1)
        {
            Tree.texture = _DicTree["" + (5 + j)];
        }
        else if (i == 2)
        {
            Tree.texture = _DicTree["" + (10 + j)];
        }
        else if (i == 3)
        {
            Tree.texture = _DicTree["" + (15 + j)];
        }
        else if (i == 4)
        {
            Tree.texture = _DicTree["" + (20 + j)];
        }

        Tree.SetNativeSize();
    }

    public void TreePos(int i)
    {
    }

    //果树选择界面
    public void TreePic(RawImage image,int i, int j)
    {
        // Same 5 * i + j key mapping, applied to an image passed in by the caller instead of Tree.
        image.enabled = true;
        if (i == 0)
        {
            image.texture = _DicTree["" + j];
        }
        else if (i == 1)
        {
            image.texture = _DicTree["" + (5 + j)];
        }
        else if (i == 2)
        {
            image.texture = _DicTree["" + (10 + j)];
        }
        else if (i == 3)
        {
            image.texture = _DicTree["" + (15 + j)];
        }
        else if (i == 4)
        {
            image.texture = _DicTree["" + (20 + j)];
        }
        image.SetNativeSize();
    }
    /// <summary>
    /// 顶部飘字
    /// </summary>
    /// <param name="i"></param>
    public void TextMove(int i)
    {
        // Indexes at or past the list length only log. A negative index passes this check and then
        // makes showTipStr[i] throw.
        if (i < showTipStr.Count)
        {
            // Each call loads and instantiates a new tip under m_showTip, so tips fired close
            // together overlap rather than replace each other.
            var tip = Instantiate(Resources.Load<GameObject>("Prefab/showText"), m_showTip.transform);
            tip.GetComponent<Text>().color = new Color(255f, 255f, 255f, 255);
            tip.SetActive(true);
            tip.GetComponent<Text>().text = showTipStr[i];
            tip.transform.localPosition = vStartPos;
          
            // The fade and the rise both last one second. The rise's OnComplete is the only place
            // the tip is destroyed.
            tip.GetComponent<Text>().DOFade(0f, 1f);
            tip.transform.DOLocalMove(vEndPos, 1f).SetEase(Ease.InFlash).OnComplete(() => {
                Destroy(tip);
            });
        }
        else
        {
            Debug.Log("弹窗错误");
        }
    }

    /// <summary>
    ///  顶部飘字
    /// </summary>
    /// <param name="str"></param>
    public void TextMove(string str)
    {
        // Same animation as TextMove(int), but for any text and with no bounds check.
        var tip = Instantiate(Resources.Load<GameObject>("Prefab/showText"), m_showTip.transform);
        tip.GetComponent<Text>().color = new Color(255f, 255f, 255f, 255);
        tip.SetActive(true);
        tip.GetComponent<Text>().text = str;
        tip.transform.localPosition = vStartPos;

        tip.GetComponent<Text>().DOFade(0f, 1f);
        tip.transform.DOLocalMove(vEndPos, 1f).SetEase(Ease.InFlash).OnComplete(() => {
            Destroy(tip);
        });
    }

    /// <summary>
    /// 顶部飘字
    /// </summary>
    /// <param name="str"></param>
    public void TextMove(string str,Vector3 start ,Vector3 end)
    {
        // Same as TextMove(string), but the caller supplies the start and end local positions.
        var tip = Instantiate(Resources.Load<GameObject>("Prefab/showText"), m_showTip.transform);
        tip.GetComponent<Text>().color = new Color(255f, 255f, 255f, 255);
        tip.SetActive(true);
        tip.GetComponent<Text>().text = str;
        tip.transform.localPosition = start;

        tip.GetComponent<Text>().DOFade(0f, 1f);
        tip.transform.DOLocalMove(end, 1f).SetEase(Ease.InFlash).OnComplete(() => {
            Destroy(tip);
        });
    }

    //加载图片
    public void ResoAll(string path, Dictionary<string, Texture2D> DicSp)
    {
        // Lists every asset under the Resources path, reloads each one by name as a Texture2D and
        // stores an instantiated copy keyed by the texture name. A non-texture asset gives null,
        // and the name access then throws. A duplicate name makes Add throw.
        UnityEngine.Object[] spr2D = Resources.LoadAll(path);
        for (int i = 0; i < spr2D.Length; i++)
        {
            Texture2D tex2d = Resources.Load<Texture2D>(path + "/" + spr2D[i].name);
            DicSp.Add(tex2d.name, UnityEngine.Object.Instantiate(tex2d));
        }
    }
    public void ResoAll(string path, List<Texture2D> spr2D)
    {
        // Appends an instantiated copy of each texture in the order Resources.LoadAll returns
        // them. Callers index the result by that order.
        UnityEngine.Object[] spr = Resources.LoadAll(path);
        for (int i = 0; i < spr.Length; i++)
        {
            Texture2D tex2d = Resources.Load<Texture2D>(path + "/" + spr[i].name);         
            spr2D.Add(UnityEngine.Object.Instantiate(tex2d));
        }
    }

    /// <summary>
    /// Builds the shop on the first call only; later calls just log. Each config row becomes a
    /// prefab button under m_Content. The row is copied into a new Seed_Shop, and the name, price
    /// and sell labels, icon and currency icon are filled in. The lock overlay and child buttons
    /// are set from Unlocking the same way ResetSeedBut does. The button is then registered in
    /// listSeed, seedAttributes and m_GetGame before the listeners are wired.
    /// </summary>
    public void InitSeed()
    {
            if (isHaveSeed == false)
            {
                for (int i = 0; i < jsonChange.list.Seed_Shop.Count; i++)
                {
                    GameObject button = Instantiate(Resources.Load<GameObject>("Prefab/seed/果树种子"), m_Content.transform);

                    Seed_Shop ds = new Seed_Shop();
                    ds.id = jsonChange.list.Seed_Shop[i].id;
                    ds.SeedName = jsonChange.list.Seed_Shop[i].SeedName;
                    ds.BuyType = jsonChange.list.Seed_Shop[i].BuyType;
                    ds.BuyPrice = jsonChange.list.Seed_Shop[i].BuyPrice;
                    ds.Unlocking = jsonChange.list.Seed_Shop[i].Unlocking;
                    ds.SellPriceRed = jsonChange.list.Seed_Shop[i].SellPriceRed;
                    ds.SellPriceGold = jsonChange.list.Seed_Shop[i].SellPriceGold;
                    ds.ProgressBar = jsonChange.list.Seed_Shop[i].ProgressBar;
                    ds.Growth = jsonChange.list.Seed_Shop[i].Growth;
                    ds.FruitsNum = jsonChange.list.Seed_Shop[i].FruitsNum;
                    ds.GenerateRatio = jsonChange.list.Seed_Shop[i].GenerateRatio;
                    ds.exp = jsonChange.list.Seed_Shop[i].exp;

                    button.name = ds.SeedName;

                    button.transform.Find("name").GetComponent<Text>().text = ds.SeedName;
                    button.transform.Find("seedsMoney").GetComponent<Text>().text = ds.BuyPrice + "";
                    button.transform.Find("sell").GetComponent<Text>().text = "售价:" + ds.SellPriceRed + "红包/个";
                    // Pairs config row i with seed icon i by position.
                    button.transform.FindChild("appImage").GetComponent<RawImage>().texture = seedTex2d[i];
                    button.transform.FindChild("appImage").GetComponent<RawImage>().SetNativeSize();
                    if (ds.Unlocking == "None")
                    {
                        button.transform.Find("appImage/lockImage").GetComponent<RawImage>().enabled = false;
                        button.transform.Find("appImage/lockImage/Image").GetComponent<RawImage>().enabled = false;
                        button.transform.FindChild("seed").gameObject.active = true;
                        button.transform.FindChild("seedVideo").gameObject.active = false;
                        button.transform.FindChild("seedLevel").gameObject.active = false;
                        button.transform.FindChild("seedNone").gameObject.active = false;
                        button.transform.FindChild("seedVideoBuy").gameObject.active = false;
                        button.transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                    }
                    else if (ds.Unlocking == "-1")
                    {
                        button.transform.Find("appImage/lockImage").GetComponent<RawImage>().enabled = true;
                        button.transform.Find("appImage/lockImage/Image").GetComponent<RawImage>().enabled = true;
                        button.transform.FindChild("seed").gameObject.active = false;
                        button.transform.FindChild("seedVideo").gameObject.active = true;
                        button.transform.FindChild("seedLevel").gameObject.active = false;
                        button.transform.FindChild("seedNone").gameObject.active = false;
                        button.transform.FindChild("seedVideoBuy").gameObject.active = false;
                        button.transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                    }
                    else
                    {
                        button.transform.Find("appImage/lockImage").GetComponent<RawImage>().enabled = false;
                        button.transform.Find("appImage/lockImage/Image").GetComponent<RawImage>().enabled = false;
                        // Any value other than "None" and "-1" is shown as a level, for example
                        // "Lv.5" followed by the unlock suffix.
                        button.transform.Find("seedLevel/Text").GetComponent<Text>().text = "Lv." + ds.Unlocking + "解锁";
                        button.transform.FindChild("seedVideo").gameObject.active = false;
                        button.transform.FindChild("seedNone").gameObject.active = false;
                        button.transform.FindChild("seedLevel").gameObject.active = true;
                        button.transform.FindChild("seed").gameObject.active = false;
                        button.transform.FindChild("seedVideoBuy").gameObject.active = false;
                        button.transform.FindChild("seedNone/Text").GetComponent<Text>().text = "";
                }

                    // Only BuyType "1" gets allTex2d[1]. Types "2", "3" and any other value get
                    // allTex2d[0].
                    if (ds.BuyType == "1")
                    {
                        button.transform.Find("redbag").GetComponent<RawImage>().texture = allTex2d[1];
                    }
                    else
                    {
                        button.transform.Find("redbag").GetComponent<RawImage>().texture = allTex2d[0];
                    }

                    listSeed.Add(button);
                    seedAttributes.Add(button, ds);
                    m_GetGame.Add(button.name, button);
                }

                // Wiring happens after all buttons exist, because getSeed reads listSeed[0] to
                // listSeed[4].
                getSeed();
                isHaveSeed = true;
            }
            else
            {
                Debug.Log("已种植");
            }
       
    }

    //加载文件夹下的PNG图片
    public void GetImage(string url, Dictionary<string, Sprite> DicSp)
    {
        // Reads every .PNG file directly inside url into sprites keyed by file name. Paths from
        // Directory.GetFiles and names from DirectoryInfo.GetFiles are paired by index, so both
        // listings must return the same order.
        filePaths.Clear();
        fileName.Clear();
        DirectoryInfo dir = new DirectoryInfo(url);
        DirectoryInfo[] subDirInfos = dir.GetDirectories();
        FileInfo[] files = dir.GetFiles("*.PNG");
        string[] path = Directory.GetFiles(url, "*.PNG");

        for (int i = 0; i < path.Length; i++)
        {
            filePaths.Add(path[i]);
        }

        foreach (FileInfo fileInfo in files)
        {
            fileName.Add(fileInfo.Name);
        }
        for (int i = 0; i < files.Length; i++)
        {
            // LoadImage replaces the 100x100 start size with the decoded image size, so the sprite
            // rect below covers the whole image. The Vector2.zero pivot is the bottom-left corner.
            Texture2D tex2d = new Texture2D(100, 100);
            tex2d.LoadImage(getImageByte(filePaths[i]));
            tex2d.name = fileName[i];
            Sprite sp2d = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), Vector2.zero);
            // Two files with the same name make Add throw.
            DicSp.Add(tex2d.name, sp2d);
        }
    }

    //加载整个文件下的文件
    private void loadImage(string path, List<Texture2D> tex2D, List<Sprite> spr2D)
    {

        // Collects image files directly inside path, grouped by extension in the order of the
        // pattern list. It then decodes each one into a texture and a full-size sprite.
        List<string> images = new List<string>();
        string[] exts = "*.BMP|*.JPG|*.GIF|*.PNG".Split('|');
        for (int i = 0; i < exts.Length; i++)
        {
            string[] files = Directory.GetFiles(path, exts[i]);
            for (int j = 0; j < files.Length; j++)
            {
                images.Add(files[j]);
            }
        }
        for (int i = 0; i < images.Count; i++)
        {
            Texture2D tex2d = new Texture2D(100, 100);
            tex2d.LoadImage(getImageByte(images[i]));
            tex2D.Add(tex2d);
            // tex2D[i] is the texture just added only when tex2D was empty on entry.
            Sprite sp2d = Sprite.Create(tex2D[i], new Rect(0, 0, tex2D[i].width, tex2D[i].height), Vector2.zero);
            spr2D.Add(sp2d);
        }
    }

    private static byte[] getImageByte(string imagePath)
    {
        // Reads the whole file into a buffer sized to its length. FileMode.Open throws if the file
        // does not exist.
        FileStream files = new FileStream(imagePath, FileMode.Open);
        byte[] imgByte = new byte[files.Length];
        files.Read(imgByte, 0, imgByte.Length);
        files.Close();
        return imgByte;
    }
}
