/*
 * Builds a feed of robot visitors who took water drops and fruits from the player, each shown in a
 * pre-made UI slot of m_dynamicSon picked by index. Entries come from three sources: replaying
 * DataManager's saved lists in Awake, LoadDynamic() rolling a batch that is subtracted from the
 * player's stock, or random robots prepended to DataManager.robotDynamicIns and redrawn after a
 * long absence since DataManager.recordTime. A slot's nickname, level and avatar URL all come from
 * jsonChange.list.TenRobot at the same index, and avatars load by coroutine.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EnemyDynamic : MonoBehaviour
{
    public GameObject m_TotalPanel;
    private jsonChange jsonchange;
    private int timestamp;
    public GameObject m_dynamicPar;
    public GameObject[] m_dynamicSon;
    private ChangeScene changescene;
    private SeedStore seedstore;
    private ControlPanel controlPanel;
    public static EnemyDynamic Instance;

    public Button m_but;
    /// <summary>
    /// Slot counter. LoadDynamicLocal and LoadDynamic() loop on it, and LoadDynamicLocal and
    /// DateStringFromNow reset it to 0, but LoadDynamic() leaves it at its last value for the next
    /// call.
    /// </summary>
    private int Pic_Id = 0;
    private List<Texture2D> dynamicImage = new List<Texture2D>();

    public RawImage[] m_dynamicSon_Image;
    void Awake()
    {
        m_dynamicPar = GameObject.Find("Canvas/totalPanel/mainScene/PopWIndows/dynamic/Scroll View/Viewport/Content");
        m_TotalPanel = GameObject.Find("Canvas/totalPanel");
        changescene = GameObject.Find("ChangeScene").GetComponent<ChangeScene>();
        seedstore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
        controlPanel = GameObject.Find("Panel").GetComponent<ControlPanel>();
        Instance = this;

        // Replays the saved feed during Awake, so jsonChange.list.TenRobot must already hold the
        // robots for the slots used.
        isLoadLocalImage();

    }
    void OnEnable()
    {
      
    }

    void Start()
    {
       
    }
    public void LoadDynamicSinceLastLogin() {
        Debug.Log("静茹shitGO");
        // Turns the saved Unix-seconds value into local time; DateStringFromNow then decides from
        // the elapsed time whether to add robots.
        DateStringFromNow(GetDateTime(DataManager.recordTime));


    }
    /// <summary>
    /// 是否判断本地加载动态
    /// </summary>
    public void isLoadLocalImage() {
        // AutoWater and AutoFruits are read with Auto_ID's index, so they must be at least as
        // long.
        if (DataManager.isDynamic && DataManager.Auto_ID.Count > 0)
        {
            for (int i = 0; i < DataManager.Auto_ID.Count; i++)
            {
                LoadDynamicLocal(DataManager.Auto_ID[i], DataManager.AutoWater[i], DataManager.AutoFruits[i]);

            }
        }
    }
    /// <summary>
    ///  加载自己头像
    /// </summary>
    public void ShitPanel()
    {
        m_TotalPanel.transform.DOLocalMoveX(-771, 0.3f);
        changescene.m_PerName.text = transform.Find("dyNickName").GetComponent<Text>().text;
        changescene.m_PerLevel.text = transform.Find("level/Text").GetComponent<Text>().text;
        changescene.m_PerImage.texture = transform.Find("headImage/Image/headImage").GetComponent<RawImage>().texture;
        changescene.m_NextHome.SetActive(false);
        changescene.TreeAndGuozi();
    }

    /// <summary>
    /// 本地存储加载所有动态
    /// </summary>
    /// <param name="random1">随机ID</param>
    public void LoadDynamicLocal(int random1, int waterNum, int fruitsNum)
    {

        // Pic_Id rises before use, so from 0 with random1 = 2 it fills slots 1, 2 and 3, all with
        // the same counts and fruit id 0.
        while (Pic_Id <= random1)
        {
            Pic_Id++;
            ILoadDynamic(Pic_Id, waterNum, fruitsNum, 0);
        }
        Pic_Id = 0;
        DataManager.isDynamic = true;
        RecordJson.Instance.SaveToLocal();
    }

    /// <summary>
    /// 修改
    /// </summary>
    public void LoadDynamic()
    {
        System.Random rd = new System.Random();

        // Gives 1 to 4, which is 2 to 5 loop passes from Pic_Id 0. With m_OpenProto_bool it
        // becomes -2 to 1, which is at most 2 passes.
        int _rd1 = rd.Next(1, 5);
        if (controlPanel.m_OpenProto_bool)
        {
            _rd1 -= 3;
        }
        while (Pic_Id <= _rd1)
        {
            Pic_Id++;

            int _rd2 = rd.Next(0, 4);
            // Only a third of the picked fruit type may go: a stock of 10 gives 3, so _rd4 is 0 to
            // 2. Water taken stays below half of TotalWater, which must print as a whole number
            // for int.Parse.
            int _rd3Fruits = DataManager._GuoShiNum[_rd2] / 3;
            int _rd3Water = rd.Next(0, int.Parse(DataManager.TotalWater.ToString()) / 2);
            int _rd4 = rd.Next(0, _rd3Fruits);
            // When nothing was taken the slot number is still used up, but that slot is left as it
            // was.
            if ((_rd4 > 0||_rd3Water>0 || (_rd4 > 0 && _rd3Water > 0)))
            {
                DataManager.TotalWater -= _rd3Water;
                DataManager._GuoShiNum[_rd2] -= _rd4;
                ILoadDynamic(Pic_Id, _rd3Water, _rd4, _rd2);
            }



        }
        DataManager.isDynamic = true;
    }

	/// <summary>
	/// 新增随机
	/// </summary>
	/// <param name="dyNum">机器人个数</param>
	public void LoadDynamic(int dyNum)
	{
		// dyNum is only logged; 0 to 19 robots are added. _rd1 (1 to 19) serves as both slot and
		// TenRobot index, so both need 20 entries for the largest roll.
		int _rd1 = 0;
        System.Random rd = new System.Random();
        Debug.Log("果实：" + _rd1);
        Debug.Log("机器人个数：" + dyNum);
        int _num = rd.Next(0, 20);
		while (_rd1 < _num)
		{
			
			_rd1++;
            Debug.Log("果实111：" + _rd1);

            int _rd2 = rd.Next(0, 4);
			int _rd3Water = rd.Next(0, 20);
            int _rd3Fruits;
            // Without a tree, entries carry water only.
            if (seedstore.isHavaTree&& DataManager.getTree) {
                _rd3Fruits = rd.Next(0, 20);
                Debug.Log("随机果实");
            }
            else
            {
                _rd3Fruits = 0;
            }
            
			RobotDynamic robotdynamicIns = new RobotDynamic();
			robotdynamicIns.AutoWater = _rd3Water;
			robotdynamicIns.randomNum = _rd1;
            Debug.Log(robotdynamicIns.nickname + "::昵称111");
            robotdynamicIns.nickname = jsonChange.list.TenRobot[_rd1].nickname;
            Debug.Log(robotdynamicIns.nickname + "::昵称222");
            robotdynamicIns.AutoFruits = _rd3Fruits;
			robotdynamicIns.level = jsonChange.list.TenRobot[_rd1].level;
            Debug.Log("随机果实1111");
            // Newest first, capped at 20: after the insert the entry at index 20, the oldest, is
            // dropped.
            if (DataManager.robotDynamicIns.Count >= 20)
			{
				DataManager.robotDynamicIns.Insert(0, robotdynamicIns);
				DataManager.robotDynamicIns.RemoveAt(20);
                Debug.Log("随机果实222");
            }
			else
			{
				DataManager.robotDynamicIns.Insert(0, robotdynamicIns);
                Debug.Log("随机果实333");
            }
        }
        ILoadDynamic();
        DataManager.isDynamic = true;
    }

    /// <summary>
    /// 加载全服动态
    /// </summary>
    public void ILoadDynamic()
    {
        Debug.Log("加载机器人图片");
        for (int i = 0; i < DataManager.robotDynamicIns.Count; i++)
        {

            // Entries sharing a randomNum share a slot; texts are set in list order, so the last
            // matching (oldest) entry's texts remain.
            int _random = DataManager.robotDynamicIns[i].randomNum;
            m_dynamicSon[_random].active = true;
            // 昵称
            m_dynamicSon[_random].transform.Find("dyNickName").GetComponent<Text>().text = DataManager.robotDynamicIns[i].nickname;
            // 等级
            m_dynamicSon[_random].transform.Find("level/Text").GetComponent<Text>().text = DataManager.robotDynamicIns[i].level;
            // 偷了几个水滴和果子
            choiceStealWater(m_dynamicSon[_random].transform.Find("seedsMoney").GetComponent<Text>(), DataManager.robotDynamicIns[i].AutoWater, DataManager.robotDynamicIns[i].AutoFruits);
            // 加载头像
            StartCoroutine(LoadImage(m_dynamicSon[_random], _random));
        }
        Debug.Log("加载完毕");
    }

    /// <summary>
    ///  加载本地存储玩家动态
    /// </summary>
    public void ILoadDynamic(int random, double waterNum, int fruitsNum, int fruitId)
    {
        m_dynamicSon[random].active = true;

        m_dynamicSon[random].transform.Find("dyNickName").GetComponent<Text>().text =jsonChange.list.TenRobot[random].nickname ;
        m_dynamicSon[random].transform.Find("level/Text").GetComponent<Text>().text = jsonChange.list.TenRobot[random].level;
        choiceStealWater(m_dynamicSon[random].transform.Find("seedsMoney").GetComponent<Text>(), waterNum, fruitsNum);
        StartCoroutine(LoadImage(m_dynamicSon[random], random));

        // Saves per entry, so LoadDynamicLocal saves once per slot and again at its end.
        RecordJson.Instance.SaveToLocal();
    }

    /// <summary>
    /// 加载头像
    /// </summary>
    public IEnumerator LoadImage(GameObject dynamic, int random)
    {
        using (WWW www = new WWW(jsonChange.list.TenRobot[random].heat_img))
        {
            yield return www;

            dynamic.transform.Find("headImage/Image/headImage").GetComponent<RawImage>().texture = www.texture;
        }
    }

    public void choiceStealWater(Text stealNum, double waterNum, int fruitsNum)
    {
        // With both counts at 0 no case matches and the text is left unchanged.
        int choice = 0;
        if (waterNum > 0 && fruitsNum == 0)
        {
            choice = 1;
        }
        else if (fruitsNum > 0 && waterNum == 0)
        {
            choice = 2;
        }
        else if (waterNum > 0 && fruitsNum > 0)
        {
            choice = 3;
        }
        switch (choice)
        {
            case 1:
                stealNum.text = "偷了你" + "<color=#ec413a>" + waterNum + "个水滴" + "</color>";
                break;

            case 2:
                stealNum.text = "偷了你" + fruitsNum + "个水果";
                break;

            case 3:
                stealNum.text = "偷了你" + "<color=#ec413a>" + waterNum + "个水滴" + "</color>" + "和" + "<color=#ec413a>" + fruitsNum + "个水果" + "</color>";
                break;
                
        }

    }

    public void DateStringFromNow(DateTime dt)
    {
        Debug.Log("时间计算");
        TimeSpan span = DateTime.Now - dt;
        // Counts whole 10-minute periods: 2 hours gives 7200 / 600 = 12, which is over 10, so
        // robots are added; 100 minutes gives exactly 10 and adds none.
        int shiyi = (int)(span.TotalSeconds / 600);
        Pic_Id = 0;
        Debug.Log("时间计算11：："+Pic_Id);
        Debug.Log("随机机器人个数：：" + shiyi);
        if (shiyi > 10)
        {
            LoadDynamic(shiyi);
        }
        RecordJson.Instance.SaveToLocal();
    }
    private int GetTimeStamp(DateTime dt)
    {
        DateTime dateStart = new DateTime(1970, 1, 1, 8, 0, 0);
        return Convert.ToInt32((dt - dateStart).TotalSeconds);
    }

    private DateTime GetDateTime(int timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long lTime = ((long)timeStamp * 10000000);
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }
    private DateTime GetDateTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Seven appended zeros multiply seconds by 10,000,000 to get ticks, e.g. 60 becomes
        // 600000000; the string must be an integer.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        dtStart.Add(toNow);
        return dtStart.Add(toNow);
    }

    public void SendDynamicID(int i)
    {
        // Values 0 to 3 each send one event id with count 1; others send nothing.
        switch (i)
        {
            case 0:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100501, 1);
                break;
            case 1:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100502, 1);
                break;
            case 2:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100503, 1);
                break;
            case 3:
                NorroBexCallback.Instance.eventRidPost(DetailId.m_100504, 1);
                break;
        }
    }
}
