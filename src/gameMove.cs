using DG.Tweening;
using UnityEngine;

public class gameMove : MonoBehaviour
{ 
    // Start is called before the first frame update
    Vector3 record;
    void Start()
    {
        record= transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition -= transform.up * 300f * Time.deltaTime;
        if(transform.localPosition.y<-350)
        {
            transform.localPosition = record;
            gameObject.active = false;
        }
    }
}
