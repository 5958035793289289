using UnityEngine;

public class ButtonGray : MonoBehaviour
{
    PopupCamera m_popup;

    /// <summary>
    /// Text shown in the popup, set only by SetMessage and SetMessageWithTitle; null or empty stops
    /// OnBtnGray from opening anything.
    /// </summary>
    string m_msg = string.Empty;
    /// <summary>
    /// Optional popup title; when it is null or empty, OnBtnGray uses the untitled popup.
    /// </summary>
    string m_title = string.Empty;

	// Use this for initialization
	void StarT ()
	{
        UIButton btn = gameObject.GetComponent<UIButton>();
        if(btn != null)
            btn.Transitions = UnityUtil.DefaultButtonAnimation();
	}

    /// <summary>
    /// Reached by name through the UIButton's invocation target; the Landing and Currency builders
    /// set methodToInvoke to this name explicitly.
    /// </summary>
    private void OnBtnGray()
    {
        if(m_msg == null || m_msg == string.Empty)
        {
            if (D.L) { Debug.LogError("ButtonGray: " + this.name + ", " + m_msg); }
            return;
        }

        if (m_popup != null)
        {
            if (D.L) { Debug.Log("Skip event. m_popup != null. ButtonGray: " + this.name + ", " + m_msg); }
            return;
        }

        if (D.L) { Debug.Log("ButtonGray: " + this.name + ", " + m_msg + ", title:" + m_title); }
        if(m_title != null && m_title != string.Empty)
        {
            // The completion callback is empty, so closing the titled popup triggers nothing here.
            m_popup = PopupCamera.InstantiateSimpleTitle(m_title, m_msg, delegate
            {
            });
        }
        else
        {
            m_popup = PopupCamera.InstantiateSimple(m_msg);
        }
    }

    /// <summary>
    /// Points the button's invocation at its ButtonGray and stores the message. m_title is left
    /// unchanged, so a title stored earlier by SetMessageWithTitle still applies. A null button, or
    /// a button without ButtonGray, is logged and ignored.
    /// </summary>
    public static void SetMessage(UIButton btn, string msg)
    {
        if(btn == null)
        {
            if (D.L) { Debug.LogError("SetMessage: btn is null, msg=" + msg); }
            return;
        }
        ButtonGray btnGray = btn.gameObject.GetComponent<ButtonGray>();
        if(btnGray == null)
        {
            if (D.L) { Debug.LogError("SetMessage: " + btn.name + " is not gray, msg=" + msg); }
            return;
        }
        btn.scriptWithMethodToInvoke = btnGray;
        btnGray.m_msg = msg;
    }

    /// <summary>
    /// Makes the same checks as SetMessage, then stores both the message and the title; when no
    /// title argument is given, the default key is stored.
    /// </summary>
    public static void SetMessageWithTitle(UIButton btn, string msg, string title = "#PopupTitle_Notice")
    {
        if (btn == null)
        {
            if (D.L) { Debug.LogError("SetMessage: btn is null, msg=" + msg); }
            return;
        }
        ButtonGray btnGray = btn.gameObject.GetComponent<ButtonGray>();
        if (btnGray == null)
        {
            if (D.L) { Debug.LogError("SetMessage: " + btn.name + " is not gray, msg=" + msg); }
            return;
        }
        btn.scriptWithMethodToInvoke = btnGray;
        btnGray.m_msg = msg;
        btnGray.m_title = title;
    }

    /// <summary>
    /// Returns a fresh, unparented gray button from the prefab; the caller positions it and sets
    /// its message.
    /// </summary>
    public static UIButton CreateButton()
    {
        Object resObj = Resources.Load("UI/Common/ButtonGray");

        GameObject obj = Instantiate(resObj) as GameObject;
        UIButton btn = obj.GetComponent<UIButton>();
        btn.Transitions = UnityUtil.DefaultButtonAnimation();

        return btn;
    }

