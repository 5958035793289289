using UnityEngine;
using System.Collections;

public class PopupJsonCamera : MonoBehaviour, IPopupCamera
{
    public Transform m_tm_center;
    public Camera m_camera;

    #region camera

    public Camera GetCamera()
    {
        return m_camera;
    }

    public void OnEscape()
    {
        OnClose();
    }

    #endregion

    #region logic

    bool m_instance_from_show;
    JSONObject m_json;

    IEnumerator Start()
    {
        if(m_instance_from_show == false)
        {
            Destroy(gameObject);
            yield break;
        }

        Vector3 pos = m_tm_center.localPosition;
        pos.z = 150.0f;
        m_tm_center.localPosition = pos;
        JsonToShape(transform, m_tm_center, m_json);

        bool loading = true;
        PopupJsonObject[] pj_list = transform.GetComponentsInChildren<PopupJsonObject>();
        do
        {
            loading = false;
            foreach (PopupJsonObject pj in pj_list)
            {
                if(pj.IsDone() == true)
                {
                    continue;
                }
                loading = true;
                break;
            }
            yield return null;
        }
        while (loading == true);
        pos.z = 50.0f;
        m_tm_center.localPosition = pos;

        PopupCameraManager.Push(this, GetType().ToString());
        UnityUtil.SetButtonScriptIfEmpty(this);
    }

