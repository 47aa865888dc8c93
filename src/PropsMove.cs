/*
 * Shows a timed prop on a repeating schedule. While the component is enabled, PlayAni runs after 3
 * s and then every 120 s: it picks prop 0 or 1 at random, puts that prop's texture on the control
 * panel and starts propMove. propMove plays the Props animation, counts the configured seconds
 * down in the m_DaoJiShi label, then tweens the prop to a fixed spot and hides it. Awake must find
 * objects named SeedStore and Panel and load the prop textures before PlayAni indexes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
public class PropsMove : MonoBehaviour {
    public GameObject m_Props;
    public GameObject m_DaoJiShi;
    private Vector3 propsPos;
    private Vector3 propsPosTarget;
    private int DaoJiShi;
    public Animator animator;
    public Animation animaton;
    private List<Texture2D> Props = new List<Texture2D>();
    [HideInInspector]
    public int PropsId;
    private ControlPanel controlPanel;
    private SeedStore seedstore;
    void Awake()
    {
        seedstore = GameObject.Find("SeedStore").GetComponent<SeedStore>();
        controlPanel = GameObject.Find("Panel").GetComponent<ControlPanel>();
        propsPos = new Vector3(-442,-428,0);
        propsPosTarget = new Vector3(515, -145, 0);
        // Fills the Props texture list from NetInterface.props. PlayAni reads indexes 0 and 1, so
        // at least two textures are needed.
        seedstore.ResoAll(NetInterface.props , Props);
    }
    void OnEnable()
    {
        InvokeRepeating("PlayAni", 3f, 120f);
    }
    void OnDisable()
    {
        // Stops the repeating PlayAni schedule, so enabling the component again does not stack a
        // second timer.
        CancelInvoke();
    }

    void Start () {
		
	}
    public void PlayAni()
    {
        m_Props.SetActive(true);
        System.Random r = new System.Random();
        // The upper bound is exclusive, so i is 0 or 1, and that value is also used as the index
        // into the props config.
        int i = r.Next(0, 2);
        PropsId = i;
        controlPanel.m_PropsRawImage.SetActive(true);
        if (i == 0)
        {
            controlPanel.m_PropsRawImage.GetComponent<RawImage>().texture = Props[0];
            controlPanel.m_PropsRawImage.GetComponent<RawImage>().SetNativeSize();            
        }
        else
        {
            controlPanel.m_PropsRawImage.GetComponent<RawImage>().texture = Props[1];             
        }
        controlPanel.m_PropsRawImage.GetComponent<RawImage>().SetNativeSize();
        StartCoroutine(propMove());
    }

    public IEnumerator propMove()
    {
        animator.enabled = true;
        m_Props.active = true;
        m_DaoJiShi.SetActive(false);
        // The countdown is parsed from config text for the chosen prop. The loop shows TotalTime+1
        // values: for example, 5 shows 5S down to 0S over about 6 s, after the 10 s of waits
        // before it.
        int TotalTime = int.Parse(jsonChange.list.Props[PropsId].CountdownOfProps);
        yield return new WaitForSeconds(3f);
        animator.speed = 1;
        animator.Play("Props");
        yield return new WaitForSeconds(7);
        m_DaoJiShi.SetActive(true);
        while (TotalTime >= 0)
        {
            m_DaoJiShi.transform.FindChild("Text").GetComponent<Text>().text = TotalTime + "S";
            yield return new WaitForSeconds(1f);
            TotalTime--;
        }
        m_DaoJiShi.SetActive(false);
        animator.enabled = false;
        // The move takes 1 s; once it finishes, the animator speed is set to 0 and the prop is
        // hidden.
        m_Props.transform.DOLocalMove(propsPosTarget, 1).OnComplete(()=> {
             animator.speed = 0;
             m_Props.active = false;
               
        });
    }
    public void Update()
    {
       
    }
}
