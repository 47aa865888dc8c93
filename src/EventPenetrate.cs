/*
 * Acts as Unity's canvas raycast filter for a RawImage and publishes itself through the static
 * Instance. The filter always accepts hits. setGame returns true when no target is given or when
 * the screen point lies outside the target's rectangle, and false when the point is inside.
 */
using UnityEngine;
using UnityEngine.UI;


public class EventPenetrate : MonoBehaviour, ICanvasRaycastFilter {


    public static EventPenetrate Instance;
    private SeedStore seedstore;
    public RawImage target;
    void Awake()
    {
        seedstore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
        Instance = this;
        target = GetComponent<RawImage>();
    }
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return true;
    }

    /// <param name="target">目标对象</param>
    /// <returns>true 穿透事件，false 正常</returns>
    public bool setGame(RawImage target, Vector2 sp, Camera eventCamera)
    {
        if (target == null)
        {
            return true;
        }
        else
        {
            return !RectTransformUtility.RectangleContainsScreenPoint(target.rectTransform, sp, eventCamera);
        }

    }
}