    /// <summary>
    /// Instead of resizing the gray button, scales a new parent object so the gray prefab's width
    /// matches btn_orig's, with more_size_ratio enlarging it further.
    /// </summary>
    public static UIButton CreateButtonSameScale(UIButton btn_orig, float more_size_ratio)
    {
        GameObject objParent = new GameObject();

        Object resObj = Resources.Load("UI/Common/ButtonGray");
        GameObject obj = Instantiate(resObj) as GameObject;
        UIButton btn = obj.GetComponent<UIButton>();
        btn.gameObject.layer = UnityLayer.Show_Input;
        btn.gameObject.name = btn_orig.name + "_GRAY";
        btn.Transitions = UnityUtil.DefaultButtonAnimation();

        btn.transform.parent = objParent.transform;
        btn.transform.localPosition = Vector3.zero;
        btn.transform.localScale = Vector3.one;

        ButtonGray btnGray = obj.GetComponent<ButtonGray>();
        btn.scriptWithMethodToInvoke = btnGray;

        // 버튼의 이미지 크기를 btn_orig의 이미지 크기와 동일하게 만든다.
        float imgWidth = btn_orig.width;
        float imgHeight = btn_orig.height;
        // Example: btn_orig at 200x50 gives ratio 4; a gray width of 100 then gives grayImgHeight
        // 25 and imgScale 2.
        float imgRatio = imgWidth / imgHeight;
        float grayImgWidth = btn.width;
        float grayImgHeight = grayImgWidth / imgRatio;
        float imgScale = imgWidth / grayImgWidth;

        // 버튼 내부의 텍스트 크기를 btn_orig의 텍스트 크기와 동일하게 만든다.
        float txtSize = btn_orig.spriteText.characterSize;
        // txtHeight counts how many characters fit in the height: a 50-high button with
        // characterSize 10 gives 5, so grayTxtSize is 25 / 5 = 5, which the parent's scale of 2
        // renders at 10 like the original when more_size_ratio is 1.
        float txtHeight = imgHeight / txtSize;
        float grayTxtSize = grayImgHeight / txtHeight;

        btn.spriteText.characterSize = grayTxtSize;
        btn.LocalizedText = btn_orig.Text;

        objParent.name = btn_orig.name + "_GRAY_PARENT";
        objParent.transform.parent = btn_orig.transform.parent;
        objParent.transform.localPosition = btn_orig.transform.localPosition;
        // The combined scale goes on x and y only; z stays 1.
        objParent.transform.localScale = new Vector3(imgScale * more_size_ratio, imgScale * more_size_ratio, 1.0f);

        return btn;
    }

    /// <summary>
    /// Copies the source's parent, position, scale, size, text settings and BoxCollider onto a
    /// prefab instance so it sits exactly over btn_orig. Both buttons need a BoxCollider and
    /// btn_orig needs a spriteText, because these are used without checks.
    /// </summary>
    public static UIButton CreateButtonSameSize(UIButton btn_orig)
    {
        Object resObj = Resources.Load("UI/Common/ButtonGray");
        GameObject obj = Instantiate(resObj) as GameObject;
        UIButton btn = obj.GetComponent<UIButton>();
        btn.gameObject.layer = UnityLayer.Show_Input;
        btn.gameObject.name = btn_orig.name + "_GRAY";
        btn.Transitions = UnityUtil.DefaultButtonAnimation();

        ButtonGray btnGray = obj.GetComponent<ButtonGray>();
        btn.scriptWithMethodToInvoke = btnGray;

        btn.name = btn_orig.name + "_GRAY";
        btn.transform.parent = btn_orig.transform.parent;
        btn.transform.localPosition = btn_orig.transform.localPosition;
        btn.transform.localScale = btn_orig.transform.localScale;
        btn.SetSize(btn_orig.width, btn_orig.height);

        btn.spriteText.transform.localPosition = btn_orig.spriteText.transform.localPosition;
        btn.spriteText.transform.localScale = btn_orig.spriteText.transform.localScale;
        btn.spriteText.characterSize = btn_orig.spriteText.characterSize;
        btn.LocalizedText = btn_orig.Text;

        BoxCollider btnCol = (BoxCollider)btn.GetComponent<Collider>();
        BoxCollider btnOrigCol = (BoxCollider)btn_orig.GetComponent<Collider>();
        btnCol.size = btnOrigCol.size;
        btnCol.center = btnOrigCol.center;

        return btn;
    }

