/*
 * Drives a nine-step tutorial overlay: each m_YinDao element is a clickable step whose click calls
 * ChangeYinDao with its index, which shows the next step, moves the overlay's shader highlight
 * through SetCenter, and triggers the matching game action on the seed store, control panel,
 * warehouse, tree or fruit objects. Awake picks one of three screen layouts from the aspect ratio,
 * and that choice selects both the step positions and the highlight centers. Progress goes to
 * DataManager.YinDaoId and is saved through RecordJson after every step; the last step marks the
 * tutorial finished and moves the overlay away.
 */
using System.Collections.Generic;
using UnityEngine;

public class PersonYinDao : MonoBehaviour
{
    /// <summary>
    /// Step objects in tutorial order; Awake wires indices 0 to 8 and positions each from a
    /// nine-entry table, so the array needs exactly nine entries.
    /// </summary>
    public GameObject[] m_YinDao;
    private SeedStore seedstore;
    private ControlPanel panel;
    private WareHouse warehouse;
    private growthTree growthtree;
    private fruitMove fruits;

    /// <summary>
    /// Set in Awake to this instance so other code can reach it.
    /// </summary>
    public static PersonYinDao Instance;
    /// <summary>
    /// Index 0 is the on-screen position used during the steps; index 1 moves the overlay up by
    /// 3000 units at the end.
    /// </summary>
    List<Vector3> pagePositions;
    /// <summary>
    /// Highlight centers for _screenType 0, indexed by SetCenter's step argument 0 to 8; the 2340
    /// and Band lists serve types 1 and 2 and differ mainly in the y values.
    /// </summary>
    List<Vector4> YinDaovector4_750 = new List<Vector4>()
        {
            new Vector4(-102f,-587f,0,0),
             new Vector4(-110f,60f,0,0),
            new Vector4(250,-566.8f,0,0),
            new Vector4(0f,-180,0,0),
            new Vector4(77.5f,-587.0f,0,0),
            new Vector4(-111.4f,26.7f,0,0),
            new Vector4(5.3f,40.1f,0,0),
            new Vector4(283.6f,254.8f,0,0),
            new Vector4(203.1f,71.2f,0,0)
        };
    List<Vector4> YinDaovector4_2340 = new List<Vector4>()
        {
             new Vector4(-102f,-730f,0,0),
            new Vector4(-110f,60f,0,0),
            new Vector4(250,-701.1f,0,0),
            new Vector4(0f,-180,0,0),
            new Vector4(77.5f,-730f,0,0),
            new Vector4(-111.4f,26.7f,0,0),
            new Vector4(5.3f,40.1f,0,0),
            new Vector4(283.6f,400.2f,0,0),
            new Vector4(203.1f,71.2f,0,0)
        };
    /// <summary>
    /// Step button local positions per screen type, indexed like m_YinDao.
    /// </summary>
    List<Vector3> YinDaoGamevector3_2340 = new List<Vector3>()
        {
            new Vector3(-102.7f,22f,0),
            new Vector3(-109.6f,824f,0),
            new Vector3(248,22f,0),
            new Vector3(-1.4431f,394,0),
             new Vector3(78f,22f,0),
            new Vector3(-113,792,0),
            new Vector3(0f,830f,0),
            new Vector3(284,1154f,0),
            new Vector3(200f,857,0)
        };
    List<Vector3> YinDaoGamevector3_750 = new List<Vector3>()
        {
            new Vector3(-102.7f,0f,0),
            new Vector3(-109.6f,666f,0),
            new Vector3(248,0f,0),
            new Vector3(-1.4431f,291,0),
             new Vector3(78f,0f,0),
            new Vector3(-113,642,0),
            new Vector3(0f,684f,0),
            new Vector3(284,863f,0),
            new Vector3(200f,711,0)
        };
    List<Vector3> YinDaoGamevector3_Band = new List<Vector3>()
        {
            new Vector3(-102.7f,0f,0),
            new Vector3(-109.6f,748f,0),
            new Vector3(248,0f,0),
            new Vector3(-1.4431f,291,0),
             new Vector3(78f,0f,0),
            new Vector3(-113,721,0),
            new Vector3(0f,742f,0),
            new Vector3(284,1022f,0),
            new Vector3(200f,772,0)
        };


    List<Vector4> YinDaoGamevector4_Band = new List<Vector4>()
        {
             new Vector4(-102f,-663.49f,0,0),
            new Vector4(-110f,60f,0,0),
            new Vector4(250,-663.49f,0,0),
            new Vector4(0f,-180,0,0),
            new Vector4(77.5f,-678.0f,0,0),
            new Vector4(-111.4f,26.7f,0,0),
            new Vector4(5.3f,40.1f,0,0),
            new Vector4(283.6f,330.7f,0,0),
            new Vector4(203.1f,71.2f,0,0)
        };
    /// <summary>
    /// 0, 1 or 2, chosen once in Awake; stays 0 if no ratio range matches.
    /// </summary>
    int _screenType;
    double width;
    double height;

