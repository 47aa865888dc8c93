/*
 * Pops a window in by setting its scale to 0.3 and tweening it to 1 over 0.3 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class finger : MonoBehaviour
{
    public static finger Instance;

    private void Awake()
    {
        Instance = this;
    }
    public void SetWindow(GameObject g)
    {
        g.transform.localScale = new Vector3(0.3f,0.3f, 0.3f);
        g.transform.DOScale(new Vector3(1f,1f,1f),0.3f);
    }
}