    /// <summary>
    /// Works like CreateButtonSameSize but uses the round-rect prefab, keeps scale one, and treats
    /// btn_orig's text and collider as optional.
    /// </summary>
    public static UIButton CreateButtonRoundRect(UIButton btn_orig)
    {
        Object resObj = Resources.Load("UI/Common/ButtonGrayRoundRect");
        GameObject obj = Instantiate(resObj) as GameObject;
        UIButton btn = obj.GetComponent<UIButton>();
        btn.gameObject.layer = UnityLayer.Show_Input;
        btn.gameObject.name = btn_orig.name + "_GRAY";
        btn.Transitions = UnityUtil.DefaultButtonAnimation();

        ButtonGray btnGray = obj.GetComponent<ButtonGray>();
        btn.scriptWithMethodToInvoke = btnGray;

        btn.name = btn_orig.name + "_GRAY";
        btn.transform.parent = btn_orig.transform.parent;
        btn.transform.localPosition = btn_orig.transform.localPosition;
        btn.transform.localScale = Vector3.one;
        btn.SetSize(btn_orig.width, btn_orig.height);

        if (btn_orig.spriteText != null)
        {
            btn.spriteText.transform.localPosition = btn_orig.spriteText.transform.localPosition;
            btn.spriteText.transform.localScale = btn_orig.spriteText.transform.localScale;
            btn.spriteText.characterSize = btn_orig.spriteText.characterSize;
            btn.LocalizedText = btn_orig.Text;
        }

        BoxCollider btnCol = (BoxCollider)btn.GetComponent<Collider>();
        // Without a collider on btn_orig, the gray collider is centered and covers the button's
        // width and height, with depth 0.
        if (btn_orig.GetComponent<Collider>() != null)
        {
            BoxCollider btnOrigCol = (BoxCollider)btn_orig.GetComponent<Collider>();
            btnCol.size = btnOrigCol.size;
            btnCol.center = btnOrigCol.center;
        }
        else
        {
            btnCol.size = new Vector3(btn.width, btn.height);
            btnCol.center = Vector3.zero;
        }

        return btn;
    }

    /// <summary>
    /// The parent is assigned first, so the local position and scale that follow are taken in the
    /// new parent's space.
    /// </summary>
    static void CopyTransform(UIButton btnOriginal, ref UIButton btnNew)
    {
        Transform tmOriginal = btnOriginal.transform;
        Transform tmNew = btnNew.transform;

        tmNew.parent                            = tmOriginal.parent;
        tmNew.localPosition                     = tmOriginal.localPosition;
        tmNew.localScale                        = tmOriginal.localScale;
    }

