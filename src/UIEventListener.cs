/*
 * Gives each object at most one click listener through Get. A click is forwarded to up to three
 * callbacks, with the object and the stored ids. Ids live on that shared listener, so a later Get
 * with ids overwrites earlier ones.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 点击事件监听：Get 取得物体上唯一的监听（首次使用时添加），记下传入的编号，点击时交给回调
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void IntDelegate(GameObject go, int i);
    public delegate void DoubleIntDelegate(GameObject go, int i, int j);

    public VoidDelegate onClick;
    public IntDelegate onIntClick;
    public DoubleIntDelegate onDoubleIntClick;

    public int m_Id;
    public int m_Id2;

    public static UIEventListener Get(GameObject go)
    {
        // Handlers added with += accumulate on the one listener that every call returns.
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    public static UIEventListener Get(GameObject go, int i)
    {
        UIEventListener listener = Get(go);
        listener.m_Id = i;
        return listener;
    }

    public static UIEventListener Get(GameObject go, int i, int j)
    {
        UIEventListener listener = Get(go, i);
        listener.m_Id2 = j;
        return listener;
    }

    /// <summary>
    /// Every non-null callback runs, in the order plain, one id, two ids; ids that were never set
    /// stay 0.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
        if (onIntClick != null)
        {
            onIntClick(gameObject, m_Id);
        }
        if (onDoubleIntClick != null)
        {
            onDoubleIntClick(gameObject, m_Id, m_Id2);
        }
    }
}
