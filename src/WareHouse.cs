/*
 * Runs the fruit warehouse screen. Per-kind fruit counts in DataManager._GuoShiNum are multiplied
 * by the string prices and experience in jsonChange.list.Seed_Shop, both to fill labels and to pay
 * out sales. One index i ties together m_GuoShi[i], m_SellSingle_Window[i], _GuoShiNum[i] and
 * Seed_Shop[i], so these collections must stay aligned. OnEnable wires the buttons, and a sell tap
 * opens a confirm window. Confirming through SellWindow or SellAllWindow adds red-bag, gold and
 * experience to the totals, zeroes the counts, refreshes the control panel and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 果实仓库
/// </summary>
public class WareHouse : MonoBehaviour
{
    /// <summary>
    /// Each entry needs children named sellBut, seedsRedBag and sellNum, found by name.
    /// </summary>
    public GameObject[] m_GuoShi;//果实父物体
    /// <summary>
    /// Filled by Seed_Shop position in OnEnable, so it needs at least as many entries as Seed_Shop
    /// has items.
    /// </summary>
    public GameObject[] m_GuoShi_seedsRedBag;//果实红包显示

    [Header("单个售卖")]
    public Text[] m_Part_TotalRedBag;
    public Text[] m_Part_TotalGlod;
    [Header("单全部售卖")]
    public Text m_Part_TotalRedBag_All;
    public Text m_Part_TotalGold_All;

    [Header("全部售卖弹窗")]
    public Text m_Part_TotalRedBag_Window;
    public Text m_Part_TotalGold_Window;
    //提取窗口
    [Header("仓库售卖")]
    public Text m_withDraw_TotalRedBag;
    public Text m_withDraw_TotalGlod;

    public GameObject m_CanKuSellAllBut;
    //种子商店加载图片
    private Dictionary<string, Texture2D> _DicTree = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Each window needs a Text at fruitImageSale/allsell/appNum that shows the count being sold.
    /// </summary>
    public GameObject[] m_SellSingle_Window;//单个售卖窗口
    public GameObject m_SellAll_Window;//全部售卖窗口
    public GameObject[] m_single_SellBut;
    public GameObject m_All_SellBut;
    public GameObject m_SingleApplePar;

    /// <summary>
    /// Per-instance flag, so Initwarehouse appends its five zero count slots only once.
    /// </summary>
    private bool b_Guo;
    private SeedStore seedStore;
    private ControlPanel controlPanel;
    void Awake()
    {
        // Both lookups go by scene object name; if either object is missing, the dereference
        // throws.
        seedStore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
        controlPanel = GameObject.Find("Panel").GetComponent<ControlPanel>();
        seedStore.ResoAll(NetInterface.fruits, _DicTree);

    }
    void OnEnable()
    {
        for (int i = 0; i < m_GuoShi.Length; i++)
        {
            // The index i is bound to the button, so the handler learns which kind to sell.
            UIEventListener.Get(m_GuoShi[i].transform.FindChild("sellBut").gameObject, i).onIntClick += SellGuoZi;
        }
        // Five buttons are wired by fixed index, so m_single_SellBut needs at least five entries.
        UIEventListener.Get(m_single_SellBut[0], 0).onIntClick += SellWindow;
        UIEventListener.Get(m_single_SellBut[1], 1).onIntClick += SellWindow;
        UIEventListener.Get(m_single_SellBut[2], 2).onIntClick += SellWindow;
        UIEventListener.Get(m_single_SellBut[3], 3).onIntClick += SellWindow;
        UIEventListener.Get(m_single_SellBut[4], 4).onIntClick += SellWindow;
        for (int i = 0; i < jsonChange.list.Seed_Shop.Count; i++)
        {
            m_GuoShi_seedsRedBag[i].GetComponent<Text>().text = jsonChange.list.Seed_Shop[i].SellPriceRed;
        }
        UIEventListener.Get(m_CanKuSellAllBut).onClick += SellAllGuoZi;
        UIEventListener.Get(m_All_SellBut).onClick += SellAllWindow;
    }
    void OnDisable()
    {
        // Removes what OnEnable added, so enabling the panel again does not stack the handlers.
        for (int i = 0; i < m_GuoShi.Length; i++)
        {
            UIEventListener.Get(m_GuoShi[i].transform.FindChild("sellBut").gameObject).onIntClick -= SellGuoZi;
        }
        for (int i = 0; i < 5; i++)
        {
            UIEventListener.Get(m_single_SellBut[i]).onIntClick -= SellWindow;
        }
        UIEventListener.Get(m_CanKuSellAllBut).onClick -= SellAllGuoZi;
        UIEventListener.Get(m_All_SellBut).onClick -= SellAllWindow;
    }
    public void getredBag()
    {

    }
    /// <summary>
    /// 仓库果实详情初始化
    /// </summary>
    public void Initwarehouse()
    {
        if (!b_Guo)
        {
            for (int i=0;i<5;i++)
            {
                DataManager._GuoShiNum.Add(0);
            }
            b_Guo = true;

        }
        for (int i = 0; i < m_GuoShi.Length; i++)
        {
            // Shows count times red price, e.g. 4 fruit at "3" gives "12" and 3 at "2.5" gives "7.5".
            m_GuoShi[i].transform.
                FindChild("seedsRedBag").GetComponent<Text>().text =
                (float.Parse(jsonChange.list.Seed_Shop[i].SellPriceRed) * DataManager._GuoShiNum[i]).ToString();
        
        }
    }
    /// <summary>
    /// 售卖单个果实
    /// </summary>
    public void SellGuoZi(GameObject g, int i)
    {
        Debug.Log("卖果子");
        // An empty kind shows the moving-text hint instead of the window; in both cases the count
        // labels are refreshed afterwards.
        if (DataManager._GuoShiNum[i] > 0)
        {
            m_SellSingle_Window[i].transform.Find("fruitImageSale/allsell/appNum").GetComponent<Text>().text = DataManager._GuoShiNum[i].ToString();
            m_SellSingle_Window[i].active = true;
        }
        else
        {
            //文字移动提示
            seedStore.TextMove(5);
        }
        SetFruitsNum();

    }
    /// <summary>
    /// 售卖果实方法调用
    /// </summary>
    /// <param name="i"></param>
    public void SellWindow(GameObject g,int i)
    {
        //计算数量
        CollectMoney.Instance.UpdateFruitReward(i);
        // UpdateFruitReward above runs while _GuoShiNum[i] still holds the unsold count, before
        // the reset near the end.
        // Example: 3 fruit priced "2" red, "5" gold and exp "1.5" give redBag 6, gold 15 and 4.5
        // experience.
        float redBag = DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].SellPriceRed);
        float gold = DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].SellPriceGold);
        double expRed = DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].exp);
        DataManager.Exp += expRed;
        DataManager.TotalRedBag += redBag;
        DataManager.TotalGlod += gold;
        controlPanel.m_TotalRed.text = DataManager.TotalRedBag.ToString();
        controlPanel.m_TotalGlod.text = DataManager.TotalGlod.ToString();
        // Running totals grow by this sale, while the pending totals set in ShowTotalSell shrink
        // by the same amounts.
        DataManager.PartTotalRedBag = DataManager.PartTotalRedBag - redBag;
        DataManager.PartTotalGlod = DataManager.PartTotalGlod - gold;
        for (int j=0;j< m_Part_TotalRedBag.Length;j++)
        {
            // Each kind keeps its own pending amount, as ShowTotalSell sets it; the kind sold here drops to 0.
            m_Part_TotalRedBag[j].text = (j == i ? 0 : DataManager._GuoShiNum[j] * float.Parse(jsonChange.list.Seed_Shop[j].SellPriceRed)).ToString();
            m_Part_TotalGlod[j].text = (j == i ? 0 : DataManager._GuoShiNum[j] * float.Parse(jsonChange.list.Seed_Shop[j].SellPriceGold)).ToString();
        }
        m_Part_TotalGold_All.text = DataManager.PartTotalRedBag.ToString();
        m_Part_TotalRedBag_All.text = DataManager.PartTotalGlod.ToString();
        m_withDraw_TotalRedBag.text = DataManager.PartTotalRedBag.ToString();
        m_withDraw_TotalGlod.text = DataManager.PartTotalGlod.ToString();
        // Zeroing must follow every read above, since the reward, totals and labels all depend on
        // the old count.
        DataManager._GuoShiNum[i] = 0;

        m_SellSingle_Window[i].transform.Find("fruitImageSale/allsell/appNum").GetComponent<Text>().text = "0";
        m_GuoShi[i].transform.Find("sellNum").GetComponent<Text>().text = "0";
        // After the state change, refresh the slider, rebuild labels from the zeroed count, play
        // the gain animations, then persist.
        controlPanel.GetSlider();
        Initwarehouse();//仓库货物详情
        controlPanel.GoldMove();//增加果子金
        controlPanel.RedMove();//增加果子红
        RecordJson.Instance.SaveToLocal();//保存数据
    }
    /// <summary>
    /// 更新仓库总售价
    /// </summary>
    public void ShowTotalSell()
    {
        float totalRed = 0;
        float totalGlod = 0;
        for (int i=0;i< m_GuoShi.Length;i++)
        {
            // Pending totals sum count times price over kinds; e.g. counts 2 and 1 at red prices
            // "3" and "4" give 10.
            totalRed +=DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].SellPriceRed);
            totalGlod += DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].SellPriceGold);
        }
        for (int i = 0; i < m_GuoShi.Length; i++)
        {
            m_GuoShi[i].transform.Find("sellNum").GetComponent<Text>().text = DataManager._GuoShiNum[i].ToString();
        }
        Initwarehouse();
        DataManager.PartTotalRedBag = totalRed;
        DataManager.PartTotalGlod = totalGlod;
        for (int i = 0; i < m_Part_TotalRedBag.Length; i++)//单个售卖
        {
            // Uses index i into _GuoShiNum and Seed_Shop, so both need at least
            // m_Part_TotalRedBag.Length entries.
            m_Part_TotalRedBag[i].text = (DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].SellPriceRed)).ToString();
            m_Part_TotalGlod[i].text = (DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].SellPriceGold)).ToString();
        }
        m_Part_TotalRedBag_Window.text = DataManager.PartTotalRedBag.ToString();
        m_Part_TotalGold_Window.text = DataManager.PartTotalGlod.ToString();
        m_Part_TotalGold_All.text = DataManager.PartTotalRedBag.ToString();//待售卖详情
        m_Part_TotalRedBag_All.text = DataManager.PartTotalGlod.ToString();
        m_withDraw_TotalRedBag.text = DataManager.PartTotalRedBag.ToString();//仓库总计
        m_withDraw_TotalGlod.text = DataManager.PartTotalGlod.ToString();
    }
    //全部果实出售窗口
    public void SellAllGuoZi(GameObject g)
    {
        // Ends as the last non-empty kind index; it is read only when exactly one kind is
        // non-empty, so it is that kind.
        int onlyKind = 0;

        int kindCount = 0;//只出售种类数量
        // fruitCounts and fruitIds run in parallel: entry k holds the count and the kind index of the
        // k-th non-empty kind.
        List<int> fruitCounts = new List<int>();//每个果实数量
        List<int> fruitIds = new List<int>();//果实编号
        for (int i=0;i< DataManager._GuoShiNum.Count;i++)
        {
            if (DataManager._GuoShiNum[i] != 0)
            {
                onlyKind = i;
                kindCount += 1;
                fruitCounts.Add(DataManager._GuoShiNum[i]);
                fruitIds.Add(i);
            }

        }
        if (kindCount != 0)
        {
            if (kindCount == 1)//出售一种果实
            {

                m_SellSingle_Window[onlyKind].active = true;
                m_SellSingle_Window[onlyKind].transform.Find("fruitImageSale/allsell/appNum").GetComponent<Text>().text = DataManager._GuoShiNum[onlyKind].ToString();
            }
            else if (kindCount > 1)//出售种类多余1
            {
                // Old rows are removed first so reopening the window does not stack them.
                ClearPrefab();
                m_SellAll_Window.active = true;
                Debug.Log("ffff::" + kindCount);
                for (int i = 0; i < kindCount; i++)
                {
                    // Each row comes from the Resources prefab Sell/singAppleNum; the texture
                    // lookup throws KeyNotFoundException if _DicTree lacks the kind's index
                    // string.
                    GameObject singleApple = Instantiate(Resources.Load<GameObject>("Sell/singAppleNum"), m_SingleApplePar.transform);
                    Debug.Log("果实展示1");
                    singleApple.transform.FindChild("Text").GetComponent<Text>().text = fruitCounts[i].ToString();
                    Debug.Log("果实展示2");
                    singleApple.transform.GetComponent<RawImage>().texture = _DicTree[fruitIds[i].ToString()];
                    Debug.Log("果实展示3");
                }
            }
        }
        else
        {
            //文字移动提示
            seedStore.TextMove(5);
        }

    }
    //全部果实出售窗口计算
    public void SellAllWindow(GameObject g)
    {

        float TotalRedBag = 0;
        float TotalGold = 0;
        for (int i = 0; i < m_GuoShi.Length; i++)

        {
            // Called for every kind, empty ones included, before any count is zeroed below.
            CollectMoney.Instance.UpdateFruitReward(i);//现金加起
            TotalRedBag += DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].SellPriceRed);
            TotalGold += DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].SellPriceGold);
        }
        DataManager.TotalRedBag += TotalRedBag;
        DataManager.TotalGlod += TotalGold;
        controlPanel.m_TotalRed.text = DataManager.TotalRedBag.ToString();
        controlPanel.m_TotalGlod.text = DataManager.TotalGlod.ToString();
        double expRedBag = 0;
        for (int i = 0; i < m_GuoShi.Length; i++)
        {
            expRedBag += DataManager._GuoShiNum[i] * float.Parse(jsonChange.list.Seed_Shop[i].exp);
        }
        DataManager.Exp += expRedBag;
        // Everything pending has been sold, so the pending totals and their labels drop to zero.
        DataManager.PartTotalRedBag = 0;
        DataManager.PartTotalGlod = 0;
        for (int i = 0; i < m_Part_TotalRedBag.Length; i++)
        {
            m_Part_TotalRedBag[i].text = DataManager.PartTotalRedBag.ToString();
            m_Part_TotalGlod[i].text = DataManager.PartTotalGlod.ToString();
        }
        m_Part_TotalRedBag_Window.text = DataManager.PartTotalRedBag.ToString();
        m_Part_TotalGold_Window.text = DataManager.PartTotalGlod.ToString();

        m_Part_TotalGold_All.text = DataManager.PartTotalRedBag.ToString();
        m_Part_TotalRedBag_All.text = DataManager.PartTotalGlod.ToString();
        m_withDraw_TotalRedBag.text = DataManager.PartTotalRedBag.ToString();
        m_withDraw_TotalGlod.text = DataManager.PartTotalGlod.ToString();
        // Counts are zeroed only after the totals and experience above have read them.
        for (int i = 0; i < m_GuoShi.Length; i++)
        {
            m_GuoShi[i].transform.Find("sellNum").GetComponent<Text>().text = "0";
            DataManager._GuoShiNum[i] = 0;
        }
        ClearPrefab();//删除预制体
        controlPanel.GetSlider();
        Initwarehouse();
        controlPanel.GoldMove();//增加果子金
        controlPanel.RedMove();//增加果子红
        RecordJson.Instance.SaveToLocal();//保存数据
    }
    /// <summary>
    /// 清除预制体
    /// </summary>
    public void ClearPrefab()
    {
        // Unity's Destroy is deferred to the end of the frame, so childCount and the child indices
        // stay fixed during this loop and every child is visited.
        for (int i=0;i< m_SingleApplePar.transform.childCount;i++)
        {
            Destroy(m_SingleApplePar.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 设置果实数量
    /// </summary>
    public void SetFruitsNum()
    {
        for (int i = 0; i < m_GuoShi.Length; i++)
        {
            // Copies each count to its sellNum label; needs _GuoShiNum to have at least
            // m_GuoShi.Length entries.
            m_GuoShi[i].transform.Find("sellNum").GetComponent<Text>().text = DataManager._GuoShiNum[i].ToString();
        }
    }
    public void GetExp()
    {

    }
}
