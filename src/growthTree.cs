/*
 * Tracks the growth of the player's own tree from 0 to 100, kept in DataManager.treeSlider. Each
 * watering adds to the saved value and caps it at 100. It then updates the slider and the stage
 * picture, marks the tree ripe at 100, and saves. While the tree is ripe, a click on it collects
 * the fruit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 果树成长：浇水增加成长值（满 100 成熟），按成长值切换果树阶段图片，成熟后点击果树收获
/// </summary>
public class growthTree : MonoBehaviour
{
    public static growthTree Instance;
    public Slider m_growthSlider;
    //是否成熟
    public bool getTree;
    public bool isPlay;
    //当前成长值 0-100
    public float shitGrowthNum;
    //果实图片
    public List<Texture2D> AppPic = new List<Texture2D>();
    private SeedStore seedstore;

    void Awake()
    {
        Instance = this;
        // An object named SeedStore that carries SeedStore must exist when Awake runs.
        seedstore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
        seedstore.ResoAll(NetInterface.fruits, AppPic);
    }

    void Start()
    {
        // This is registered in Start, after every Awake has run.
        UIEventListener.Get(seedstore.Tree.gameObject).onClick += GetFruits;
    }

    /// <summary>
    /// 浇水一次：成长值增加 progressBar（最多 100）
    /// </summary>
    public float CalculateGrowthNum(string progressBar)
    {
        // For example, a saved 80 plus "30" is capped at 100 and ripens the tree; a saved 20 plus
        // "15" gives 35, which is stage 2.
        shitGrowthNum = System.Math.Min((float)DataManager.treeSlider + float.Parse(progressBar), 100);
        CalculateGrowthNum(shitGrowthNum);
        DataManager.treeSlider = shitGrowthNum;
        //TreePic 同时记下 DataManager.treeId 和 treeIdPic
        seedstore.TreePic(seedstore.treeId, TreeStage(shitGrowthNum));
        if (shitGrowthNum >= 100)
        {
            getTree = true;
            DataManager.getTree = true;
            ChangeFruitsPic();
        }
        RecordJson.Instance.SaveToLocal();
        return shitGrowthNum;
    }

    /// <summary>
    /// 显示保存的成长值
    /// </summary>
    public float CalculateGrowthNum(float growthNum)
    {
        m_growthSlider.value = growthNum / 100;
        return growthNum;
    }

    /// <summary>
    /// 新手引导浇水：直接成熟
    /// </summary>
    public float CalculateGrowthNumYinDao(string progressBar)
    {
        // The argument is ignored. Adding 100 and capping sets the tree to exactly 100 from any
        // saved value between 0 and 100.
        return CalculateGrowthNum("100");
    }

    //阶段与 ChangeScene.ChangeTreePic 相同
    private int TreeStage(float val)
    {
        // The stages are 0 up to 1, 1 up to 30, 2 up to 60, 3 up to 99, and 4 above 99. Each bound
        // belongs to the lower stage, so 30 is stage 1 and 99.5 is stage 4.
        if (val <= 1) return 0;
        if (val <= 30) return 1;
        if (val <= 60) return 2;
        if (val <= 99) return 3;
        return 4;
    }

    //自己的果树结果
    public void ChangeFruitsPic()
    {
        for (int i = 0; i < fruitMove.Instance.m_MainFruits.Length; i++)
        {
            fruitMove.Instance.m_MainFruits[i].GetComponent<RawImage>().texture = AppPic[DataManager.treeId];
        }
    }

    //邻居的果树结果
    public void ChangeFruitsPic(int id)
    {
        for (int i = 0; i < fruitMove.Instance.m_SecondFruits.Length; i++)
        {
            fruitMove.Instance.m_SecondFruits[i].GetComponent<RawImage>().texture = AppPic[id];
        }
    }

    /// <summary>
    /// 收获：成熟时点击果树，果实飞入仓库
    /// </summary>
    public void GetFruits(GameObject g)
    {
        // Clicks before the tree is ripe do nothing.
        if (!getTree)
        {
            return;
        }
        int tree = seedstore.treeId;
        fruitMove.Instance.StartApp(0);
        // The tree's fruit count grows by the seed's FruitsNum text, parsed as an integer.
        DataManager._GuoShiNum[tree] += int.Parse(seedstore.seedAttributes[seedstore.listSeed[tree]].FruitsNum);
        PersonYinDao.Instance.closeTree();
        shitGrowthNum = 0;
        RecordJson.Instance.SaveToLocal();
    }
}
