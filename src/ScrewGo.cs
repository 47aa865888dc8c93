/*
 * Clamps this object's local y between MinValue and MaxValue each frame and can snap it back to
 * the origin.
 */
using UnityEngine;

public class ScrewGo : MonoBehaviour
{
    public int MaxValue;
    public int MinValue;
    // Update is called once per frame
    void Update()
    {
        movePos();
    }
    public void movePos() {
        if (this.transform.localPosition.y > MaxValue)
        {
            // Clamping also zeroes local x and z.
            this.transform.localPosition = new Vector3(0, MaxValue, 0);
        }
        if (this.transform.localPosition.y < MinValue)
        {
            this.transform.localPosition = new Vector3(0, MinValue, 0);
        }
    }
    public void GoBack() {
        this.transform.localPosition = new Vector3(0, 0, 0);
    }

}
