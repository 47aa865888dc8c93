/*
 * Registers SetAni as this object's click handler when enabled and removes it when disabled;
 * each click makes the Animator evaluate with zero elapsed time.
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
    private void OnDisable()
    {
        UIEventListener.Get(gameObject).onClick -= SetAni;
    }
    public void SetAni(GameObject go)
    {
        animator.Update(0);
    }
}
