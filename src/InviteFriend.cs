/*
 * Builds one row per entry in the Friends array, each time adding a copy of the friend row prefab
 * under m_Content. Each row shows the reward in yuan and the invite progress. Its button is then
 * hidden behind a withdrawn mark, or it withdraws the reward, or it shares an invitation. Rows are
 * only added here, never removed.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邀请好友列表：每一档一行，邀请够了可提现，否则分享邀请
/// </summary>
public class InviteFriend : MonoBehaviour
{
    public GameObject m_Content;

    public void InitFriendList(JsonData dataF)
    {
        for (int i = 0; i < dataF["Friends"].Count; i++)
        {
            GameObject friendPrefab = Instantiate(Resources.Load<GameObject>("Prefab/friendP/friendPretab"), m_Content.transform);
            // Money is in hundredths: "250" shows as 2.5元.
            string money_str = (float.Parse(dataF["Friends"][i]["Money"].ToString()) / 100).ToString();
            friendPrefab.name = "friend" + i.ToString();
            friendPrefab.transform.Find("Image/Text").GetComponent<Text>().text = money_str + "元";

            int inviteNum = int.Parse(dataF["Friends"][i]["InviteNnum"].ToString());
            int friendsNum = int.Parse(dataF["Friends"][i]["FriendsNum"].ToString());
            friendPrefab.transform.Find("drawText").GetComponent<Text>().text = inviteNum + "/" + friendsNum;

            string idStr = dataF["Friends"][i]["id"].ToString();
            // Each row's id and event number (101201 for row 0, 101202 for row 1) are held in
            // locals, so each button's handler keeps its own row's values.
            int rid = 101201 + i;
            Button btn = friendPrefab.transform.Find("drawButton").GetComponent<Button>();
            // A withdrawn row takes precedence over the count check. Without the is_with_draw key,
            // the row counts as not withdrawn.
            if (dataF["Friends"][i].ContainsKey("is_with_draw") && dataF["Friends"][i]["is_with_draw"].ToString() == "1")
            {
                btn.gameObject.SetActive(false);
                friendPrefab.transform.FindChild("haveDraw").gameObject.SetActive(true);
            }
            else if (inviteNum >= friendsNum)
            {
                // A row has enough invites once the count reaches the target: 3/3 gets this
                // withdraw button, 2/3 gets the invite button below.
                btn.transform.Find("Text").GetComponent<Text>().text = "提现";
                btn.onClick.AddListener(() =>
                {
                    NorroBexCallback.Instance.getGameWithDraw(idStr, "Friends");
                    NorroBexCallback.Instance.eventRidPost(rid.ToString(), 1);
                });
            }
            else
            {
                btn.transform.Find("Text").GetComponent<Text>().text = "邀请";
                btn.onClick.AddListener(() =>
                {
                    NorroBexCallback.Instance.getWxShared();
                });
            }
        }
    }
}
