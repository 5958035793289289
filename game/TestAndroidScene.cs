/*
 * Test screen with a single "lang" button. The button writes an info and an error log through
 * PluginInfo, then calls the static Java method GetLanguage on the class named by
 * PluginInfo.MainActivity. The result is shown in square brackets in a label to the button's
 * right.
 */
using UnityEngine;

public class TestAndroidScene : MonoBehaviour
{
    string m_text = string.Empty;

    void OnGUI()
    {
        //버튼의 기본 크기는 100/50같이 잡아줌
        int x = 0;
        int y = 0;
        if (GUI.Button(new Rect(10 + 110 * x, 10 + 60 * y, 100, 50), "lang"))
        {
            PluginInfo.LogInfo("info");
            PluginInfo.LogError("error");
            AndroidJavaClass caller = new AndroidJavaClass(PluginInfo.MainActivity);
            string strLang = string.Empty;
            if (caller != null)
            {
                strLang = caller.CallStatic<string>("GetLanguage");
            }
            else
            {
                strLang = "null";
            }
            m_text = "[ " + strLang + " ]";
        }

        x = 1;
        y = 0;
        GUI.Label(new Rect(10 + 110 * x, 10 + 60 * y, 100, 50), m_text);
    }
}
