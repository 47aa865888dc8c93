/*
 * Moves the saved-money pot into the red-bag total. Pressing the save button, or the first frame
 * after the date changes, flies a red bag for one second; then DataManager.saveMoney is added to
 * DataManager.TotalRedBag, zeroed and saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SaveMoney : MonoBehaviour {
	public GameObject m_Save_But,m_Save_ButGrey;
	public Text saveMoneyText;
	public GameObject RedBag,RedBag_end;
	/// <summary>
	/// Date captured when the component is created; Update compares against it.
	/// </summary>
	private DateTime day = DateTime.Now.Date;
	void OnEnable(){
		UIEventListener.Get(m_Save_But,2).onIntClick += checkBut;
	}
	void OnDisable(){
		UIEventListener.Get(m_Save_But).onIntClick -= checkBut;
	}
	/// <summary>
	/// Case 2 collects and greys out the button; case 1 restores the active button.
	/// </summary>
	public void checkBut(GameObject g,int i){
		switch (i) {
		case 1:
			m_Save_But.active = true;
			m_Save_ButGrey.active = false;
			break;
		case 2:
			redBagFly ();
			m_Save_But.active = false;
			m_Save_ButGrey.active = true;
			break;
		default:
			break;
		}
	}
	public void redBagFly(){
		RedBag.active = true;
		Vector3 redBagPos = RedBag.transform.position;
		// The bag returns to its start position after the tween, so the next flight begins from
		// the same spot.
		RedBag.transform.DOMove (RedBag_end.transform.position, 1).OnComplete (() => RedBag.transform.position = redBagPos);
		StartCoroutine (IRedBagFly());
	}
	public IEnumerator IRedBagFly(){
		yield return new WaitForSeconds (1f);
		DataManager.TotalRedBag += DataManager.saveMoney;
		DataManager.saveMoney = 0;
		RedBag.active = false;
		RecordJson.Instance.SaveToLocal();
		this.StopAllCoroutines ();
	}
	public void Update(){
		saveMoneyText.text = DataManager.saveMoney.ToString();

		// Triggers the collect on the first frame of a new day, passing a null sender.
		if (DateTime.Now.Date != day) {
			day = DateTime.Now.Date;
			checkBut (null, 2);
		}
	}
}
