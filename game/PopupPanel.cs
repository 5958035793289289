/*
 * A panel showing a message with up to two buttons. BringIn fills in the text, shows or hides each
 * button depending on whether its label is null, and stores the callback. A button press reports 0
 * or 1 to that callback and then dismisses the panel.
 */
using UnityEngine;


public class PopupPanel : MonoBehaviour {
	public delegate void Popup_OnButton(int id);

	public UIPanel m_panelPopup;
	public UIButton m_button1;
	public UIButton m_button2;
	public SpriteText m_textButton1;
	public SpriteText m_textButton2;
	public SpriteText m_textMessage;

	Popup_OnButton m_delegateOnButton;

	
	void Start () {
	    
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// The callback gets 0; a null callback is skipped, and the panel is dismissed either way.
	/// </summary>
	void OnButton1()
	{
		if (m_delegateOnButton != null)
		{
			m_delegateOnButton(0);
		}

		Dismiss();
	}
	
	void OnButton2()
	{
		if (m_delegateOnButton != null)
		{
			m_delegateOnButton(1);
		}

		Dismiss();
	}

    public void BringIn(string msg, string b1, string b2, Popup_OnButton cb)
    {
        m_textMessage.Text = msg;
        
        // Only null hides a button; an empty label still shows it.
        if (b1 == null)
        {
            m_button1.gameObject.SetActive(false);
            m_textButton1.gameObject.SetActive(false);
        }
        else
        {
            m_button1.gameObject.SetActive(true);
            m_textButton1.gameObject.SetActive(true);
            m_textButton1.Text = b1;
        }

        if (b2 == null)
        {
            m_button2.gameObject.SetActive(false);
            m_textButton2.gameObject.SetActive(false);
        }
        else
        {
            m_button2.gameObject.SetActive(true);
            m_textButton2.gameObject.SetActive(true);
            m_textButton2.Text = b2;
        }

        // Each BringIn replaces the previous callback.
        m_delegateOnButton = cb;
        m_panelPopup.BringIn();
    }


    void Dismiss()
    {
        m_panelPopup.Dismiss();
    }

	
}
