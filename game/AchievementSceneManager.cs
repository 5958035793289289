/*
 * Runs the achievement scene. Start opens the achievement popup, and both escaping and hiding wait
 * a tenth of a second in a coroutine before switching to the option scene. Awake publishes this
 * object in a static field and OnDestroy clears it.
 */
using UnityEngine;
using System.Collections;

public class AchievementSceneManager : MonoBehaviour
{
    public static AchievementSceneManager Instance = null;

    public void OnSceneEscape()
    {
        if (D.L)
        {
            Debug.Log("Achievement Scene Escape");
        }

        StartCoroutine(hideAfter());
    }
    
    private void Awake()
    {
        Instance = this;
        if (D.L)
        {
            Debug.Log("Achievement Scene Manager Awake() ");
        }
    }

    private void Start()
    {
        PopupAchievementCamera.InstantiateAndShow(false);
    }
    
    void DelegateOptionHide()
    {
        StartCoroutine(hideAfter());
    }

    IEnumerator hideAfter()
    {
        yield return new WaitForSeconds(0.1f);
        UnityScene.GoOption();
    }

    // 이거 static으로 만든 싱글톤 객체라서 씬 이동 시 파괴안됨. 
    private void OnDestroy()
    {
        Instance = null;
    }
}
