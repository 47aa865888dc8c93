/*
 * Lets the player mute background music and game sound separately by clicking two toggle objects,
 * and plays game clips by index. Start registers ConAudio on both objects, with id 0 for m_Bg and
 * 1 for m_Game. Each click flips that channel's flag, shows the object's first child while muted
 * and hides it otherwise, and sets the source volume to 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlAudio : MonoBehaviour {

    public AudioClip[] audioClip;

    public AudioSource audioSourcesBg;
    public AudioSource audioSourcesGame;

    public GameObject m_Bg;
    public GameObject m_Game;

    /// <summary>
    /// Both start false, so both channels begin audible; true means muted.
    /// </summary>
    private bool _isBgMute;
    private bool _isGameMute;

    public static ControlAudio Instance;

    void Awake()
    {
        Instance = this;
    }
    void Start ()
    {
        UIEventListener.Get(m_Bg, 0).onIntClick += ConAudio;
        UIEventListener.Get(m_Game, 1).onIntClick += ConAudio;
    }

    public void ConAudio(GameObject g, int i)
    {
        if (i == 0)
        {
            if (!_isBgMute)
            {
                _isBgMute = true;
                g.transform.GetChild(0).gameObject.SetActive(true);
                CloseAudio(0, false);
            }
            else
            {
                _isBgMute = false;
                g.transform.GetChild(0).gameObject.SetActive(false);
                CloseAudio(0, true);
            }
        }
        else
        {
            if (!_isGameMute)
            {
                _isGameMute = true;
                g.transform.GetChild(0).gameObject.SetActive(true);
                CloseAudio(1, false);
            }
            else
            {
                _isGameMute = false;
                g.transform.GetChild(0).gameObject.SetActive(false);
                CloseAudio(1, true);
            }
        }

    }
    public void PlayAudio(int i)
    {
        // Replaces whatever clip is playing; a muted game source still plays, at volume 0.
        audioSourcesGame.clip = audioClip[i];
        audioSourcesGame.Play();
    }
    public void CloseAudio(int i,bool b)
    {
        if (b)
        {
            if(i == 0)
            {
                audioSourcesBg.volume = 1;
            }
            else
            {
                audioSourcesGame.volume = 1;
            }
        }
        else
        {
            if (i == 0)
            {
                audioSourcesBg.volume = 0;
            }
            else
            {
                audioSourcesGame.volume = 0;
            }
        }
    }

    public void SwitchY()
    {
        // Opens the native web view through the SDK bridge singleton.
        NorroBexCallback.Instance.PlaySelfPolicy();
    }

}
