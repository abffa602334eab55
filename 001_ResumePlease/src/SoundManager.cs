/*
 * Each public method plays one clip on buttonSound with PlayOneShot, but only if 0.5 seconds have
 * passed since the last play in its group. Hover keeps its own timestamp, and every other method
 * shares lastButtonClickTime. So an accept within half a second of a click is silent, while a
 * hover right after a click still plays.
 */
using UnityEngine;

/// <summary>
/// 播放 UI 按钮音效，并限制连续播放的间隔。
/// </summary>
public class SoundManager : MonoBehaviour
{
    // UI 通用音效
    public AudioSource buttonSound;

    public AudioClip btnClick;
    public AudioClip btnHover;
    public AudioClip btnAccept;
    public AudioClip btnReject;
    public AudioClip btnPay;
    public AudioClip btnGenerate;
    public AudioClip UISelectThanks;
    public AudioClip UITab1;
    public AudioClip UITab2;
    public AudioClip UIBubbles;
    public AudioClip btnBeans;
    public AudioClip UI8bitmelody;

    /// <summary>
    /// The interval is measured with Time.time, which is scaled; at a zero time scale, at most one
    /// sound per group plays until time resumes.
    /// </summary>
    private float intervalTime = 0.5f;

    /// <summary>
    /// Both timestamps start at 0, so no sound in either group plays during the first half second
    /// of scaled time.
    /// </summary>
    private float lastButtonClickTime;
    private float lastButtonHoverTime;

    public void ButtonHover()
    {
        // Example: a hover at 3.0 plays, one at 3.3 is skipped and one at 3.5 plays.
        if (Time.time - lastButtonHoverTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnHover);
            lastButtonHoverTime = Time.time;
        }
    }

    public void ButtonClick()
    {
        // A play updates the shared timestamp, which also blocks every other click-group method
        // for half a second.
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnClick);
            lastButtonClickTime = Time.time;
        }
    }

    public void ButtonAccept()
    {
        // Example: a click at 2.0 followed by an accept at 2.2 leaves the accept silent.
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnAccept);
            lastButtonClickTime = Time.time;
        }
    }

    public void ButtonReject()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnReject);
            lastButtonClickTime = Time.time;
        }
    }

    public void ButtonPay()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnPay);
            lastButtonClickTime = Time.time;
        }
    }

    public void ButtonGenerate()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnGenerate);
            lastButtonClickTime = Time.time;
        }
    }

    public void UI_SelectThanks()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            // Like every click-group method, this one plays nothing when called within half a
            // second of any other sound in the group.
            buttonSound.PlayOneShot(UISelectThanks);
            lastButtonClickTime = Time.time;
        }
    }

    public void UI_Tab1()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(UITab1);
            lastButtonClickTime = Time.time;
        }
    }

    public void UI_Tab2()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(UITab2);
            lastButtonClickTime = Time.time;
        }
    }

    public void UI_dialoguebubbles()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(UIBubbles);
            lastButtonClickTime = Time.time;
        }
    }

    public void Btn_Beans()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnBeans);
            lastButtonClickTime = Time.time;
        }
    }

    public void UI_8bitsounds()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(UI8bitmelody);
            lastButtonClickTime = Time.time;
        }
    }
}
