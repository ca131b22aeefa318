/*
 * A waiting overlay kept as one static instance: it spins a sprite, cycles up to three dots after
 * its text, can block input with a mask, and hides itself after m_maxShowTime seconds. LGAwake
 * registers the instance and hides the object, so the static Show overloads do nothing until that
 * has run. Every Show overload and DelayShow goes through StartShow, which restarts the timeout.
 * Close also cancels a delayed show queued by Play.
 */
using UnityEngine;

/// <summary>
/// 加载等待界面,以后作为一个公共界面统一修改
/// </summary>
public class LoadWaitingView : LGBaseMonoBehaviour
{
    private GameObject m_Go_WaitingSprite;       //三圆等待图片
    private GameObject m_Go_word;
    private UILabel m_lbl_Word;
    private GameObject m_Go_Mask; 
    private BoxCollider m_boxCollider;           //碰撞盒，没有碰撞盒不能拦截消息

    /// <summary>
    /// Time of the last show. Update closes the view once Time.time passes this plus m_maxShowTime.
    /// </summary>
    public float m_LashtShowTime;

    public static LoadWaitingView instance;

    /// <summary>
    /// Degrees added to z every frame, so speed follows frame rate: 4 degrees at 60 fps is 240
    /// degrees per second.
    /// </summary>
    public float m_angle = -4;   //旋转速度

    public float m_maxShowTime = 10;            //最大显示时间

    /// <summary>
    /// m_index counts frames between dot steps, m_count is the number of dots shown.
    /// </summary>
    int m_index = 0;
    int m_count = 0;
    string m_preText = string.Empty;

    Quaternion m_outRotation = new Quaternion();
    Quaternion m_innerRotation = new Quaternion();

	// Use this for initialization
    protected override void LGAwake()
    {
        base.LGAwake();
        instance = this;
        Bind(ref m_Go_WaitingSprite, "LG_Go_WaitingSprite");
        Bind(ref m_Go_word, "LG_Go_word");
        m_lbl_Word = m_Go_word.GetComponent<UILabel>();
        Bind(ref m_Go_Mask, "LG_Go_Mask");
        m_boxCollider = m_Go_Mask.GetComponent<BoxCollider>();
        // Only a default: StartShow replaces it with the word passed in, so Show() without text
        // leaves it empty.
        m_preText = m_lbl_Word.text;

        NGUITools.SetActive(this.gameObject, false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        //旋转角度
        Vector3 newRotation = new Vector3(m_Go_WaitingSprite.transform.localRotation.x, m_Go_WaitingSprite.transform.localRotation.y, (m_outRotation.eulerAngles.z + m_angle) % 360);
        // The angle is kept in m_outRotation and wrapped with % 360, rather than read back from
        // the transform.
        m_outRotation.eulerAngles = newRotation;
        m_Go_WaitingSprite.transform.localRotation = m_outRotation;

        // The dot count steps every 31 frames (about half a second at 60 fps) through 1, 2, 3 dots
        // and back to the bare text.
        if(m_index > 30)
        {
            m_count ++;
            m_index = 0;

            if(m_count == 4)
            {
                m_count = 0;
                m_lbl_Word.text = m_preText;
            }
            else if(m_count == 1)
            {
                m_lbl_Word.text = m_preText + ".";
            }
            else if(m_count == 2)
            {
                m_lbl_Word.text = m_preText + "..";
            }
            else if(m_count == 3)
            {
                m_lbl_Word.text = m_preText + "...";
            }
        }
        m_index ++;

        // Closes the view once it has been shown longer than m_maxShowTime.
        if(Time.time > (m_LashtShowTime+ m_maxShowTime))
        {
            Close();
        }
	}

    public static void Show()
    {
        if (instance != null)
        {
            instance.StartShow(true, string.Empty);
        }
    }

    public static void Show(bool beBoxShow)
    {
        if (instance != null)
        {
            instance.StartShow(beBoxShow, string.Empty);
        }
    }

    public static void Show(string word)
    {
        if (instance != null)
        {
            instance.StartShow(true, word);
        }
    }

    public static void Show(bool beBoxShow,string word)
    {
        if (instance != null)
        {
            instance.StartShow(beBoxShow, word);
        }
    }

    public static void Close()
    {
        if (instance)
        {
            // Cancels a show still pending from Play, so it cannot reopen the view after it was
            // closed.
            instance.CancelInvoke("DelayShow");
            NGUITools.SetActive(instance.gameObject, false);
        }
    }

    public void StartShow(bool beBoxShow, string word)
    {
        NGUITools.SetActive(instance.gameObject, true);
        NGUITools.SetActive(instance.m_Go_WaitingSprite, true);
        // Mask and collider both follow beBoxShow. With false, the text and spinner show while
        // input passes through.
        NGUITools.SetActive(m_Go_Mask, beBoxShow);
        m_LashtShowTime = Time.time;
        m_boxCollider.enabled = beBoxShow;
        // The new word becomes the base text that Update appends dots to.
        m_preText = word;
        m_lbl_Word.text = word;
    }

    public static void ShowBlockOnly()
    {
        if (instance != null)
        {
            // Blocks input with no text and no spinner. The collider sits on the mask, so the
            // mask is shown with it, and the show time restarts as in StartShow.
            NGUITools.SetActive(instance.gameObject, true);
            NGUITools.SetActive(instance.m_Go_Mask, true);
            instance.m_LashtShowTime = Time.time;
            instance.m_boxCollider.enabled = true;
            instance.m_lbl_Word.text = string.Empty;
            NGUITools.SetActive(instance.m_Go_WaitingSprite.gameObject, false);
        }
        else
            Debug.Log("can not find DataLoadingWindow");
    }

    public void Play()
    {
        // Shows the view after 0.6 seconds, so short waits that Close in time never flash the
        // overlay.
        Invoke("DelayShow", 0.6f);
    }

    void DelayShow()
    {
        StartShow(true, string.Empty);
    }

    public void OnDestroy()
    {
        // Clears the static reference so later Show calls become no-ops instead of touching a
        // destroyed object.
        instance = null;
    }
}
