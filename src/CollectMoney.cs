/*
 * Builds and updates the fruit-collection reward list. InitFruitReward creates one row per
 * AppointmentRed entry, and UpdateFruitReward and WatchAdUpdate add to DataManager.collectFruitNum
 * and redraw a row's progress. When a row reaches 100% its slider is swapped for a claim button,
 * which adds the entry's money to DataManager.rewardTotalMoney and resets that fruit's count.
 * Awake must run first, since it sizes collectFruitNum and wires the video and withdraw buttons.
 * Rows are found again by the names collect_0, collect_1 and so on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectMoney: MonoBehaviour 
{
	public GameObject m_Content;
	public GameObject m_collectWindow;
	/// <summary>
	/// Display names indexed by fruit id minus one, so AppointmentRed ids are expected to run from
	/// 1 to 5.
	/// </summary>
	private List<string> m_fruitName = new List<string> (){
		"苹果",
		"金苹果",
		"百香果",
		"哈密瓜",
		"橙子"
	};
	public static CollectMoney Instance;
	void Awake(){
		Instance = this;
		// Appends one zero per fruit name, giving collectFruitNum five slots for the index lookups
		// below.
		for (int i = 0; i < m_fruitName.Count; i++) {
			DataManager.collectFruitNum.Add (0);
		}

		//看视频充值按钮
		m_collectWindow.transform.Find ("LookGd/LookMoveBut").GetComponent<Button> ().onClick.AddListener (delegate() {
			NorroBexCallback.Instance.playNowRewardVideo(false,"collection");
		});

		//提现按钮
		m_collectWindow.transform.Find ("drawBg/withDrawBut").GetComponent<Button> ().onClick.AddListener (delegate() {
			// Amounts are kept in hundredths and shown divided by 100, so this compares against 20
			// 元. Both branches play the same ads and differ only in which failure panel opens.
			if(DataManager.rewardTotalMoney>2000){
				NorroBexCallback.Instance.controlPanel.m_drawFailMoney.SetActive(true);
				NorroBexCallback.Instance.playNativeExpress("collect_money_fail");
				NorroBexCallback.Instance.playInsertScreenRatio("collect_money_fail");
			}else{
				NorroBexCallback.Instance.controlPanel.m_drawFailMoneyCollect.SetActive(true);
				NorroBexCallback.Instance.playNativeExpress("collect_money_fail");
				NorroBexCallback.Instance.playInsertScreenRatio("collect_money_fail");
			}

		});

	}
	void Update(){
	}
	/// <summary>
	/// Shows the amount and the remaining ad count; an adNum of "0" disables the video button's
	/// Button component.
	/// </summary>
	public void SetDrawMoneyAmount(string money,string adNum){
		Debug.Log ("xian0");
		m_collectWindow.transform.Find ("drawBg/drawText").GetComponent<Text> ().text =money+"元";
		Debug.Log ("xian1");
		m_collectWindow.transform.Find ("LookGd/leftText/Text").GetComponent<Text> ().text =adNum;
		Debug.Log ("xian2");
		if (adNum == "0") {
			m_collectWindow.transform.Find ("LookGd/LookMoveBut").GetComponent<Button> ().enabled = false;
		}
	}
	/// <summary>
	/// Shows exactly one of the two withdraw-failure panels: the collect one when disabled is
	/// false, the other when it is true.
	/// </summary>
	public void SetWithDrawMoney(bool disabled){
		if (!disabled) {
			NorroBexCallback.Instance.controlPanel.m_drawFailMoneyCollect.SetActive(true);
			NorroBexCallback.Instance.controlPanel.m_drawFailMoney.SetActive (false);
		} else {
			NorroBexCallback.Instance.controlPanel.m_drawFailMoneyCollect.SetActive(false);
			NorroBexCallback.Instance.controlPanel.m_drawFailMoney.SetActive (true);
		}
	}
	/// <summary>
	/// Shows the in-progress panel for one second, then replaces it with the failure panel; it must
	/// be run with StartCoroutine.
	/// </summary>
	public IEnumerator ISetDraw(){
		NorroBexCallback.Instance.controlPanel.m_drawingMoney.SetActive(true);
		yield return new WaitForSeconds(1f);
		NorroBexCallback.Instance.controlPanel.m_drawingMoney.SetActive(false);
		NorroBexCallback.Instance.controlPanel.m_drawFailMoney.SetActive(true);
	}
	//初始化水果赏金
	public void InitFruitReward()
	{
		//添加果实的面板和组件
		for (int i = 0; i < jsonChange.list.AppointmentRed.Count; i++) {
			
			GameObject m_collectImage = GameObject.Instantiate (Resources.Load<GameObject> ("Prefab/collectWR/collectImageSlider"),m_Content.transform);
			//图片
			m_collectImage.transform.FindChild ("Image").GetComponent<RawImage> ().texture = growthTree.Instance.AppPic [i];
			//钱
			double dMoney = double.Parse (jsonChange.list.AppointmentRed [i].Money);
			// Money is stored in hundredths, so "150" displays as 1.5元.
			string money_str = (dMoney/100).ToString();
			//名字
			m_collectImage.name = "collect_" + i.ToString();
	
			//果品名称
			m_collectImage.transform.Find ("Text").GetComponent<Text> ().text = m_fruitName[int.Parse(jsonChange.list.AppointmentRed[i].id)-1];
			//金额
			m_collectImage.transform.Find ("saleMoney").GetComponent<Text> ().text = money_str + "元";
			//调整大小
			m_collectImage.transform.Find ("Image").GetComponent<RawImage> ().SetNativeSize ();

			//果品ID
			int index = int.Parse(jsonChange.list.AppointmentRed[i].id)-1;
			// Progress as a percentage: 30 collected of a total of 120 gives 25, shown as "25.00%"
			// with the slider at 0.25.
			float value = DataManager.collectFruitNum [index] / float.Parse (jsonChange.list.AppointmentRed [i].total) * 100;

			//进度条更新
			if (value >= 100) {
				m_collectImage.transform.Find ("levelSlider").gameObject.SetActive (false);

				//领取奖励按钮
				m_collectImage.transform.Find("collectWRBtn").gameObject.SetActive(true);
			} else {
				string str = value.ToString ("#0.00") + "%";
				m_collectImage.transform.Find ("levelSlider/fruitRatio").GetComponent<Text> ().text = str;
				m_collectImage.transform.Find ("levelSlider").GetComponent<Slider>().value  = value/100;
			}
				// rid, dMoney, index and m_collectImage are declared inside the loop, so each
				// listener keeps its own row's values. Claiming posts 100606 for the first row,
				// 100607 for the second, and so on.
				int rid = 100606 + i;
				// The listener is wired on every row, but the button is only visible once progress
				// has reached 100%.
				m_collectImage.transform.Find("collectWRBtn").GetComponent<Button>().onClick.AddListener (delegate() {
					DataManager.rewardTotalMoney += dMoney;
					DataManager.collectFruitNum[index] = 0;

					//更新金钱
					money_str = (DataManager.rewardTotalMoney/100).ToString();
					m_collectWindow.transform.Find ("drawBg/drawText").GetComponent<Text> ().text =money_str+"元";

					m_collectImage.transform.Find("levelSlider").gameObject.SetActive (true);
					m_collectImage.transform.Find("collectWRBtn").gameObject.SetActive(false);
					m_collectImage.transform.Find ("levelSlider").GetComponent<Slider> ().value = 0;

					m_collectImage.transform.Find ("levelSlider/fruitRatio").GetComponent<Text> ().text = "0.00%";
					RecordJson.Instance.SaveToLocal ();
					NorroBexCallback.Instance.eventRidPost (rid.ToString(),1);
				});
		}
	}
	/// <summary>
	/// index serves as the collectFruitNum slot and also as the row number in collect_index and
	/// AppointmentRed. These line up when the i-th AppointmentRed entry has id i + 1. The whole
	/// current stock _GuoShiNum[index] is added, not just the change.
	/// </summary>
	public void UpdateFruitReward(int index){
		DataManager.collectFruitNum[index] += DataManager._GuoShiNum [index];
		float value = DataManager.collectFruitNum [index] / float.Parse (jsonChange.list.AppointmentRed [index].total) * 100;

		if (value >= 100) {
			m_Content.transform.Find ("collect_" + index.ToString () + "/levelSlider").gameObject.SetActive(false);
			m_Content.transform.Find ("collect_" + index.ToString () + "/collectWRBtn").gameObject.SetActive(true);
		} else {
			string str = value.ToString ("#0.00") + "%";
			m_Content.transform.Find ("collect_" + index.ToString () + "/levelSlider/fruitRatio").GetComponent<Text> ().text = str;
			m_Content.transform.Find ("collect_" + index.ToString () + "/levelSlider").GetComponent<Slider> ().value = value / 100;
		}
		RecordJson.Instance.SaveToLocal ();
	}
	/// <summary>
	/// Adds each entry's AppNum bonus to the matching count and redraws every row, using the same
	/// row-to-slot rule as UpdateFruitReward; it saves once at the end.
	/// </summary>
	public void WatchAdUpdate(){
		for (int i = 0; i < jsonChange.list.AppointmentRed.Count; i++) {
			DataManager.collectFruitNum[i] += int.Parse (jsonChange.list.AppointmentRed[i].AppNum);
			float value = DataManager.collectFruitNum [i] / float.Parse (jsonChange.list.AppointmentRed [i].total) * 100;

			if (value >= 100) {
				m_Content.transform.Find ("collect_" + i.ToString () + "/levelSlider").gameObject.SetActive(false);
				m_Content.transform.Find ("collect_" + i.ToString () + "/collectWRBtn").gameObject.SetActive(true);
			} else {
				string str = value.ToString ("#0.00") + "%";
				m_Content.transform.Find ("collect_" + i.ToString () + "/levelSlider/fruitRatio").GetComponent<Text> ().text = str;
				m_Content.transform.Find ("collect_" + i.ToString () + "/levelSlider").GetComponent<Slider> ().value = value / 100;
			}
		}
		RecordJson.Instance.SaveToLocal ();
	}
}
