/*
 * Spawns numbered water drops on a tree on a timer. While the component is enabled, CreateEnemy
 * runs every 10 s, starting after 10 s, and starts a coroutine that waits 0.3 s and then takes a
 * drop from SubPool and makes it a child of m_tree. A drop is added only while the tree has fewer
 * than five children. Each drop shows a random value from jsonChange.WaterNum_min up to, but not
 * including, WaterNum_max. setPos offers five fixed horizontal bands for placing a drop by index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Threading;
using DG.Tweening;

public class waterDropG : MonoBehaviour {
    // 水滴
    public GameObject enemy;
    // 敌对水滴
    public GameObject enemy1;
    // 树
    public GameObject m_tree;
    // 敌人的树
    public GameObject m_enemyTree;
    // 给种子计数的地方
	public Text m_seedText;
    // 种子的点击id
    public int id;
    // 水滴缓冲池
	public GameObject[] m_Par;
	public GameObject[] m_Water;
    void OnEnable () {
        // 10s后开始，每10s创建一个水滴
        InvokeRepeating ("CreateEnemy", 10f, 10f);
    }
    void OnDisable () {
        // Stops the repeating spawn, so re-enabling does not start a second schedule alongside the
        // first.
        CancelInvoke ();
    }
	void Start () {
        // Caps rendering at 60 frames per second for the whole app.
        Application.targetFrameRate = 60;
    }

	void Update () {
        
    }

    public void CreateEnemy () {
        StartCoroutine (ICreateEnemy ());
    }

    IEnumerator ICreateEnemy () {
        yield return new WaitForSeconds (0.3f);
        Vector3 vecters = new Vector3 (0, 0, 0);
        Vector3 vecter = new Vector3 (0, 0, 0);
        // Each child gets its own fresh random candidate. maxF keeps the smallest
        // child-to-candidate distance, but vecter keeps only the last candidate drawn.
        float maxF = 99999;        
        if (enemy != null) {
            if (m_tree.transform.childCount < 5) {
                //m_tree.transform.childCount 子物体数子的数量
                for (int i = 0; i < m_tree.transform.childCount; i++) {
                    if (m_tree.transform.GetChild (i) != null) {
                        //如果不等于空的时候 ，就获取距离向量，随机生成一个向量坐标，来计算距离，计算距离判断是不是过近的距离
                        System.Random r = new System.Random ();
                        int flag = r.Next (1, 20);
                        // flag, from 1 to 19, widens both ranges. For example, flag 2 gives a from
                        // -30 to 79 and b from 111 to 129, since Next excludes its upper bound.
                        int a = r.Next (-flag * 15 , 50 + flag * 15);
                        int b = r.Next (81 + flag * 15, 100 + flag * 15);                        
                        vecter = new Vector3 (a, b, 0);  
                        Thread.Sleep (100);
                        vecters = m_tree.transform.GetChild (i).localPosition;
                        float Distance = Vector3.Distance (vecters, vecter);
                        if (Distance < maxF) {
                            maxF = Distance;
                        }
                    }
                }
                //如果距离过短的时候，则重新分配坐标
                if (maxF < 40) {
                    System.Random r = new System.Random ();
                    int b = r.Next (0, 255);
                    vecter = new Vector3 (0, b, 0);
                }
              
                UnityEngine.Random.Range(-221, 221);
                int WaterID = UnityEngine.Random.Range(jsonChange.WaterNum_min, jsonChange.WaterNum_max);
                // The spawn position passed here is replaced by the localPosition set below.
                GameObject enemyIns = SubPool.Instance.Spawn(enemy, new Vector3(UnityEngine.Random.Range(-221, 221), UnityEngine.Random.Range(200, 400), 0));
                enemyIns.transform.SetParent(m_tree.transform);
                enemyIns.transform.Find("Text").GetComponent<Text>().text = WaterID.ToString();
                // The scale is reset after SetParent because reparenting keeps the world scale,
                // which can change the local scale.
                enemyIns.transform.localScale = new Vector3(1, 1, 1);
                // A count of one means the tree was empty, so the loop did not run and vecter is
                // still zero. The drop goes to the left band instead, the same as setPos case 0.
                if (m_tree.transform.childCount == 1)
                {
                    enemyIns.transform.localPosition = new Vector3(UnityEngine.Random.Range(-200,-120), UnityEngine.Random.Range(100, 255), 0);
                }
                else
                {
                    enemyIns.transform.localPosition = vecter;
                }
            }
            
            
        }
    }

    /// <summary>
    /// Cases 0 to 4 run from left to right, each with y from 100 to 254. Any other i leaves the
    /// position unchanged.
    /// </summary>
    public void setPos(GameObject enemyIns , int i)
    {
        switch (i)
        {
            case 0:
                enemyIns.transform.localPosition = new Vector3(UnityEngine.Random.Range(-200, -120), UnityEngine.Random.Range(100, 255), 0);
                break;
            case 1:
                enemyIns.transform.localPosition = new Vector3(UnityEngine.Random.Range(-80, 0), UnityEngine.Random.Range(100, 255), 0);
                break;
            case 2:
                enemyIns.transform.localPosition = new Vector3(UnityEngine.Random.Range(40, 80), UnityEngine.Random.Range(100, 255), 0);
                break;
            case 3:
                enemyIns.transform.localPosition = new Vector3(UnityEngine.Random.Range(120, 150), UnityEngine.Random.Range(100, 255), 0);
                break;
            case 4:
                enemyIns.transform.localPosition = new Vector3(UnityEngine.Random.Range(180, 220), UnityEngine.Random.Range(100, 255), 0);
                break;
        }
    }
}