    private void Awake()
    {
        Instance = this;
        seedstore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
        panel = GameObject.Find("Panel").GetComponent<ControlPanel>();
        warehouse = GameObject.Find("WareHouse").GetComponent<WareHouse>();
        growthtree = GameObject.Find("treeGrowth").GetComponent<growthTree>();
        fruits = GameObject.Find("fruitMove").GetComponent<fruitMove>();
        pagePositions = new List<Vector3>()
        {
            new Vector3(0,0,0),
            new Vector3(0,3000,0)
        };
        // The second argument is the index that onIntClick passes back to ChangeYinDao as i.
        UIEventListener.Get(m_YinDao[0], 0).onIntClick += ChangeYinDao;
        UIEventListener.Get(m_YinDao[1], 1).onIntClick += ChangeYinDao;
        UIEventListener.Get(m_YinDao[2], 2).onIntClick += ChangeYinDao;
        UIEventListener.Get(m_YinDao[3], 3).onIntClick += ChangeYinDao;
        UIEventListener.Get(m_YinDao[4], 4).onIntClick += ChangeYinDao;
        UIEventListener.Get(m_YinDao[5], 5).onIntClick += ChangeYinDao;
        UIEventListener.Get(m_YinDao[6], 6).onIntClick += ChangeYinDao;
        UIEventListener.Get(m_YinDao[7], 7).onIntClick += ChangeYinDao;
        UIEventListener.Get(m_YinDao[8], 8).onIntClick += ChangeYinDao;
        width = Screen.width;
        height = Screen.height;
        var ratio=width / height;
        Debug.Log(width + "::::" + height + "::");
        Debug.Log("屏幕分辨率:::" + ratio);
        // Examples: 1080x2340 gives about 0.4615, type 1; exactly 0.5 (720x1440) gives type 2;
        // 1080x1920 gives 0.5625, type 0. Ratios of 0.46 or below, or exactly 0.56, match nothing
        // and keep the default 0.
        if ((ratio > 0.46 && ratio < 0.50) || (ratio > 0.50 && ratio < 0.56))
        {
            _screenType = 1;
        }
        else if (ratio > 0.56)
        {
            _screenType = 0;
        }
        else if (ratio == 0.5)
        {
            _screenType = 2;
        }
        if (_screenType == 0)
        {
            for (int i = 0; i < m_YinDao.Length; i++)
            {
                m_YinDao[i].transform.localPosition = YinDaoGamevector3_750[i];
            }
        }
        else if (_screenType == 1)
        {
            for (int i = 0; i < m_YinDao.Length; i++)
            {
                m_YinDao[i].transform.localPosition = YinDaoGamevector3_2340[i];
            }
        }
        else if (_screenType == 2)
        {
            for (int i = 0; i < m_YinDao.Length; i++)
            {
                m_YinDao[i].transform.localPosition = YinDaoGamevector3_Band[i];
            }
        }
    }

    /// <summary>
    /// Adds 10 to recordStealTimes and to every _GuoShiNum entry and 3 to Steal_two; it saves
    /// nothing itself.
    /// </summary>
    public void test()
    {
        DataManager.recordStealTimes = DataManager.recordStealTimes + 10;
        for (int i = 0; i < DataManager._GuoShiNum.Count; i++)
        {
            DataManager._GuoShiNum[i] = DataManager._GuoShiNum[i] + 10;
        }
        DataManager.Steal_two = DataManager.Steal_two + 3;
    }

