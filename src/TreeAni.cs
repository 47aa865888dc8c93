/*
 * Registers SetAni as this object's click handler when enabled; each click makes the Animator
 * evaluate with zero elapsed time.
 */
using UnityEngine;

public class TreeAni : MonoBehaviour
{
    public Animator animator;
    private string name="tree";
    private void OnEnable()
    {
        UIEventListener.Get(gameObject).onClick += SetAni;

    }
    public void SetAni(GameObject go)
    {
        animator.Update(0);
    }
}