    /// <summary>
    /// Turns btn_orig itself into the gray button. One clone becomes the half-transparent gray
    /// version with a new ButtonGray, the original object is destroyed, and the caller's reference
    /// is replaced by a second, untouched clone placed where the gray button sits. The caller ends
    /// up with both buttons at the same spot and must choose which to show.
    /// </summary>
    public static UIButton CreateButtonRoundRect_Landing(ref UIButton btn_orig)
    {
        GameObject objOriginal = btn_orig.gameObject;

        // Cloned before any change, so an unaltered copy survives the Destroy at the end.
        GameObject gameBackup = Instantiate(objOriginal);

        GameObject gameOrigin = Instantiate(objOriginal);

        UIButton btn = gameOrigin.GetComponent<UIButton>();
        btn.gameObject.layer = UnityLayer.Show_Input;
        btn.gameObject.name = btn_orig.name + "_LANDING_GRAY";
        btn.Transitions = UnityUtil.DefaultButtonAnimation();

        ButtonGray btnGray = gameOrigin.AddComponent<ButtonGray>();
        btn.scriptWithMethodToInvoke = btnGray;
        btn.methodToInvoke = "OnBtnGray";

        // Overrides the name set above, so the final name ends in _GRAY.
        btn.name = btn_orig.name + "_GRAY";
        CopyTransform(btn_orig, ref btn);
        btn.SetSize(btn_orig.width, btn_orig.height);
        btn.Color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

        // Dims every active SpriteRoot under the clone, including the clone itself if it is one,
        // to the same 50% alpha.
        SpriteRoot[] comps = btn.gameObject.GetComponentsInChildren<SpriteRoot>();
        foreach (SpriteRoot comp in comps)
        {
            comp.Color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }

        if (btn_orig.spriteText != null)
        {
            btn.spriteText.transform.localPosition = btn_orig.spriteText.transform.localPosition;
            btn.spriteText.transform.localScale = btn_orig.spriteText.transform.localScale;
            btn.spriteText.characterSize = btn_orig.spriteText.characterSize;
            btn.LocalizedText = btn_orig.Text;
            btn.spriteText.Color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }

        // Collider sizes are copied only when the colliders are exactly BoxCollider; a clone with
        // any other collider type keeps what it cloned.
        if ((btn.GetComponent<Collider>() != null) &&
            (btn.GetComponent<Collider>().GetType() == typeof(BoxCollider)))
        {
            BoxCollider btnCol = (BoxCollider)btn.GetComponent<Collider>();

            if ((btn_orig.GetComponent<Collider>() != null) &&
                (btn_orig.GetComponent<Collider>().GetType() == typeof(BoxCollider)))
            {
                BoxCollider btnOrigCol = (BoxCollider)btn_orig.GetComponent<Collider>();
                btnCol.size = btnOrigCol.size;
                btnCol.center = btnOrigCol.center;
            }
            else
            {
                btnCol.size = new Vector3(btn.width, btn.height);
                btnCol.center = Vector3.zero;
            }
        }

        // btn_origin의 버튼객체는 gray로 치환되므로 삭제시킨다.
        Destroy(btn_orig.gameObject);

        // btn_orig의 버튼을 복구시킨다.
        btn_orig = gameBackup.GetComponent<UIButton>();
        // Parents the restored copy under btn's parent at btn's position and scale; its name keeps
        // Unity's (Clone) suffix.
        CopyTransform(btn, ref btn_orig);

        return btn;
    }

    /// <summary>
    /// Clones btn_orig, keeping its children and look, swaps in the state textures of
    /// gray_btn_for_tex, and adds a ButtonGray. btn_orig is left in place, so the caller decides
    /// which of the two is shown.
    /// </summary>
    public static UIButton CreateButton_Currency(UIButton btn_orig, UIButton gray_btn_for_tex)
    {
        GameObject objOriginal = btn_orig.gameObject;
        GameObject obj = Instantiate(objOriginal);
        UIButton btn = obj.GetComponent<UIButton>();
        btn.gameObject.layer = UnityLayer.Show_Input;
        btn.gameObject.name = btn_orig.name + "_GRAY";
        btn.Transitions = UnityUtil.DefaultButtonAnimation();

        btn.name = btn_orig.name + "_GRAY";
        btn.transform.parent = btn_orig.transform.parent;
        btn.transform.localPosition = btn_orig.transform.localPosition;
        btn.transform.localScale = Vector3.one;
        btn.SetSize(btn_orig.width, btn_orig.height);

        btn.States = gray_btn_for_tex.States;

        ButtonGray btnGray = obj.AddComponent<ButtonGray>();
        btn.scriptWithMethodToInvoke = btnGray;
        btn.methodToInvoke = "OnBtnGray";

        if (btn_orig.spriteText != null)
        {
            btn.spriteText.transform.localPosition = btn_orig.spriteText.transform.localPosition;
            btn.spriteText.transform.localScale = btn_orig.spriteText.transform.localScale;
            btn.spriteText.characterSize = btn_orig.spriteText.characterSize;
            btn.LocalizedText = btn_orig.Text;
        }

        if ((btn.GetComponent<Collider>() != null) &&
            (btn.GetComponent<Collider>().GetType() == typeof(BoxCollider)))
        {
            BoxCollider btnCol = (BoxCollider)btn.GetComponent<Collider>();

            if ((btn_orig.GetComponent<Collider>() != null) &&
                (btn_orig.GetComponent<Collider>().GetType() == typeof(BoxCollider)))
            {
                BoxCollider btnOrigCol = (BoxCollider)btn_orig.GetComponent<Collider>();
                btnCol.size = btnOrigCol.size;
                btnCol.center = btnOrigCol.center;
            }
            else
            {
                btnCol.size = new Vector3(btn.width, btn.height);
                btnCol.center = Vector3.zero;
            }
        }

        return btn;
    }

