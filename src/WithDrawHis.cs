/*
 * Adds one row per entry of the given array under m_Content, showing the amount in yuan and the
 * time text. Existing rows are left in place.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现记录：money_list 的每条记录一行（金额、时间）
/// </summary>
public class WithDrawHis : MonoBehaviour
{
    public GameObject m_Content;

    public void InitWithDrawHis(JsonData dataH)
    {
        for (int i = 0; i < dataH.Count; i++)
        {
            GameObject hisPrefab = Instantiate(Resources.Load<GameObject>("Prefab/withDrawHisP/withDrawHisPretab"), m_Content.transform);
            hisPrefab.name = "withDrawHis" + i.ToString();
            // "1500" shows as 15元.
            hisPrefab.transform.Find("money").GetComponent<Text>().text = (float.Parse(dataH[i]["Money"].ToString()) / 100).ToString() + "元";
            hisPrefab.transform.Find("time").GetComponent<Text>().text = dataH[i]["time"].ToString();
        }
    }
}
