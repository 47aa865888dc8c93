/*
 * Makes a water drop clickable each time it is enabled; a click tweens the drop to the object
 * named Kettle over one second, then adds the number in its child Text to DataManager.TotalWater,
 * saves, and destroys the drop.
 */
using DG.Tweening;
using UnityEngine;
public class WaterToKettle : MonoBehaviour
{
    public GameObject m_Target;
    public GameObject m_Target1;
    private ChangeScene changeScene;
    private void Awake()
    {
        changeScene = GameObject.Find("ChangeScene").GetComponent<ChangeScene>();
    }
    void OnEnable()
    {
        m_Target = GameObject.Find("Kettle");
        m_Target1 = GameObject.Find("Kettle1");
        UIEventListener.Get(gameObject).onClick += MoveToKettle;
    }
    public void MoveToKettle(GameObject go)
    {
        TweenCallback changedelegate = () =>
        {
            DataManager.TotalWater += float.Parse(go.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
            RecordJson.Instance.SaveToLocal();
            Object.Destroy(go);
        };

        go.transform.DOMove(m_Target.transform.position, 1).OnComplete(changedelegate);

    }

}