    /// <summary>
    /// Builds a round-rect gray button and fills it with copies of btn_orig's direct children
    /// instead of the prefab's own text.
    /// </summary>
    public static UIButton CreateButtonRoundRectCloneChild(UIButton btn_orig)
    {
        Object resObj = Resources.Load("UI/Common/ButtonGrayRoundRect");
        GameObject obj = Instantiate(resObj) as GameObject;
        UIButton btn = obj.GetComponent<UIButton>();
        btn.gameObject.layer = UnityLayer.Show_Input;
        btn.gameObject.name = btn_orig.name + "_GRAY";
        btn.Transitions = UnityUtil.DefaultButtonAnimation();

        ButtonGray btnGray = obj.GetComponent<ButtonGray>();
        btn.scriptWithMethodToInvoke = btnGray;

        btn.name = btn_orig.name + "_GRAY";
        btn.transform.parent = btn_orig.transform.parent;
        btn.transform.localPosition = btn_orig.transform.localPosition;
        btn.transform.localScale = Vector3.one;
        btn.SetSize(btn_orig.width, btn_orig.height);

        BoxCollider btnCol = (BoxCollider)btn.GetComponent<Collider>();
        if (btn_orig.GetComponent<Collider>() != null)
        {
            BoxCollider btnOrigCol = (BoxCollider)btn_orig.GetComponent<Collider>();
            btnCol.size = btnOrigCol.size;
            btnCol.center = btnOrigCol.center;
        }
        else
        {
            btnCol.size = new Vector3(btn.width, btn.height);
            btnCol.center = Vector3.zero;
        }

        foreach (Transform tmSub in btn_orig.transform)
        {
            // Children whose name contains "mark" (case-sensitive) are not copied.
            if (tmSub.gameObject.name.Contains("mark"))
                continue;

            GameObject subObj = Instantiate(tmSub.gameObject);
            subObj.transform.parent = btn.transform;
            subObj.transform.localPosition = tmSub.localPosition;
            subObj.transform.localScale = tmSub.localScale;
            // Only the copied child itself moves to Show_NoInput; its descendants keep the layers
            // they were cloned with.
            subObj.layer = UnityLayer.Show_NoInput;
        }

        // The prefab's own text object is removed, so only the cloned children supply content.
        Destroy(btn.spriteText.gameObject);

        return btn;
    }

    /// <summary>
    /// Returns an unparented instance of the trash-style gray prefab with default transitions.
    /// </summary>
    public static UIButton CreateTrashButton()
    {
        Object resObj = Resources.Load("UI/Common/ButtonGrayTrash");

        GameObject obj = Instantiate(resObj) as GameObject;
        UIButton btn = obj.GetComponent<UIButton>();
        btn.Transitions = UnityUtil.DefaultButtonAnimation();

        return btn;
    }
}