    void OnClose()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        StartCoroutine(HideAfter());
    }

    IEnumerator HideAfter()
    {
        UIManager.SafeLockInput();
        yield return new WaitForSeconds(0.3f);
        UIManager.SafeUnlockInput();

        PopupCameraManager.Pop(this);
        Destroy(gameObject);
    }

    #endregion

    #region static

    static string ReplaceDefinedText(string text)
    {

        if(text.IndexOf("{@PLATFORM}") >= 0)
        {
#if UNITY_IPHONE
            string platform = "ios";
#elif UNITY_ANDROID
            string platform = "android";
#else
            string platform = "unknown";
#endif
            text = text.Replace("{@PLATFORM}", platform);
        }

        return text;
    }

    static Vector3 ParsePos(string text)
    {
        return UnityUtil.SafeVector3Parse(text);
    }

    static Color ParseColor256(string text)
    {
        return UnityUtil.SafeColor256Parser(text);
    }

    public static Object JsonUILoadShape(string name)
    {
        if(name.Length < 2)
        {
            if (D.L)
                Debug.LogError("JsonUILoadShape fail, to short, name="+ name);
            return null;
        }
        if(name[0] != '@')
        {
            if (D.L)
                Debug.LogError("JsonUILoadShape fail, not start @, name=" + name);
            return null;
        }

        string path = "UI/JsonUI/json_ui_" + name.Substring(1);
        Object obj = Resources.Load(path);
        if (obj == null)
        {
            if (D.L)
                Debug.LogError("JsonUILoadShape fail, name=" + name +", path="+path);
            return null;
        }

        return obj;
    }

    //------------------------------------------------

    static SpriteRoot s_sroot = null;
    static SpriteText[] s_stxt_list;

    static void clear_static_member()
    {
        s_sroot = null;
        s_stxt_list = null;
    }

    static SpriteRoot get_sroot(GameObject go)
    {
        if (s_sroot != null)
        {
            return s_sroot;
        }
        s_sroot = go.GetComponent<SpriteRoot>();
        return s_sroot;
    }

    static SpriteText[] get_stxt_list(GameObject go)
    {
        if(s_stxt_list != null)
        {
            return s_stxt_list;
        }
        s_stxt_list = go.GetComponentsInChildren<SpriteText>();
        return s_stxt_list;
    }


    public static void JsonToShapeUpdate(Transform tm_first, GameObject go, JSONObject json)
    {
        clear_static_member();

        Transform tm = go.transform;

        //---------------------------------------
        //set by json
        //---------------------------------------


        if (json.IsExists("name"))
        {
            go.name = json["name"].safeStr;
            PopupJsonNamed pjn = go.GetComponent<PopupJsonNamed>();
            if (pjn == null)
            {
                pjn = go.AddComponent<PopupJsonNamed>();
            }
            pjn.SetJson(json);
        }

        if (json.IsExists("text"))
        {
            string text = ReplaceDefinedText(json["text"].safeStr);
            SpriteText[] txt_list = get_stxt_list(go);
            if (txt_list.Length > 0)
            {
                foreach (SpriteText txt in txt_list)
                {
                    txt.LocalizedText = text;
                }
            }
        }


        if (json.IsExists("align"))
        {
            int align = json["align"].safeInt;
            align %= 3;
            SpriteText.Alignment_Type type = SpriteText.Alignment_Type.Left;
            if (align == 1)
            {
                type = SpriteText.Alignment_Type.Center;
            }
            else
            if (align == 2)
            {
                type = SpriteText.Alignment_Type.Right;
            }

            SpriteText[] txt_list = get_stxt_list(go);
            foreach (SpriteText txt in txt_list)
            {
                txt.SetAlignment(type);
            }
        }
        

        if (json.IsExists("t-color"))
        {
            Color color = ParseColor256(json["t-color"].safeStr);
            SpriteText[] txt_list = get_stxt_list(go);
            foreach (SpriteText txt in txt_list)
            {
                txt.Color = color;
            }
        }
        if (json.IsExists("t-size"))
        {
            float size = json["t-size"].safeFloat;
            SpriteText[] txt_list = get_stxt_list(go);
            foreach (SpriteText txt in txt_list)
            {
                txt.characterSize = size;
            }
        }
        if (json.IsExists("t-width"))
        {
            float width = json["t-width"].safeFloat;
            SpriteText[] txt_list = get_stxt_list(go);
            foreach (SpriteText txt in txt_list)
            {
                txt.SetMaxWidth(width);
            }
        }
        if (json.IsExists("t-multi"))
        {
            bool multi = json["t-multi"].safeBool;
            SpriteText[] txt_list = get_stxt_list(go);
            foreach (SpriteText txt in txt_list)
            {
                txt.multiline = multi;
            }
        }
        if (json.IsExists("t-anchor"))
        {
            int anchor = json["t-anchor"].safeInt;
            anchor %= 9;
            SpriteText.Anchor_Pos type;
            if(anchor == 1) { type = SpriteText.Anchor_Pos.Upper_Center; }
            else
            if (anchor == 2) { type = SpriteText.Anchor_Pos.Upper_Right; }
            else
            if (anchor == 3) { type = SpriteText.Anchor_Pos.Middle_Left; }
            else
            if (anchor == 4) { type = SpriteText.Anchor_Pos.Middle_Center; }
            else
            if (anchor == 5) { type = SpriteText.Anchor_Pos.Middle_Right; }
            else
            if (anchor == 6) { type = SpriteText.Anchor_Pos.Lower_Left; }
            else
            if (anchor == 7) { type = SpriteText.Anchor_Pos.Lower_Center; }
            else
            if (anchor == 8) { type = SpriteText.Anchor_Pos.Lower_Right; }
            else
            { type = SpriteText.Anchor_Pos.Upper_Left; }
            SpriteText[] txt_list = get_stxt_list(go);
            foreach (SpriteText txt in txt_list)
            {
                txt.SetAnchor(type);
            }
        }
        if (json.IsExists("i-anchor"))
        {
            int anchor = json["i-anchor"].safeInt;
            anchor %= 10;
            SpriteRoot.ANCHOR_METHOD type;
            if (anchor == 1) { type = SpriteRoot.ANCHOR_METHOD.UPPER_CENTER; }
            else
            if (anchor == 2) { type = SpriteRoot.ANCHOR_METHOD.UPPER_RIGHT; }
            else
            if (anchor == 3) { type = SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT; }
            else
            if (anchor == 4) { type = SpriteRoot.ANCHOR_METHOD.MIDDLE_CENTER; }
            else
            if (anchor == 5) { type = SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT; }
            else
            if (anchor == 6) { type = SpriteRoot.ANCHOR_METHOD.BOTTOM_LEFT; }
            else
            if (anchor == 7) { type = SpriteRoot.ANCHOR_METHOD.BOTTOM_CENTER; }
            else
            if (anchor == 8) { type = SpriteRoot.ANCHOR_METHOD.BOTTOM_RIGHT; }
            else
            if (anchor == 9) { type = SpriteRoot.ANCHOR_METHOD.TEXTURE_OFFSET; }
            else { type = SpriteRoot.ANCHOR_METHOD.UPPER_LEFT; }
            SpriteRoot sroot = get_sroot(go);
            if(sroot != null)
            {
                sroot.SetAnchor(type);
            }
        }

        if (json.IsExists("action"))
        {
            string action = json["action"].safeStr;
            if (action == "close")
            {
                UIButton button = go.GetComponent<UIButton>();
                button.methodToInvoke = "OnClose";
            }
            else
            if (action == "php")
            {
                PopupJsonButtonPhp pjb = go.GetComponent<PopupJsonButtonPhp>();
                if(pjb == null)
                {
                    pjb = go.AddComponent<PopupJsonButtonPhp>();
                }
                pjb.m_tm_first = tm_first;
                pjb.m_data = json["name"].safeStr;
                UIButton button = go.GetComponent<UIButton>();
                button.scriptWithMethodToInvoke = pjb;
                button.methodToInvoke = "OnPhp";
            }
            else
            {
                if(D.L)
                    Debug.LogError("unknown action=" + action + ", " + json.ToString());
            }
        }

        if (json.IsExists("size"))
        {
            SpriteRoot sroot = go.GetComponent<SpriteRoot>();
            if(sroot != null)
            {
                Vector3 size = ParsePos(json["size"].safeStr);
                sroot.SetSize(size.x, size.y);
            }
        }

        if (json.IsExists("area"))
        {
            BoxCollider collider = go.GetComponent<BoxCollider>();
            if(collider != null)
            {
                Vector3 area = ParsePos(json["area"].safeStr);
                Bounds bounds = collider.bounds;
                Vector3 size = collider.size;
                size.x = area.x;
                size.y = area.y;
                collider.size = size;             
            }
        }

        if (json.IsExists("component"))
        {
            JSONObject jcom = json["component"];
            string type = jcom["type"].safeStr;
            if(type == "img")
            {
                PopupJsonImage pji = go.GetComponent<PopupJsonImage>();
                if(pji == null)
                {
                    pji = go.AddComponent<PopupJsonImage>();
                }
                pji.m_url = ReplaceDefinedText(jcom["url"].safeStr);
            }
            else
            if (type == "unity")
            {
                PopupJsonUnity pju = go.GetComponent<PopupJsonUnity>();
                if (pju == null)
                {
                    pju = go.AddComponent<PopupJsonUnity>();
                }
                pju.m_url = ReplaceDefinedText(jcom["url"].safeStr);
                pju.m_asset = jcom["asset"].safeStr;
                if (jcom.IsExists("ani") == true)
                {
                    pju.m_ani = jcom["ani"].safeStr;
                    pju.m_wrap_change = false;
                    if (jcom.IsExists("wrap") == true)
                    {
                        string wrap = jcom["wrap"].safeStr;
                        pju.m_wrap_change = true;
                        if (wrap == "once")
                        {
                            pju.m_wrap = WrapMode.Once;
                        }
                        else
                        if (wrap == "loop")
                        {
                            pju.m_wrap = WrapMode.Loop;
                        }
                        else
                        {
                            if (D.L)
                                Debug.LogError("unknown unity component wrap==" + wrap);
                        }
                    }

                }
                if (jcom.IsExists("pts") == true)
                {
                    pju.m_play_particle = true;
                }
            }
            else
            {
                if(D.L)
                    Debug.LogError("unknown component type=" + type);
            }
        }

        if (json.IsExists("pos"))
        {
            Vector3 pos = ParsePos(json["pos"].safeStr);
            tm.localPosition = pos;
        }

        if (json.IsExists("scale"))
        {
            Vector3 scale = ParsePos(json["scale"].safeStr);
            tm.localScale = scale;
        }
        else
        {
            tm.localScale = Vector3.one;
        }

        if (json.IsExists("rotate"))
        {
            Vector3 rotate = ParsePos(json["rotate"].safeStr);
            tm.localRotation = Quaternion.Euler(rotate);
        }

        if (json.IsExists("layer"))
        {
            go.layer = json["layer"].safeInt;
        }

        if (json.IsExists("parent"))
        {
            PopupJsonPreloadAttach preld = go.GetComponent<PopupJsonPreloadAttach>();
            if (preld == null)
            {
                preld = go.AddComponent<PopupJsonPreloadAttach>();
            }
            preld.m_parent_name = json["parent"].safeStr;
        }
        
        //-------------------------------------------

        if (json.IsExists("child"))
        {
            foreach (JSONObject jobj in json["child"].list)
            {
                JsonToShape(tm_first, tm, jobj);
            }
        }
        //static member clear
        clear_static_member();
    }

    //json convert to shape
    public static void JsonToShape(Transform tm_first, Transform tm_parent, JSONObject json)
    {
        GameObject go = null;
        Transform tm = null;
        if (json.IsExists("shape"))
        {
            string shape = json["shape"].safeStr;
            Object obj = JsonUILoadShape(shape);
            if (obj != null)
            {
                go = Instantiate(obj) as GameObject;
                tm = go.transform;
                tm.parent = tm_parent;
                tm.localPosition = Vector3.zero;


                if(D.L)
                Debug.Log("JsonToShare: create ok, shape=" + shape);
            }
            else
            {
                if(D.L)
                    Debug.LogError("unknown shape=" + shape);
            }

        }
        //create empty
        if (go == null)
        {
            go = new GameObject();
            tm = go.transform;
            tm.parent = tm_parent;
            tm.localPosition = Vector3.zero;
        }

        JsonToShapeUpdate(tm_first, go, json);
    }

   



    public static void Show(JSONObject json)
    {
        Object obj = Resources.Load("UI/PopupPanel/PopupJsonCamera");
        if(null == obj)
        {
            if (D.L)
                Debug.LogError("Resources.Load(PopupJsonCamera) fail");
            return;
        }
       
        GameObject go = Instantiate(obj) as GameObject;
        PopupJsonCamera camera = go.GetComponent<PopupJsonCamera>();
        if(null == camera)
        {
            if (D.L)
                Debug.LogError("Resources.Load(PopupJsonCamera) -> GetComponent<PopupJsonCamera>() fail");
            Destroy(go);
            return;
        }

        //from show
        camera.m_instance_from_show = true;
        camera.m_json = json;
    }

    #endregion
}
