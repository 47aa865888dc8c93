/*
 * Runs the agreement screen. Four buttons route through isagree by id: 1 fills a loading slider, 2
 * quits the app, and 3 and 4 open the two document panels. Once the slider has filled, the screen
 * is hidden and the acceptance flag is saved.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class getWindow : MonoBehaviour
{
    public GameObject Bg, m_agree, m_Noagree, but_yisi, but_xieyi, m_xieyi, m_yisi;
    public Slider m_SliderValue;
    public static getWindow Instance;
    // Start is called before the first frame update
    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        UIEventListener.Get(m_agree, 1).onIntClick += isagree;
        UIEventListener.Get(m_Noagree, 2).onIntClick += isagree;
        UIEventListener.Get(but_xieyi, 3).onIntClick += isagree;
        UIEventListener.Get(but_yisi, 4).onIntClick += isagree;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void isagree(GameObject g, int i)
    {
        if (i == 1)
        {
            setSlider();
        }
        else if (i == 2)
        {
            Quit();
        }
        else if (i == 3)
        {
            m_xieyi.SetActive(true);
        }
        else if (i == 4)
        {
            m_yisi.SetActive(true);
        }
    }
    public void setSlider()
    {
        m_SliderValue.gameObject.active = true;
        StartCoroutine(IsetSlider());
    }
    private IEnumerator IsetSlider()
    {
        // Ten steps of 0.1 every 0.2 s take about 2 s and raise the value by 1, so a slider
        // starting at 0 ends full.
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.2f);
            m_SliderValue.value = 0.1f + m_SliderValue.value;
        }
        yield return new WaitForSeconds(0);
        Bg.SetActive(false);
        // Setting isGetWindow to 1 before SaveToLocal persists the acceptance.
        DataManager.isGetWindow = 1;
        RecordJson.Instance.SaveToLocal();
    }
    public void Quit()
    {
        Application.Quit();
    }
}
