/*
 * Collects a clicked water drop: with steal uses left it spends one, flies to Kettle1 for 0.6 s,
 * adds the number in its child Text to the saved water total and hides; otherwise it opens the
 * steal window. OnEnable re-finds the kettles and clears the click lock so the drop can be reused.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WaterToKettle1 : MonoBehaviour
{
    public GameObject m_Target;
    public GameObject m_Target1;

    ChangeScene changeScene;
    private void Awake()
    {
        changeScene = GameObject.Find("ChangeScene").GetComponent<ChangeScene>();
    }
    void OnEnable()
    {
        m_Target = GameObject.Find("Kettle");
        m_Target1 = GameObject.Find("Kettle1");
        isEnter = false;

    }
    void Start()
    {
        UIEventListener.Get(gameObject).onClick += MoveToKettle;
    }
    /// <summary>
    /// Blocks repeat clicks while the drop is in flight.
    /// </summary>
    bool isEnter = false;

    public void MoveToKettle(GameObject GO)
    {
        if (isEnter)
            return;
        if (DataManager.recordStealTimes > 0)
        {
            isEnter = true;
            StartCoroutine(IStealWater());
            NorroBexCallback.Instance.eventRidPost(DetailId.m_100504, 1);
        }
        else
        {
            ChangeScene.Instance.ShowStealWindow();
        }
    }
    public IEnumerator IStealWater()
    {
        DataManager.recordStealTimes -= 1;
        transform.DOMove(m_Target1.transform.position, 0.6f);
        yield return new WaitForSeconds(0.6f);
        if (DataManager.Steal_two > 0)
        {
            // The amount is doubled while Steal_two remains: text "5" with Steal_two at 1 adds 10
            // and leaves Steal_two at 0.
            DataManager.TotalWater += float.Parse(transform.Find("Text").GetComponent<Text>().text) * 2;
            DataManager.Steal_two -= 1;
        }
        else
        {
            DataManager.TotalWater += float.Parse(transform.Find("Text").GetComponent<Text>().text);
        }

        // Hiding the drop ends its click handling until something reactivates it.
        gameObject.active = false;
        RecordJson.Instance.SaveToLocal();
        StopAllCoroutines();
    }
}