    // Use this for initialization
    public void Start()
    {

    }
    public void openUrl()
    {
        Application.OpenURL("http://www.baidu.com");
    }
    /// <summary>
    /// Hides every step except j and shows step j; j must be a valid index.
    /// </summary>
    public void CloseBut(int j)
    {
        for (int i = 0; i < m_YinDao.Length; i++)
        {
            if (i != j)
            {
                m_YinDao[i].SetActive(false);
            }
            m_YinDao[j].SetActive(true);
        }
    }
    /// <summary>
    /// Called with the index of the clicked step. It first advances the visible step, records i as
    /// progress, then runs that step's action; the index passed to SetCenter is usually i + 1
    /// because it points at the step now shown.
    /// </summary>
    public void ChangeYinDao(GameObject g, int i)
    {
        // The last step has no successor, so it stays visible; with nine steps, i = 8 calls
        // CloseBut(8).
        if (i < m_YinDao.Length - 1)
        {
            CloseBut(i + 1);
        }
        else
        {
            CloseBut(i);
        }
        
        DataManager.YinDaoId = i;
        switch (i)
        {
            case -1:
                SetCenter(_screenType, 0);
                gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 75);
                break;
            case 0:
                transform.localPosition = pagePositions[0];
                SetCenter(_screenType, 1);
                gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 75);
                panel.m_seedStore.active = true;
                break;
            case 1:
                transform.localPosition = pagePositions[0];
                SetCenter(_screenType, 2);
                gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 75);
                seedstore.ChooseTree(null, 0, 0);
                break;
            // Watering depends on DataManager.getTree: without a tree, step 2 stays shown and
            // saved as progress; with one, it skips ahead to step 3 and sets _Slider to 280
            // instead of 75.
            case 2:
                transform.localPosition = pagePositions[0];
                panel.PlayKettlt();
                if (!DataManager.getTree)
                {
                    CloseBut(i);
                    SetCenter(_screenType, 2);
                    gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 75);
                    DataManager.YinDaoId = i;
                }
                else
                {
                    CloseBut(i+1);
                    SetCenter(_screenType, 3);
                    gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 280);
                    DataManager.YinDaoId = i+1;
                }
                break;
            case 3:
                transform.localPosition = pagePositions[0];
                Debug.Log("果树" +seedstore.isHavaTree.ToString());
                // If the seed store reports a planted tree, the flag is cleared and
                // fruits.StartApp(0) runs; in both paths the growth slider is then hidden, the
                // tree component disabled and treeSlider reset.
                if (seedstore.isHavaTree)
                {
                    seedstore.isHavaTree = false;
                    SetCenter(_screenType,4);
                    gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 75);
                    fruits.StartApp(0);
                }
                else
                {
                    SetCenter(_screenType, 4);
                    gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 75);
                    Debug.Log("关闭果树" + seedstore.Tree.enabled);
                }
                growthtree.m_growthSlider.gameObject.SetActive(false);
                seedstore.Tree.enabled=false;
                DataManager.treeSlider = 0;
                growthtree.m_growthSlider.gameObject.SetActive(false);
                break;
            case 4:
                transform.localPosition = pagePositions[0];
                SetCenter(_screenType, 5);
                gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 75);
                panel.m_wareHouse.SetActive(true);
                warehouse.ShowTotalSell();
                break;
            case 5:
                transform.localPosition = pagePositions[0];
                SetCenter(_screenType, 6);
                gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 75);
                warehouse.SellGuoZi(null, 0);
                panel.m_wareHouse.SetActive(false);
                break;
            case 6:
                transform.localPosition = pagePositions[0];
                SetCenter(_screenType, 7);
                gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 70);
                warehouse.m_SellSingle_Window[0].active = false;
                warehouse.SellWindow(null, 0);
                panel.m_getLevel.active = false;
                panel.m_BgPanel.active = false;
                closeTree();
                break;
            case 7:
                transform.localPosition = pagePositions[0];
                SetCenter(_screenType, 8);
                gameObject.GetComponent<UnityEngine.UI.Image>().material.SetFloat("_Slider", 75);
                panel.m_NewPersonMoney.active = true;
                break;
            // Final step: hides the new-player money panel, moves the overlay to pagePositions[1],
            // sets IsOverYinDao and resets the tree state through closeTree.
            case 8:
                panel.m_NewPersonMoney.active = false;
                transform.localPosition = pagePositions[1];
                DataManager.IsOverYinDao = true;
                closeTree();
                break;

        }
        // Runs after every step, including the YinDaoId overrides in case 2, so the saved progress
        // matches the step now shown.
        RecordJson.Instance.SaveToLocal();

    }
    /// <summary>
    /// Writes the highlight center for step i into the overlay material's _Center; any other
    /// screenType leaves it unchanged.
    /// </summary>
    public void SetCenter(int screenType, int i)
    {
        if (screenType == 0)
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().material.SetVector("_Center", YinDaovector4_750[i]);
        }

        else if (screenType == 1)
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().material.SetVector("_Center", YinDaovector4_2340[i]);
        }
        else if (screenType == 2)
        {
            gameObject.GetComponent<UnityEngine.UI.Image>().material.SetVector("_Center", YinDaoGamevector4_Band[i]);
        }
    }

    /// <summary>
    /// Resets the tree state in DataManager first and then copies those flags into seedstore and
    /// growthtree, so all three agree there is no tree and treeId is -1.
    /// </summary>
    public void closeTree()
    {
        growthtree.m_growthSlider.gameObject.SetActive(false);
        seedstore.Tree.enabled = false;
        DataManager._isHavaTree = false;
        DataManager.getTree = false;
        DataManager.treeId = -1;
        seedstore.isHavaTree = DataManager._isHavaTree;
        growthtree.getTree = DataManager.getTree;
        DataManager.treeSlider = 0;
        growthtree.m_growthSlider.value = 0;
    }
    // Update is called once per frame
    public void Update()
    {

    }
}
