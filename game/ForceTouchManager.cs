/*
 * Detects a force touch, meaning a hard press held still for a while, and then calls a named
 * method on a given script by Unity's Invoke. TryInvoke is meant to be fed pointer events
 * repeatedly; a PRESS arms it, and drifting too far disarms it. Once a pressed touch at the
 * pointer's position passes the pressure threshold for long enough, the enter method fires once
 * and its exit method is queued. Reset calls every queued exit method and re-arms the trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForceTouchManager : MonoBehaviour 
{
#region Properities
	public MonoBehaviour scriptWithMethodToInvoke;
	public string enterMethodToInvoke = string.Empty;
	public string exitMethodToInvoke = string.Empty;
	public float invokeDelayTime = 0.0f;
	public float invokePressure = 6.0f;
	public float invokeHoldTime = 0.3f;
#endregion
	private static ForceTouchManager _Instance = null;
	public static ForceTouchManager Instance
	{
		get
		{
			// Creating the instance here is also what fills the static invokeList and
			// bSupportForceTouch, so Instance must be read before TryInvoke or Reset do any work.
			if (null == _Instance)
			{
				var obj = new GameObject("@ForceTouchManager");
				_Instance = obj.AddComponent<ForceTouchManager>();

                invokeList = new List<InvokeStruct>();

				DontDestroyOnLoad (_Instance);
				bSupportForceTouch = Input.touchPressureSupported;
			}
			return _Instance;
		}
	}

	/// <summary>
	/// Accumulated hold time, which grows only by Time.deltaTime on calls where a hard touch
	/// matches the pointer.
	/// </summary>
	private float elapsedTime = 0.0f;
	private static bool bSupportForceTouch = false;

    //-------------------------------
    //	Invoke Structure
    //-------------------------------
    private struct InvokeStruct
    {
        public InvokeStruct(MonoBehaviour script, string exitMethod)
        {
            _script = script;
            _exitMethod = exitMethod;
        }

        public MonoBehaviour _script;
        public string _exitMethod;
    }
    //-------------------------------
    //	Fields
    //-------------------------------
    private bool bInvoke = false;
    /// <summary>
    /// Set by a PRESS event and cleared by drift, but not by Reset.
    /// </summary>
    private bool bPressed = false;

    /// <summary>
    /// Exit methods waiting for Reset, one entry per fired enter method that had a non-empty exit
    /// name.
    /// </summary>
    private static List<InvokeStruct> invokeList;

    //-------------------------------
    //	Methods
    //-------------------------------
    public bool IsSupport()
    {
        return bSupportForceTouch;
    }

    public bool IsInvoke()
    {
        return bInvoke;
    }

	public void TryInvoke(
		MonoBehaviour scriptToInvoke, string enterMethod, string exitMethod,
		POINTER_INFO ptr)
	{
        if (!bSupportForceTouch)
        {
			return;
		}

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            bPressed = true;
        }

        if(!bPressed)
        {
            return;
        }

        Vector3 targetPos = ptr.devicePos;
        scriptWithMethodToInvoke = scriptToInvoke;
		enterMethodToInvoke = enterMethod;
		exitMethodToInvoke = exitMethod;

        // Drift is measured from the press origin. On an 800 px wide screen, 30 px gives 30/800 =
        // 0.0375, which is above 0.03, so the hold restarts and the next PRESS is needed.
        float dist = Vector3.Distance(ptr.origPos, ptr.devicePos);
        float dx = dist / UnityEngine.Screen.width;
        float dy = dist / UnityEngine.Screen.height;

        if (dx > 0.03f || dy > 0.03f)       // 滑动窗户长度大于宽度的3%就重置ForceTouch
        {
            elapsedTime = 0.0f;
            bPressed = false;
        }			

		if (!bInvoke && 
			enterMethodToInvoke.Length > 0 && 
			scriptWithMethodToInvoke != null)
		{
			foreach (var touch in Input.touches)
			{
				Vector2 targetPosInVec2 = new Vector2(targetPos.x, targetPos.y);
				// The touch must sit exactly on the pointer's device position, and only the first
				// such touch counts because of the break.
				if (!bInvoke && 
					touch.pressure > invokePressure && 
					targetPosInVec2 == touch.position)
				{
					// With a hold time of 0.3 s and one call per frame at 60 fps (about 0.0167 s
					// each), roughly 19 hard-touch calls pass before this fires.
					if (invokeHoldTime < elapsedTime)
					{
						bInvoke = true;

                        scriptWithMethodToInvoke.Invoke(enterMethodToInvoke, invokeDelayTime);
                        if (exitMethodToInvoke.Length > 0)
                        {
                            invokeList.Add(new InvokeStruct(scriptWithMethodToInvoke, exitMethodToInvoke));
                        }
					}
					else
					{
						elapsedTime += Time.deltaTime;
					}
					break;	
				}
            }
        }
    }

    /// <summary>
    /// Does nothing when pressure is unsupported; otherwise it runs queued exits immediately and
    /// clears bInvoke so a new force touch can fire.
    /// </summary>
    public void Reset()
    {
        if (!bSupportForceTouch)
        {
            return;
        }

        foreach (var invokeItem in invokeList)
        {
            if (invokeItem._script != null && 
                invokeItem._exitMethod.Length > 0)
            {
                invokeItem._script.Invoke(invokeItem._exitMethod, 0.0f);
            }
        }

        invokeList.Clear();

        bInvoke = false;
        elapsedTime = 0.0f;
    }
}
