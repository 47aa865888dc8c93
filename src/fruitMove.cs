/*
 * Animates fruit harvests from two trees and drifts two clouds back and forth. Awake records each
 * fruit's local start position. StartApp(0) flies all main fruits to the warehouse button, and
 * StartApp(1) spends a steal use and flies a random subset of second fruits to Home. After the 0.6
 * s tween, IResetFruits puts each fruit of that tree back at its recorded spot, hides it and saves
 * the record. The recorded lists are index-aligned with the fruit arrays, so the arrays must not
 * be reordered after Awake.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class fruitMove : MonoBehaviour
{
    public GameObject m_Target;
    public GameObject m_Target1;
    ChangeScene changeScene;
    public GameObject[] m_MainFruits;
    public GameObject[] m_SecondFruits;
    List<Vector3> recordMain = new List<Vector3>();
    List<Vector3> recordSecondMain = new List<Vector3>();
    public GameObject[] cloud;
    public static fruitMove Instance;
    private void Awake()
    {

        m_Target = GameObject.Find("warehouseBtn");
        m_Target1 = GameObject.Find("Home");
        changeScene = GameObject.Find("ChangeScene").GetComponent<ChangeScene>();
        Instance = this;
        for (int i = 0; i < m_MainFruits.Length; i++)
        {

            recordMain.Add(m_MainFruits[i].transform.localPosition);
        }
        for (int i = 0; i < m_SecondFruits.Length; i++)
        {

            recordSecondMain.Add(m_SecondFruits[i].transform.localPosition);
        }
    }
    public void OnEnable()
    {
    }
    void Start()
    {

    }
    public void StartApp(int i)
    {

        if (i == 0)
        {
            fruitAction(m_MainFruits, m_Target, recordMain, 0);
        }
        else if (i == 1)
        {
            fruitAction(m_SecondFruits, m_Target1, recordSecondMain, 1);

        }
    }
    public void fruitAction(GameObject[] fruits, GameObject target, List<Vector3> list, int treeType)
    {

        // The upper bound is exclusive, so with 5 fruits beginPosition is 1 to 4, and the stolen
        // branch shows fruits[0] up to at most fruits[3].
        int beginPosition = new System.Random().Next(1, fruits.Length);
        if (treeType == 1)
        {
            // With no steal uses nothing moves, yet the reset coroutine below still runs and hides
            // the fruits.
            if (DataManager.recordStealTimes > 0)
            {
                DataManager.recordStealTimes--;
                for (int i = 0; i < beginPosition; i++)
                {
                    fruits[i].SetActive(true);
                    fruits[i].transform.DOMove(target.transform.position, 0.6f);
                }
            }
        }
        else
        {
            for (int i = 0; i < fruits.Length; i++)
            {
                fruits[i].SetActive(true);
                fruits[i].transform.DOMove(target.transform.position, 0.6f);
            }
            // While IsOverYinDao is false, each main harvest also calls ProduceGuoZi with
            // GteFruitID.
            if(!DataManager.IsOverYinDao)
                changeScene.ProduceGuoZi(changeScene.GteFruitID);
        }

        StartCoroutine(IResetFruits(target, fruits, treeType));


    }
    public IEnumerator IResetFruits(GameObject target, GameObject[] fruits, int treeType)
    {
        // Matches the 0.6 s DOMove so the fruits are reset only after they arrive.
        yield return new WaitForSeconds(0.6f);
        if (treeType == 1)
        {
            for (int i = 0; i < m_SecondFruits.Length; i++)
            {
                m_SecondFruits[i].transform.localPosition = recordSecondMain[i];
                m_SecondFruits[i].gameObject.SetActive(false);
            }
        }
        else if (treeType == 0)
        {
            for (int i = 0; i < m_MainFruits.Length; i++)
            {
                m_MainFruits[i].transform.localPosition = recordMain[i];
                m_MainFruits[i].gameObject.SetActive(false);
            }
        }
        RecordJson.Instance.SaveToLocal();

    }


    float time;
    private void Update()
    {
        // Runs an 80 second cycle: the two clouds move in opposite directions at 30 units/s for 40
        // s (1200 units each), then reverse for 40 s, ending back at their start before time
        // resets.
        time += Time.deltaTime;
        if (time < 40)
        {
            cloud[1].transform.Translate(new Vector3(-30, 0, 0) * Time.deltaTime);
            cloud[0].transform.Translate(new Vector3(30, 0, 0) * Time.deltaTime);
        }
        else if (time > 40 && time < 80)
        {
            cloud[1].transform.Translate(new Vector3(30, 0, 0) * Time.deltaTime);
            cloud[0].transform.Translate(new Vector3(-30, 0, 0) * Time.deltaTime);
        }
        else
        {
            time = 0;
        }

    }
    List<Vector3> cloud01 = new List<Vector3>() { new Vector3(555, -138, 0), new Vector3(557, -138, 0) };
    List<Vector3> cloud02 = new List<Vector3>() { new Vector3(537, -343.4999f, 0), new Vector3(-555, -343.4999f, 0) };
}
