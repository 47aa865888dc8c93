/*
 * Builds the welfare withdrawal list: for every entry in the "Welfare" array of the given JSON it
 * instantiates a row prefab under m_Content, shows the amount, and sets the row's hint text and
 * button by the entry's is_with_draw code. Button clicks go to NorroBexCallback.Instance, which
 * either requests a withdrawal and posts an event, shows a toast, or plays a reward video. The
 * method removes no existing rows, so calling InitPersonWelfare again appends a full new set.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class PersonWelfare : MonoBehaviour
{
    /// <summary>
    /// Parent for the instantiated welfare rows.
    /// </summary>
    public GameObject m_Content;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Expects dataP["Welfare"] to be a JSON array whose entries carry Money and Video, plus id,
    /// Day or Level as the entry's is_with_draw code needs.
    /// </summary>
    public void InitPersonWelfare(JsonData dataP)
    {
        Debug.Log("InitPersonWelfare");
        for (int i = 0; i < dataP["Welfare"].Count; i++)
        {
            // The prefab is loaded and instantiated once per entry, parented under m_Content.
            GameObject personWelfarePrefab = Instantiate(Resources.Load<GameObject>("Prefab/WelfareP/WelfarePretab"), m_Content.transform);

            Debug.Log("InitPersonWelfare::");
            string money_str = dataP["Welfare"][i]["Money"].ToString();
            // Money is in hundredths: "150" becomes 1.5 and "100" becomes 1.
            money_str = (float.Parse(money_str) / 100).ToString();
            personWelfarePrefab.name = "withDraw" + i.ToString();

            personWelfarePrefab.transform.Find("Image/Text").GetComponent<Text>().text = money_str;

            string look_num = "0";
            // Row-specific event id: the first entry posts 101301, the second 101302; it is
            // captured by the withdrawal click handler below.
            int rid = 101301 + i;

            Debug.Log("InitPersonWelfare:::");
            // look_num is optional and falls back to "0", which the -1 branch shows as the count
            // of ads watched.
            if (dataP["Welfare"][i].ContainsKey("look_num"))
            {
                look_num = dataP["Welfare"][i]["look_num"].ToString();
            }
            Debug.Log("InitPersonWelfare::::");

            // Runs before the is_with_draw branches, so codes 1, -3, -2 and -1 and a missing
            // is_with_draw all overwrite this text; it survives only for code 0 or an unmatched
            // code.
            if (dataP["Welfare"][i]["Video"].ToString() == "0")
            {
                personWelfarePrefab.transform.Find("drawText").GetComponent<Text>().text = "可立即提现";
            }

            if (dataP["Welfare"][i].ContainsKey("is_with_draw"))
            {
                Debug.Log("提现ID::" + dataP["Welfare"][i]["is_with_draw"].ToString());
                if (dataP["Welfare"][i]["is_with_draw"].ToString() == "0")
                {
                    Button btn = personWelfarePrefab.transform.Find("drawButton").GetComponent<Button>();
                    btn.transform.Find("Text").GetComponent<Text>().text = "立即提现";
                    string idStr = dataP["Welfare"][i]["id"].ToString();
                    btn.enabled = true;
                    // The handler disables the button after one click so a row cannot send
                    // repeated withdrawal requests; idStr and rid are captured per iteration.
                    btn.onClick.AddListener(
                    ()=>{
                        NorroBexCallback.Instance.getGameWithDraw(idStr, "Welfare");
                        NorroBexCallback.Instance.eventRidPost(rid.ToString(), 1);
                        btn.enabled = false;
                    }
                    );
                    Debug.Log("InitPersonWelfare:::::::");
                }
                else if (dataP["Welfare"][i]["is_with_draw"].ToString() == "1")
                {
                    // Already withdrawn: hide the button, clear the hint and show the haveDraw
                    // marker.
                    personWelfarePrefab.transform.Find("drawButton").GetComponent<Button>().gameObject.SetActive(false);
                    personWelfarePrefab.transform.Find("drawText").GetComponent<Text>().text = "";
                    personWelfarePrefab.transform.FindChild("haveDraw").gameObject.SetActive(true);
                    Debug.Log("InitPersonWelfare:::::::+");
                }
                else if (dataP["Welfare"][i]["is_with_draw"].ToString() == "-3")
                {
                    Button btn = personWelfarePrefab.transform.Find("drawButton").GetComponent<Button>();
                    btn.transform.Find("Text").GetComponent<Text>().text = "立即提现";
                    // Codes -3 and -2 build a hint from Day or Level; clicking only repeats that
                    // hint as a toast and then disables the button.
                    string show_text = "累计登录" + dataP["Welfare"][i]["Day"].ToString() + "天可立即提现";
                    personWelfarePrefab.transform.Find("drawText").GetComponent<Text>().text = show_text;
                    btn.enabled = true;
                    btn.onClick.AddListener(
                    () =>
                    {
                        NorroBexCallback.Instance.showToast(show_text);
                        btn.enabled = false;
                    }
                    );

                    Debug.Log("InitPersonWelfare:::::::++");
                }
                else if (dataP["Welfare"][i]["is_with_draw"].ToString() == "-2")
                {
                    Button btn = personWelfarePrefab.transform.Find("drawButton").GetComponent<Button>();
                    btn.transform.Find("Text").GetComponent<Text>().text = "立即提现";
                    string show_text = "达到" + dataP["Welfare"][i]["Level"].ToString() + "级可立即提现";

                    personWelfarePrefab.transform.Find("drawText").GetComponent<Text>().text = show_text;
                    btn.enabled = true;
                    btn.onClick.AddListener(
                    () =>
                    {
                        NorroBexCallback.Instance.showToast(show_text);
                        btn.enabled = false;
                    }
                    );
                    Debug.Log("InitPersonWelfare:::::::+++");
                }

                else if (dataP["Welfare"][i]["is_with_draw"].ToString() == "-1")
                {
                    Button btn = personWelfarePrefab.transform.Find("drawButton").GetComponent<Button>();
                    btn.transform.Find("Text").GetComponent<Text>().text = "立即提现";
                    // Shows watched over required ads, e.g. look_num 2 and Video 5 give 2/5 with
                    // the 2 in red; the click starts a reward video tagged "welfare" instead of
                    // withdrawing.
                    string show_text = "观看<color=red>" + look_num + "</color>/" + dataP["Welfare"][i]["Video"] + "个广告提现";
                    personWelfarePrefab.transform.Find("drawText").GetComponent<Text>().text = show_text;
                    btn.enabled = true;
                    btn.onClick.AddListener(
                    () =>
                    {

                        NorroBexCallback.Instance.playNowRewardVideo(false,"welfare");
                        btn.enabled = false;
                    }
                    );

                    Debug.Log("InitPersonWelfare:::::::++++");
                }
            }
            else
            {
                // Entries without is_with_draw get a button that only shows a toast and, unlike
                // the branches above, is not disabled after clicking.
                personWelfarePrefab.transform.Find("drawButton/Text").GetComponent<Text>().text = "立即提现";
                personWelfarePrefab.transform.Find("drawButton").GetComponent<Button>().onClick.AddListener(
                    () =>
                    {
                        NorroBexCallback.Instance.showToast("提现上一档位，可立即提现");
                    });
                personWelfarePrefab.transform.Find("drawText").GetComponent<Text>().text = "<color=#ff8200>提现</color>上一档后<color=#ff8200>可立即提现可立即提现</color>";
                Debug.Log("InitPersonWelfare:::::::+++++");
            }
            Debug.Log("InitPersonWelfare:::::::+++++");
        }
    }
}
