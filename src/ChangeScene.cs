/*
 * Drives the screen for visiting a neighbour and stealing fruit. Clicks on the home, steal and
 * next buttons go through SwitchPanel, which slides the main panel; when it enters the steal view
 * it calls Visit to fill in the robot's name, level and avatar and to roll a new random tree.
 * TreeAndGuozi decides whether that tree is absent, fruitless or fruit-bearing, and sets
 * fruitsNum, GteFruitID and the watering badges that GetFruits later draws on. Steal counts, fruit
 * stocks and the double-steal counter live in static DataManager fields and are written out
 * through RecordJson after each change. Update refills the daily steal allowance when the day
 * rolls over and refreshes the counter label every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChangeScene : MonoBehaviour
{
	#region main scene
	[Header ("mainScene")]
	public GameObject m_TotalPanel;//mainPanel
	public GameObject m_Home;//HomeScene
	public GameObject m_HomeSteal;//偷取home
	public GameObject m_NextHome;//偷取scene
	public Text m_Text;//scene exit
	[Header ("机器人")]
	public Text m_PerName;//机器人名称
	public RawImage m_PerImage;//机器人头像
	public Text m_PerLevel;//level
	public RawImage m_TreeImage;//tree
	public Text m_stealNum;
	public GameObject m_stealToVideo;
	/// <summary>
	/// These four components are found by scene object name in Awake, so the objects "Main
	/// Control", "GetData", "SeedStore" and "treeGrowth" must exist before this component wakes.
	/// </summary>
	private jsonChange jschange;
	private ReceiveNetData netdata;
	private SeedStore seedstore;
	private growthTree growthtree;
	#endregion

	#region 
	[Header ("弹窗")]
	public GameObject m_StealContent;
	public GameObject m_PlayVideo;
	#endregion

	[Header ("弹窗")]
	public GameObject m_enemyTree;
	public GameObject m_Tree;
	public GameObject enemy1;
	/// <summary>
	/// Fruit type of the current tree, chosen by TreeAndGuozi: 0..2 for a fruitless tree, 0..4 for
	/// a fruiting one. GetFruits uses it as the index into the fruit stock.
	/// </summary>
	public int GteFruitID;
	[HideInInspector]
	public bool isCanSteal;
	/// <summary>
	/// Roll from 0 to 99 that picks the tree state in TreeAndGuozi.
	/// </summary>
	int random3;
	public static ChangeScene Instance;
	/// <summary>
	/// Fruit left on the current tree. It is 1..14 when a fruiting tree is rolled, otherwise 0, and
	/// each successful steal reduces it.
	/// </summary>
	int fruitsNum;
	void Awake(){
		jschange = GameObject.Find ("Main Control").GetComponent<jsonChange> ();
		netdata = GameObject.Find ("GetData").GetComponent<ReceiveNetData> ();
		seedstore = GameObject.Find ("SeedStore").GetComponent<SeedStore> ();
		growthtree = GameObject.Find ("treeGrowth").GetComponent<growthTree> ();
		Instance = this;
	}
	void OnEnable(){
	}
	void Start(){
		// The integer passed to UIEventListener.Get arrives as SwitchPanel's i, so 1, 2 and 3
		// select the steal-scene, back-home and next-home cases.
		UIEventListener.Get(m_Home, 2).onIntClick += SwitchPanel;
		UIEventListener.Get(m_HomeSteal,1).onIntClick += SwitchPanel;
		UIEventListener.Get (m_NextHome, 3).onIntClick += SwitchPanel;
		UIEventListener.Get (m_PlayVideo).onClick += PlayVideo;
		UIEventListener.Get (m_TreeImage.gameObject).onClick += GetFruits;
	}
	/// <summary>
	/// Cases 1 and 3 do the same work and differ only in the analytics id they post. Both slide the
	/// panel to x = -771 in 0.1 s and roll a fresh neighbour through netdata.visit and Visit. Case
	/// 2 slides the panel back to x = 0.
	/// </summary>
	public void SwitchPanel(GameObject g,int i){
		switch (i) {
		case 1://附近home，
			m_NextHome.SetActive (true);//偷取scene显示关闭
			m_TotalPanel.transform.DOLocalMoveX(-771f,0.1f);//panel轨迹开始，scene显示
			netdata.visit ();
			Visit ();
			NorroBexCallback.Instance.eventRidPost (SeedStoreId.m_1004, 1);
			break;
		case 2://偷取homescene
			m_TotalPanel.transform.DOLocalMoveX(0f,0.1f);//panel轨迹关闭
			NorroBexCallback.Instance.eventRidPost (DetailId.m_100401, 1);
			break;
		case 3://返回按钮
			m_NextHome.SetActive (true);//偷取scene显示关闭
			m_TotalPanel.transform.DOLocalMoveX(-771f,0.1f);//panel轨迹开始，scene显示
			netdata.visit ();
			Visit ();
			NorroBexCallback.Instance.eventRidPost (DetailId.m_100402, 1);
			break;
		}

	}

	/// <summary>
	/// Reads the robot fields from the static jsonChange.list at call time, starts the avatar
	/// download and rerolls the tree; the name and level text are set before the image arrives.
	/// </summary>
	public void Visit(){
		m_PerName.text = jsonChange.list.robot.nickname;
		m_PerLevel.text = jsonChange.list.robot.level;
		StartCoroutine (LoadRobotImage (jsonChange.list.robot.heat_img));
		TreeAndGuozi ();
	}
	/// <summary>
	/// Waits for the download; on an error the previous texture stays in place. The using block
	/// disposes the request after the texture has been assigned.
	/// </summary>
	IEnumerator LoadRobotImage(string path){
		using (WWW www = new WWW (path)) {
			yield return www;
			if (string.IsNullOrEmpty (www.error))
				m_PerImage.texture = www.texture;
		}
	}
	/// <summary>
	/// Opens the offer only when no steals are left. The popup shows the FreeSteal config value,
	/// which is the number of steals the reward grants.
	/// </summary>
	public void ShowStealWindow(){
		if (DataManager.recordStealTimes <= 0) {
			m_StealContent.transform.FindChild ("Num/Text").GetComponent<Text> ().text = "x" + int.Parse (jsonChange.list.General.FreeSteal);
			m_StealContent.active = true;
		}
	}
	public void PlayVideo(GameObject g){
		NorroBexCallback.Instance.playNowRewardVideo (false,"stealNum");
	}
	/// <summary>
	/// Adds FreeSteal steals to the counter, shows a toast with the new total (with 0 left and
	/// FreeSteal = 3 it reports 3), closes the popup and persists.
	/// </summary>
	public void GetStealNum(){
		Debug.Log ("成功获取偷取次数");
		NorroBexCallback.Instance.eventRidPost (DetailId.m_100405, 1);
		DataManager.recordStealTimes += int.Parse (jsonChange.list.General.FreeSteal);
		seedstore.TextMove("获得" + DataManager.recordStealTimes + "次偷取次数",new Vector3(768f,-271f,0f),new Vector3(768f,329f,0f));
		m_StealContent.active = false;
		RecordJson.Instance.SaveToLocal ();
	}
	public void CloseStealNum(){
		NorroBexCallback.Instance.eventRidPost (DetailId.m_100406, 1);
	}
	/// <summary>
	/// Stops at the steal popup when no steals remain. Otherwise it picks an amount with R.Next(1,
	/// fruitsNum), whose upper bound is exclusive: with 10 fruit the roll is 1..9, and with 1 fruit
	/// Next(1, 1) returns 1. A tree with no fruit gives 0 and falls through to the "nothing to
	/// steal" toast.
	/// </summary>
	public void GetFruits(GameObject g){
		Debug.Log(GteFruitID + "：果实ID");
		if (DataManager.recordStealTimes <= 0) {
			ShowStealWindow ();
			return;
		}
		System.Random R = new System.Random ();
		int stealNum;
		if (fruitsNum != 0) {
			stealNum = R.Next (1, fruitsNum);
		} else {
			stealNum = 0;
		}
		Debug.Log("当前全部果实" + fruitsNum + "偷取果实" + stealNum);
		if (stealNum <= fruitsNum && stealNum > 0) {
			// fruitsNum is reduced by the rolled amount before any doubling. With 10 fruit and a
			// roll of 4 the tree keeps 6, while a double steal credits 8 and uses up one
			// Steal_two.
			fruitsNum -= stealNum;
			NorroBexCallback.Instance.eventRidPost (DetailId.m_100503, 1);
			if (DataManager.Steal_two > 0) {
				DataManager.Steal_two -= 1;
				int val = int.Parse (jsonChange.list.General.FruitProportion) % 100;
				stealNum *= 2;
			} else {
				int val = int.Parse (jsonChange.list.General.FruitProportion) % 100;
			}
			// Credits the stock at GteFruitID and saves; the toast uses the same index into
			// seedstore.listSeed.
			ProduceGuoZi (GteFruitID, stealNum);
			fruitMove.Instance.StartApp (1);
			seedstore.TextMove("获得" + seedstore.listSeed [GteFruitID].name + "x" + stealNum,new Vector3(768f,-271f,0f),new Vector3(768f,329f,0f));
		} else {
			seedstore.TextMove ("没有可偷取的果实哦~~", new Vector3 (768f, -271f, 0f), new Vector3 (768f, 329f, 0f));
		}
	}
	/// <summary>
	/// random3 chooses among three outcomes. Below TreeRatio_1 no tree image is shown; from
	/// TreeRatio_1 up to TreeRatio_2 + 20 a tree without fruit appears; above that a tree with
	/// 1..14 fruit appears. With TreeRatio_1 = 20 and TreeRatio_2 = 40, rolls 0..19, 20..60 and
	/// 61..99 give those three outcomes. Every branch shows 0 to 4 watering badges, each labelled
	/// with a value in [WaterNum_min, WaterNum_max), then saves and returns the chosen fruit id.
	/// </summary>
	public int TreeAndGuozi(){
		System.Random R = new System.Random ();
		int val1 = int.Parse (jsonChange.list.General.TreeRatio_1) ;
		int val2 = int.Parse (jsonChange.list.General.TreeRatio_2) ;
		int val3 = int.Parse (jsonChange.list.General.TreeRatio_3) ;
		random3 = R.Next (0, 100);
		int val5 = int.Parse (jsonChange.list.General.StealFWRatio);
		int val6 = int.Parse (jsonChange.list.General.StealFruitsRatio);
		int val7 = int.Parse (jsonChange.list.General.StealWaterRatio);
		int random4 = R.Next (0, 99);
		int random5 = R.Next (100);
		// All badges are hidden first so that children left active by an earlier roll don't stay
		// visible.
		for (int j = 0; j < m_enemyTree.transform.childCount; j++) {
			m_enemyTree.transform.GetChild (j).gameObject.active = false;
		}
		if (random3 < val1) {
			isCanSteal = false;
			Debug.Log ("五果树无果实");
			fruitsNum = 0;
			m_TreeImage.enabled = false;
			Debug.Log ("果树隐藏");
			int childEnemyNum = R.Next(0,5);
			for (int i = 0; i < childEnemyNum; i++) {
				int waterNum = R.Next (jsonChange.WaterNum_min,jsonChange.WaterNum_max);
				m_enemyTree.transform.GetChild (i).gameObject.active = true;
				// The "two" marker on a badge shows whether a double steal is pending.
				if (DataManager.Steal_two > 0) {
					m_enemyTree.transform.GetChild (i).FindChild ("two").gameObject.active = true;
				} else {
					m_enemyTree.transform.GetChild (i).FindChild ("two").gameObject.active = false;
				}
				m_enemyTree.transform.GetChild (i).FindChild ("Text").GetComponent<Text> ().text = waterNum.ToString ();
				m_enemyTree.transform.GetChild (i).localPosition = new Vector3 (R.Next (-200, 200), R.Next (100, 255));
			}
			// setPos places each of the first five children in its own horizontal column.
			for (int i = 0; i < m_enemyTree.transform.childCount; i++) {
				setPos (m_enemyTree.transform.GetChild (i).gameObject,i);
			}
		} else if (random3 >= val1 && random3 <= val2 + 20) {
			isCanSteal = false;
			Debug.Log ("有果树，无果实");
			fruitsNum = 0;
			// random4 (0..98) is compared with StealWaterRatio to pick one of two fruitless
			// sub-cases. Both show a tree of fruit type 0..2 and pass random4 to ChangeTreePic, so
			// the tree's growth picture follows the roll.
			if (random4 < val7) {//可被收割
				Debug.Log ("1");
				GteFruitID = R.Next (0, 3);
				ChangeTreePic (m_TreeImage, GteFruitID, random4);
				int childEnemyNum = R.Next (0, 5);
				int randomFirE = R.Next(0,9);
				for (int j = 0; j < childEnemyNum; j++) {
					int waterNum = R.Next (jsonChange.WaterNum_min,jsonChange.WaterNum_max);
					m_enemyTree.transform.GetChild (j).gameObject.active = true;
					if (DataManager.Steal_two > 0) {
						m_enemyTree.transform.GetChild (j).FindChild ("two").gameObject.active = true;
					} else {
						m_enemyTree.transform.GetChild (j).FindChild ("two").gameObject.active = false;
					}
					m_enemyTree.transform.GetChild (j).FindChild ("Text").GetComponent<Text> ().text = waterNum.ToString ();
				}
				for (int j = 0; j < m_enemyTree.transform.childCount; j++) {
					setPos (m_enemyTree.transform.GetChild (j).gameObject,j);
				}
			} else if (random4 >= val7 ) {//不可被收割,除随机福袋外元素
				isCanSteal = false;
				Debug.Log ("有果树，不可收割");
				GteFruitID = R.Next (0, 3);
				fruitsNum = 0;
				int childEnemyNum = R.Next(0,5);
				int randomFirE = R.Next (0, 4);
				ChangeTreePic (m_TreeImage, GteFruitID, random4);
				for (int i = 0; i < childEnemyNum; i++) {
					int waterNum = R.Next (jsonChange.WaterNum_min,jsonChange.WaterNum_max);
					m_enemyTree.transform.GetChild (i).gameObject.active = true;
					if (DataManager.Steal_two > 0) {
						m_enemyTree.transform.GetChild (i).FindChild ("two").gameObject.active = true;
					} else {
						m_enemyTree.transform.GetChild (i).FindChild ("two").gameObject.active = false;
					}
					m_enemyTree.transform.GetChild (i).FindChild ("Text").GetComponent<Text> ().text = waterNum.ToString ();
				}
			}
			for (int i = 0; i < m_enemyTree.transform.childCount; i++) {
				setPos (m_enemyTree.transform.GetChild (i).gameObject,i);
			}
		} else if (random3 > val2 + 20) {
			// Only this branch leaves fruit on the tree. ChangeTreePic gets 100, so the stage-4
			// picture is used.
			fruitsNum = R.Next(1,15);
			GteFruitID = R.Next (0, 5);
			growthtree.ChangeFruitsPic (GteFruitID);
			int childEnemyNum = R.Next(0,5);
			ChangeTreePic (m_TreeImage, GteFruitID,100);
			for (int i = 0; i < childEnemyNum; i++) {
				int waterNum = R.Next (jsonChange.WaterNum_min,jsonChange.WaterNum_max);
				m_enemyTree.transform.GetChild (i).gameObject.active = true;
				if (DataManager.Steal_two > 0) {
					m_enemyTree.transform.GetChild (i).FindChild ("two").gameObject.active = true;
				} else {
					m_enemyTree.transform.GetChild (i).FindChild ("two").gameObject.active = false;
				}
				m_enemyTree.transform.GetChild (i).FindChild ("Text").GetComponent<Text> ().text = waterNum.ToString ();
			}
			for (int i = 0; i < m_enemyTree.transform.childCount; i++) {
				setPos (m_enemyTree.transform.GetChild (i).gameObject,i);
			}
		}
		RecordJson.Instance.SaveToLocal ();
		return GteFruitID;
	}
	/// <summary>
	/// Toggles the "two" marker on the first five children of both tree groups; each group needs at
	/// least five children, each with a child named "two".
	/// </summary>
	public void IsCloseTreeTwo(bool b){
		for (int i = 0; i < 5; i++) {
			m_enemyTree.transform.GetChild (i).FindChild ("two").gameObject.active = b;
		}
		for (int i = 0; i < 5; i++) {
			m_Tree.transform.GetChild (i).FindChild ("two").gameObject.active = b;
		}
	}
	/// <summary>
	/// Adds a given amount to one fruit stock and saves immediately.
	/// </summary>
	public void ProduceGuoZi(int guozi,int stealNum){
		DataManager._GuoShiNum [guozi] += stealNum;
		RecordJson.Instance.SaveToLocal ();
	}
	/// <summary>
	/// Adds a random 10..29 (upper bound exclusive) to one fruit stock and saves.
	/// </summary>
	public void ProduceGuoZi(int guozi){
		System.Random R = new System.Random ();
		int num = R.Next (10,30);
		DataManager._GuoShiNum [guozi] += num;
		RecordJson.Instance.SaveToLocal ();
	}
	/// <summary>
	/// Maps val to a picture stage: up to 1 gives 0, above 1 up to 30 gives 1, up to 60 gives 2, up
	/// to 99 gives 3, and above 99 gives 4. A roll of 45 therefore asks SeedStore for stage 2 of
	/// treeId.
	/// </summary>
	public void ChangeTreePic(RawImage image,int treeId,float val){
		if (val <= 1) {
			seedstore.TreePic (image, treeId,0);
			return;
		}else if (val > 1 && val <= 30) {
			seedstore.TreePic (image, treeId,1);
			return;
		} else if (val > 30 && val <= 60) {
			seedstore.TreePic (image, treeId,2);
			return;
		} else if (val > 60 && val <= 99) {
			seedstore.TreePic (image, treeId,3);
			return;
		} else if (val > 99) {
			seedstore.TreePic (image, treeId,4);
			return;
		}
	}
	DateTime stealDay;//偷取次数重置到的那天，起始为上次登录那天
	public void Update(){
		// recordTime is treated as Unix seconds: the epoch is shifted to local time, the seconds
		// are added and only the date is kept. The first refill therefore happens on the first
		// frame of a day later than the stored one.
		if (stealDay == DateTime.MinValue && DataManager.recordTime != 0) {
			stealDay = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1)).AddSeconds (DataManager.recordTime).Date;
		}
		if (stealDay != DateTime.MinValue && stealDay < DateTime.Today) {
			stealDay = DateTime.Today;
			// Sets the allowance to the StealTimes config value rather than adding to what is
			// left, then persists.
			DataManager.recordStealTimes = int.Parse (jsonChange.list.General.StealTimes);
			RecordJson.Instance.SaveToLocal ();
		}
		// Clamps the count so the label and the <= 0 checks never see a negative number.
		if (DataManager.recordStealTimes < 0) {
			DataManager.recordStealTimes = 0;
		}
		m_stealNum.text = "剩余偷取次数:" +DataManager.recordStealTimes;
		// Runs every frame, so the "two" markers follow Steal_two without other code having to
		// refresh them.
		if (DataManager.Steal_two <= 0) {
			IsCloseTreeTwo (false);
		} else {
			IsCloseTreeTwo (true);
		}
	}

	/// <summary>
	/// Gives child i a random spot in column i; the x ranges are -200..-121, -80..-1, 40..79,
	/// 120..149 and 180..219, and indices above 4 are left untouched. The vertical range depends on
	/// a: with a = 5, low falls in -50..99 and up in 131..149, and y is drawn between them.
	/// </summary>
	public void setPos(GameObject enemyIns, int i)
	{
		System.Random R = new System.Random ();
		int a = R.Next(1,20);
		int low = R.Next(-a*10,50 + a*10);
		int up = R.Next(81 + a*10, 100 +a*10);
		// Blocks the calling thread for 100 ms on every call, so a pass over five badges waits
		// about half a second. It also spaces out the clock-based seeds of the Random instances
		// made on successive calls.
		Thread.Sleep (100);
		switch (i) {
		case 0:
			enemyIns.transform.localPosition = new Vector3 (R.Next (-200, -120), R.Next (low, up));
			break;
		case 1:
			enemyIns.transform.localPosition = new Vector3 (R.Next (-80, 0), R.Next (low, up));
			break;
		case 2:
			enemyIns.transform.localPosition = new Vector3 (R.Next (40, 80), R.Next (low, up));
			break;
		case 3:
			enemyIns.transform.localPosition = new Vector3 (R.Next (120, 150), R.Next (low, up));
			break;
		case 4:
			enemyIns.transform.localPosition =new Vector3 (R.Next (180, 220), R.Next (low, up));
			break;
		default:
			break;
		}
	}
}
