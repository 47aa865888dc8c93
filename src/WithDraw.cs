/*
 * Builds the cash withdrawal list from the "Withdraw" JSON array, one row prefab per entry under
 * m_Content, with the amount shown as Money / 100. Each row's hint text and button handler follow
 * the entry's is_with_draw code: already withdrawn, available if the red bag balance covers it,
 * level-locked, or unlocked by watching ads. These buttons stay enabled after a click, so each
 * press runs its handler again.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class WithDraw : MonoBehaviour
{
    public GameObject m_Content;
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    public void InitWithDraw(JsonData dataW)
    {
        for (int i = 0; i < dataW["Withdraw"].Count; i++)
        {
            GameObject withDrawPrefab = Instantiate(Resources.Load<GameObject>("Prefab/withDP/withDrawPretab"), m_Content.transform);
            string money_str = dataW["Withdraw"][i]["Money"].ToString();
            // money keeps the raw Money value while money_str holds Money / 100; e.g. Money 30
            // shows "0.3".
            double money = float.Parse(money_str);
            money_str = (money / 100).ToString();
            withDrawPrefab.name = "withDraw" + i.ToString();
            withDrawPrefab.transform.Find("Image/Text").GetComponent<Text>().text = money_str;

            string look_num = "0";
            // Per-row event id, 101101 for the first entry, captured by the withdrawal click
            // handler.
            int rid = 101101 + i;

            string with_draw_id = dataW["Withdraw"][i]["id"].ToString();
            if (dataW["Withdraw"][i].ContainsKey("look_num"))
            {
                look_num = dataW["Withdraw"][i]["look_num"].ToString();
            }
            Button btn2 = withDrawPrefab.transform.Find("drawButton").GetComponent<Button>();
            // Default label set before branching; the "1" branch hides this button and the other
            // codes keep it.
            btn2.transform.Find("Text").GetComponent<Text>().text = "提现";
            if (dataW["Withdraw"][i].ContainsKey("is_with_draw"))
            {
                if (dataW["Withdraw"][i]["is_with_draw"].ToString() == "1")
                {
                    btn2 = withDrawPrefab.transform.Find("drawButton").GetComponent<Button>();
                    btn2.gameObject.SetActive(false);
                    withDrawPrefab.transform.Find("drawText").GetComponent<Text>().text = "";
                    withDrawPrefab.transform.FindChild("haveDraw").gameObject.SetActive(true);
                }
                else if (dataW["Withdraw"][i]["is_with_draw"].ToString() == "0")
                {
                    withDrawPrefab.transform.Find("drawText").GetComponent<Text>().text = "<color=#FFA800>可立即提现</color>";
                    Debug.Log(float.Parse(money_str) * 10000);
                    Debug.Log(DataManager.TotalRedBag);
                    btn2.onClick.AddListener(
                        () =>
                        {
                            // Balance check at click time: Money 30 gives 0.3 * 10000 = 3000, so
                            // TotalRedBag must be at least 3000; the request is tagged
                            // "Withdraw_3000" from money * 100.
                            if (float.Parse(money_str) * 10000 <= DataManager.TotalRedBag)
                            {
                                NorroBexCallback.Instance.getGameWithDraw(with_draw_id, "Withdraw_"+(money*100));
                                NorroBexCallback.Instance.eventRidPost(rid.ToString(), 1);
                            }
                            else
                            {
                                NorroBexCallback.Instance.showToast("红包余额不足");
                            }
                        });
                }
                else if (dataW["Withdraw"][i]["is_with_draw"].ToString() == "-2")
                {
                    string show_text = "达到" + dataW["Withdraw"][i]["Level"].ToString() + "级可立即提现";

                    withDrawPrefab.transform.Find("drawText").GetComponent<Text>().text = show_text;
                    btn2.onClick.AddListener(
                        () =>
                        {
                            NorroBexCallback.Instance.showToast(show_text);
                        });
                }
                else if (dataW["Withdraw"][i]["is_with_draw"].ToString() == "-1")
                {
                    withDrawPrefab.transform.Find("drawText").GetComponent<Text>().text = "观看<color=red>" + look_num + "</color>/" + dataW["Withdraw"][i]["Video"] + "个广告提现";
                    btn2.onClick.AddListener(
                        () =>
                        {
                            // Plays a reward video with the same "Withdraw_" + money * 100 tag
                            // used for the withdrawal request.
                            NorroBexCallback.Instance.playNowRewardVideo(false, "Withdraw_" + (money*100));
                        });
                }
            }
            else
            {
                // Entries without is_with_draw only show a toast on click.
                withDrawPrefab.transform.Find("drawButton/Text").GetComponent<Text>().text = "提现";
                withDrawPrefab.transform.Find("drawButton").GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        NorroBexCallback.Instance.showToast("提现上一档位，可立即提现");
                    });
                withDrawPrefab.transform.Find("drawText").GetComponent<Text>().text = "<color=#5a5a5a>提现上一档后即可提现</color>";
            }
        }
    }
}
