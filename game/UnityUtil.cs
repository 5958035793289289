/*
 * Static helpers shared by the game's Unity UI and resource code: walking and editing transform
 * hierarchies, writing text into named children, spawning marker and effect prefabs from
 * Resources, mapping anchors and ratios onto an orthographic camera's view, sizing and cropping
 * sprite meshes, parsing and formatting dates and numbers, and thin file I/O wrappers. The class
 * keeps no state of its own apart from the anchor flag fields. Screen-space math runs through
 * GetResolutionWorldSpace, whose width and height feed GetWorldPos, SetPosition and the full-size
 * helpers. Several sizing helpers fall back to UIManager.instance.uiCameras[0] when a sprite has
 * no render camera. Many lookups log through Debug only when D.L is true and report a miss by
 * returning false, null, an empty string or zero rather than throwing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

public class UnityUtil
{
	public const string DirForUnityVersion = "patch50";

    /// <summary>
    /// Anchor values are single-bit flags combined with OR; GetWorldPosX tests only the left/right
    /// bits and GetWorldPosY only the top/bottom bits, so a combined value such as ScrAnchorLT (0x1
    /// | 0x4 = 0x5) drives both axes at once.
    /// </summary>
    public static uint	ScrAnchorTop		= 0x00000001;
    public static uint  ScrAnchorBottom		= 0x00000002;
    public static uint  ScrAnchorLeft		= 0x00000004;
    public static uint  ScrAnchorRight		= 0x00000008;
    public static uint  ScrAnchorLB			= ScrAnchorBottom | ScrAnchorLeft;
    public static uint  ScrAnchorRB			= ScrAnchorBottom | ScrAnchorRight;
    public static uint  ScrAnchorLT			= ScrAnchorTop | ScrAnchorLeft;
    public static uint  ScrAnchorRT         = ScrAnchorTop | ScrAnchorRight;

	public static UnityEngine.Object LoadAssetAtPath(string assetPath, Type type) {
		return null;
	}

	/// <summary>
	/// When type is null the untyped AssetBundle.LoadAsset overload is used, so the first asset
	/// with that name is returned whatever its type; passing a type narrows the lookup to assets of
	/// that type.
	/// </summary>
	public static UnityEngine.Object LoadAsset(AssetBundle bundle, string assetPath, Type type = null) {
		if (D.L)
			Debug.Log("LoadAsset : " + assetPath);
		if (type == null)
			return bundle.LoadAsset(assetPath);
		return bundle.LoadAsset(assetPath, type);
	}

	/// <summary>
	/// Same null-type rule as LoadAsset: with no type every asset in the bundle is returned, with a
	/// type only assets of that type.
	/// </summary>
	public static UnityEngine.Object[] LoadAllAssets(AssetBundle bundle, Type type = null) {
		if (type == null)
			return bundle.LoadAllAssets();
		return bundle.LoadAllAssets(type);
	}

	public static void SetNoBackupFlag(string path) {
	}

	public static void RecoveryShader(MonoBehaviour caller, Material mat) {
	}

	public static void RecoveryShader(MonoBehaviour caller, GameObject obj) {
	}

	static IEnumerator RecoveryShaderProcess(Material mat) {
		yield return null;
	}

	static IEnumerator RecoveryShaderProcess(GameObject obj) {
		yield return null;
	}

	public static void SetLayerRecursively(GameObject o, int nLayer)
	{
			SetLayerRecursively(o.transform, nLayer);
	}
	public static void SetLayerRecursively(MonoBehaviour mono, int nLayer)
	{
			SetLayerRecursively(mono.transform, nLayer);
	}
    /// <summary>
    /// Depth-first walk that sets the layer on this transform and then on every descendant; the
    /// GameObject and MonoBehaviour overloads only forward their transform here.
    /// </summary>
    public static void SetLayerRecursively(Transform tmObj, int nLayer)
    {
			tmObj.gameObject.layer = nLayer;
			for (int i=0; i<tmObj.childCount; i++) {
				SetLayerRecursively(tmObj.GetChild(i), nLayer);
			}
   }

	/// <summary>
	/// Searches the children of go depth-first, testing each child's name before descending into
	/// it, and never compares go itself. The first child whose name matches ends the search: its
	/// component T is returned, or null if it has none, even when a deeper object with the same
	/// name does carry a T.
	/// </summary>
	public static T FindRecursively<T> (GameObject go, string name) where T : Component {
		for (int i = 0; i < go.transform.childCount; i++) {
			GameObject child = go.transform.GetChild(i).gameObject;
			if (child.name == name) {
				return child.GetComponent<T>();
			}
			T ret = FindRecursively<T>(child, name);
			if (ret != null) {
				return ret;
			}
		}
		return default(T);
	}
	/// <summary>
	/// Looks up strobjname on trans and writes into the SpriteText found there; true only when that
	/// object exists and carries a SpriteText. With blocal the string goes to LocalizedText,
	/// otherwise it is written to Text unchanged.
	/// </summary>
	public static bool SetChildObjText(Transform trans, string strobjname, string strcontents, bool blocal = true, bool bMultiLine = true)
	{
			if (trans == null) return false;

			// FindChild resolves the name relative to trans, so a plain name only matches a direct
			// child; FindTransform below is the deep lookup.
			Transform findTransObj = trans.FindChild(strobjname);
			if (findTransObj == null)
			{
				if (D.L) Debug.LogError(">>>>>>>>>>>>>>  Error Not Found Obj! objname = " +  strobjname);
				return false;
			}
        
			GameObject objdirsetval = findTransObj.gameObject;
			if (objdirsetval != null)
			{
				SpriteText view = objdirsetval.GetComponent<SpriteText>();
				if (view != null)
				{
					if (blocal) {
						view.LocalizedText = strcontents;
					}
					else {
						view.Text = strcontents;
					}
					// 1행만 출력이라면 ResizeToSingelineMode를 통하여 한줄로 출력시키도록.
					if (bMultiLine == false && view.GetDisplayLineCount() > 1) {
						// view.Text is passed here, which after the branch above holds the
						// localized string when blocal was set; the resize only happens when
						// single-line output was asked for and the text already wraps onto more
						// than one line.
						Localization.ResizeToSinglelineText(view, view.Text);	
					}
					return true;
				}
			}
		return false;
	}

	/// <summary>
	/// Writes straight into the given SpriteText instead of looking one up by name; trans is only
	/// checked for null, so a null trans returns false even when obj is valid. The blocal and
	/// single-line rules match the name-based overload.
	/// </summary>
	public static bool SetChildObjText(Transform trans, SpriteText obj, string strcontents, bool blocal = true, bool bMultiLine = true)
	{
        if (trans == null) return false;

        if (obj != null)
        {
			if (blocal) {
				obj.LocalizedText = strcontents;
			}
			else {
				obj.Text = strcontents;
			}
            
            // 1행만 출력이라면 ResizeToSingelineMode를 통하여 한줄로 출력시키도록.
            if (bMultiLine == false && obj.GetDisplayLineCount() > 1)
            {
                Localization.ResizeToSinglelineText(obj, obj.Text);
            }
            return true;
			}
		return false;
	}

	/// <summary>
	/// TextMesh variant of SetChildObjText: with blocal the string is first passed through
	/// Localization.Get, otherwise it is shown as given, and there is no single-line handling.
	/// </summary>
	public static bool SetChildObjTTFText(Transform trans, string strobjname, string strcontents, bool blocal = true)
	{
			if (trans == null) return false;

			Transform findTransObj = trans.FindChild(strobjname);
			if (findTransObj == null)
			{
				if (D.L) Debug.LogError(">>>>>>>>>>>>>>  Error Not Found Obj! objname = " +  strobjname);
				return false;
			}
        
			GameObject objdirsetval = findTransObj.gameObject;
			if (objdirsetval != null)
			{
				TextMesh view = objdirsetval.GetComponent<TextMesh>();
				if (view != null)
				{
					if (blocal) {
						view.text = Localization.Get(strcontents);
					}
					else {
						view.text = strcontents;
					}
					return true;
				}
			}
		return false;
	}
	/// <summary>
	/// Always localizes strcontents; there is no raw-text option. The CustomTextMesh calls run in a
	/// fixed order: text and wrap width first with a size argument of 1f, then SyncFontSever, then
	/// the object's own localPosition.y is reapplied, and the requested size is applied last.
	/// </summary>
	public static bool SetChildObjCustomText(Transform trans, string strobjname, string strcontents, int maxwidth, bool multiLine = true, float size = 1f)
	{
			if (trans == null) return false;

			Transform findTransObj = trans.FindChild(strobjname);
			if (findTransObj == null)
			{
				if (D.L) Debug.LogError(">>>>>>>>>>>>>>  Error Not Found Obj! objname = " +  strobjname);
				return false;
			}
        
			GameObject objdirsetval = findTransObj.gameObject;
			if (objdirsetval != null)
			{
				CustomTextMesh view = objdirsetval.GetComponent<CustomTextMesh>();
				if (view != null)
				{
					view.SetDynamicText( Localization.Get(strcontents), maxwidth, multiLine,1f );
					view.SyncFontSever();
					view.SetPositionY( objdirsetval.transform.localPosition.y );
					view.SetCharacSize(size);
					return true;
				}
			}
		return false;
	}

	/// <summary>
	/// Returns the SpriteText's text, or an empty string when trans is null, the child is missing
	/// or it has no SpriteText, so an empty result cannot tell a missing object from blank text.
	/// </summary>
	public static string GetChildObjText(Transform trans, string strobjname)
	{
        if (trans == null) return string.Empty;

        Transform findTransObj = trans.FindChild(strobjname);
        if (findTransObj == null)
        {
			if (D.L) Debug.LogError(">>>>>>>>>>>>>>  Error Not Found Obj! objname = " + strobjname);
            return string.Empty;
        }
        
        GameObject objdirsetval = findTransObj.gameObject;
        if (objdirsetval != null)
        {
            SpriteText view = objdirsetval.GetComponent<SpriteText>();
            if (view != null)
            {
				return view.text;
            }
        }
		return string.Empty;
	}

	/// <summary>
	/// True whenever the named child exists, whether or not its active state actually changed.
	/// </summary>
	public static bool SetChildObjActive(Transform trans, string strobjname, bool bActive)
	{
			if (trans == null) return false;

			Transform findTransObj = trans.FindChild(strobjname);
			if (findTransObj == null)
			{
				if (D.L) Debug.LogError(">>>>>>>>>>>>>> Error Not Found Obj! objname = " +  strobjname);
				return false;
			}
        
			GameObject objdirsetval = findTransObj.gameObject;
			if (objdirsetval != null)
			{
				objdirsetval.SetActive(bActive);
				return true;
			}
		return false;
	}

	/// <summary>
	/// Returns the named child's GameObject or null; the miss is only logged when D.L is set.
	/// </summary>
	public static GameObject GetChildObjGameObj(Transform trans, string strobjname)
	{
			if (trans == null) return null;

			Transform findTransObj = trans.FindChild(strobjname);
			if (findTransObj == null)
			{
				if (D.L) Debug.LogError(">>>>>>>>>>>>>> Error Not Found Obj! objname = " +  strobjname);
				return null;
			}
        
			return findTransObj.gameObject;
	}

	public static void AddList<T>(List<T> list, T t)
	{
        list.Add(t);
	}
	/// <summary>
	/// The array is enumerated directly, so a null arr throws before anything is added.
	/// </summary>
	public static void AddList<T>(List<T> list, T[] arr)
	{
        foreach (T t in arr)
        {
            list.Add(t);
        }
	}

	/// <summary>
	/// Depth-first over the whole subtree: each object carrying a SpriteBase gets camObj as its
	/// RenderCamera, and objects without one are skipped while their children are still visited.
	/// </summary>
	public static void SetCameraRecursively(Transform tmObj, Camera camObj)
	{
			SpriteBase sprite = tmObj.GetComponent<SpriteBase>();
			if (sprite)
			{
			    sprite.RenderCamera = camObj;
			}
			
			for (int i = 0; i < tmObj.childCount; i++)
			{
			    SetCameraRecursively(tmObj.GetChild(i), camObj);
			}
	}
	
	/// <summary>
	/// Pre-order search that includes tmObj itself; only the first object whose name matches is
	/// tagged and the search stops there, so later objects with the same name keep their tags.
	/// </summary>
	public static bool SetTag(Transform tmObj, string strObjName, string strTag)
	{
			if (tmObj.name == strObjName)
			{
			    tmObj.tag = strTag;
			    return true;
			}
			
			for (int i = 0; i < tmObj.childCount; i++)
			{
			    if (SetTag(tmObj.GetChild(i), strObjName, strTag) == true)
			        return true;
			}

		return false;
	}
	/// <summary>
	/// Same search as SetTag, also handing back the tagged transform; tmOut is null when nothing
	/// matched.
	/// </summary>
	public static bool SetTag(Transform tmObj, string strObjName, string strTag, out Transform tmOut)
	{
			if (tmObj.name == strObjName)
			{
				tmObj.tag = strTag;
				tmOut = tmObj;
				return true;
			}
				
			for (int i = 0; i < tmObj.childCount; i++)
			{
				if (SetTag(tmObj.GetChild(i), strObjName, strTag, out tmOut) == true)
					return true;
			}
		tmOut = null;
		return false;
	}
	/// <summary>
	/// Pre-order name search that, unlike FindRecursively, also tests tmObj itself and returns the
	/// Transform rather than a component.
	/// </summary>
	public static bool GetChild(Transform tmObj, string strObjName, out Transform tmOut)
	{
			if (tmObj.name == strObjName)
			{
				tmOut = tmObj;
				return true;
			}
			
			for (int i = 0; i < tmObj.childCount; i++)
			{
				if (GetChild(tmObj.GetChild(i), strObjName, out tmOut) == true)
					return true;
			}
		tmOut = null;
		return false;
	}

	/// <summary>
	/// Inclusive box test on x and y only: vPos.z is ignored and a point lying exactly on an edge
	/// counts as inside.
	/// </summary>
	public static bool IsPointInside(Vector3 vPos, Vector2 vMin, Vector2 vMax)
	{
		if (vPos.x < vMin.x) return false;
		if (vPos.x > vMax.x) return false;
		if (vPos.y < vMin.y) return false;
		if (vPos.y > vMax.y) return false;
		return true;
	}

	//그레이드마크 로드.(임시)
	public static GameObject LoadGradeMark(Transform tmParent, Vector3 vPos)
	{
		// Each call loads the prefab from Resources and instantiates a new copy, parented under
		// tmParent at local position vPos; the other Load...Mark helpers below follow the same
		// load, instantiate, parent and position sequence with a different prefab path.
		GameObject ret = null;
			
			UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_mark_grade");
			if (objRes == null)
			{
				if (D.L) Debug.LogError("GradeMark load error!");
			}
			
				// The parent is assigned before localPosition, so vPos ends up in tmParent's
				// space: assigning Transform.parent keeps the world position, and the following
				// localPosition then replaces it.
				ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
				tm.parent = tmParent;
				tm.localPosition = vPos;
		
		return ret;

	}
	
	//Quest.
	public static GameObject LoadQuestMark(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
			
			UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_mark_quest_ani");
			if (objRes == null)
			{
				if (D.L) Debug.LogError("QuestMark load error!");
			}
			
				ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
				tm.parent = tmParent;
				tm.localPosition = vPos;
		
		return ret;
	}
	
	//Quest.
	public static GameObject LoadQuestMarkClone(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
		
			// Loads the same prefab path as LoadQuestMark and places it the same way.
			UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_mark_quest_ani");
			if (objRes == null)
			{
				if (D.L) Debug.LogError("QuestMark load error!");
			}
			
				ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
				tm.parent = tmParent;
				tm.localPosition = vPos;
		
		return ret;
	}
	
	//New Mark.
	public static GameObject LoadNewMark(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
			
			UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_mark_new_ani");
			if (objRes == null)
			{
				if (D.L) Debug.LogError("NewMark load error!");
			}
			
				ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
				tm.parent = tmParent;
				tm.localPosition = vPos;
		return ret;
	}
	
	//MAX	
	public static GameObject LoadMaxMark(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
			
			UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_mark_max");
			if (objRes == null)
			{
				if (D.L) Debug.LogError("axMark load error!");
			}
			
				ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
				tm.parent = tmParent;
				tm.localPosition = vPos;
			
			// MaxMark는 기본 렌더큐를 사용.
		return ret;
	}
	
    
    //Event Mark
    public static GameObject LoadEventMark(Transform tmParent, Vector3 vPos)
    {
        GameObject ret = null;

			UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_mark_event");
			if (objRes == null)
			{
				if (D.L) Debug.LogError("EventMark load error!");
			}

			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
			tm.parent = tmParent;
			tm.localPosition = vPos;

			// LoadEventMark는 기본 렌더큐를 사용.
		return ret;
    }
    
	//Evolution Mark
	public static GameObject LoadEvolutionMark(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;

			// LoadEvolutionMark and LoadPearlEvolutionMark differ only in the prefab path they
			// load.
			UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_pup002");
			if (objRes == null)
			{
				if (D.L) Debug.LogError("LoadEvolutionMark error!");
			}

			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
			tm.parent = tmParent;
			tm.localPosition = vPos;

			// LoadEvolutionMark는 기본 렌더큐를 사용.
		return ret;
	}

	//Evolution Pearl Mark
	public static GameObject LoadPearlEvolutionMark(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
		
			UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_pup003");
			if (objRes == null)
			{
				if (D.L) Debug.LogError("LoadEvolutionMark error!");
			}
			
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
			tm.parent = tmParent;
			tm.localPosition = vPos;
			
			// LoadEvolutionMark는 기본 렌더큐를 사용.
		return ret;
	}

	// Main mark
	public static GameObject LoadMainPearlMark(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;

			UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_crown001");
			if (objRes == null)
			{
				if (D.L) Debug.LogError("LoadMainPearlMark error!");
			}
			
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
			tm.parent = tmParent;
			tm.localPosition = vPos;
			
			// LoadMainPearlMark는 기본 렌더큐를 사용.
		return ret;
	}

	// Info Mark
	public static GameObject LoadInfoMark(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
		
		UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_mark_information");
		if (objRes == null)
		{
			if (D.L) Debug.LogError("InfoMark load error!");
		}
		
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
		Transform tm = ret.transform;
			tm.parent = tmParent;
			tm.localPosition = vPos;
	
		return ret;
	}
	// Info Mark No Animation
	public static GameObject LoadInfoMarkNoAni(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
		
		UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/feb_mark_information_noani");
		if (objRes == null)
		{
			if (D.L) Debug.LogError("InfoMark load error!");
		}
		
		ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
		Transform tm = ret.transform;
		tm.parent = tmParent;
		tm.localPosition = vPos;
		
		return ret;
	}

	// Arrow
	public static GameObject LoadArrow(Transform tmParent, Vector3 vPos, Quaternion qtRot)
	{
		GameObject ret = null;
		
		// Rotation is set as localRotation after parenting, so qtRot is relative to tmParent, just
		// as vPos is.
		UnityEngine.Object objRes = UnityEngine.Resources.Load("Effect/Prefabs/feb_arrow_01");
		if (objRes == null)
		{
			if (D.L) Debug.LogError("feb_arrow_01 load error");
		}
		
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
		Transform tm = ret.transform;
			tm.parent = tmParent;
		tm.localRotation = qtRot;
			tm.localPosition = vPos;
		
		return ret;
	}
	
	// ArrowCamera
	public static GameObject LoadArrowCamera(Transform tmParent, Vector3 vPos, Quaternion qtRot)
	{
		GameObject ret = null;
		
		UnityEngine.Object objRes = UnityEngine.Resources.Load("Effect/Prefabs/PopupCameraArrow");
		if (objRes == null)
		{
			if (D.L) Debug.LogError("feb_arrow_01 load error");
		}
		
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
			tm.parent = tmParent;
			tm.localRotation = qtRot;
			tm.localPosition = vPos;
		
		return ret;
	}
	
	// BG 2019.03.04  feb_pinven001
	public static GameObject LoadPearlcaseExtend(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
		
		UnityEngine.Object objRes = UnityEngine.Resources.Load("Effect/Prefabs/feb_pinven001");
		if (objRes == null)
		{
			if (D.L) Debug.LogError("feb_pinven001 load error");
		}
		
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
			tm.parent = tmParent;
			tm.localPosition = vPos;
		
		return ret;
	}
	
	// FG 2019.03.04  feb_pinven002
	public static GameObject LoadPearlcaseExtendV2(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
		
		UnityEngine.Object objRes = UnityEngine.Resources.Load("Effect/Prefabs/feb_pinven002");
		if (objRes == null)
		{
			if (D.L) Debug.LogError("feb_pinven002 load error");
		}
		
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
			Transform tm = ret.transform;
			tm.parent = tmParent;
			tm.localPosition = vPos;
		
		return ret;
	}
	
	// Particle
	public static GameObject LoadDivisionFishParticle(Transform tmParent, Vector3 vPos)
	{
		GameObject ret = null;
		
		UnityEngine.Object objRes = UnityEngine.Resources.Load("Effect/Prefabs/feb_inqus000");
		if (objRes == null)
		{
			if (D.L) Debug.LogError("feb_inqus000 load error");
		}
		
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
		Transform tm = ret.transform;
			// Only the root object gets the Show_NoInput layer; the prefab's child objects keep
			// whatever layers the prefab gave them.
			ret.layer = UnityLayer.Show_NoInput;
		tm.parent = tmParent;	
			tm.localPosition = vPos;
		
		return ret;
	}
	//Chest_Twinkling
	public static GameObject LoadTwinkling(Vector3 vPos, Quaternion qtRot, Vector3 vScale)
	{
		GameObject ret = null;
		
		UnityEngine.Object objRes = UnityEngine.Resources.Load("Effect/Prefabs/feb_twinkling");
		if (objRes == null)
		{
			if (D.L) Debug.LogError("Chest_Twinkling load error");
		}
		
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
		Transform tm = ret.transform;
		// No parent is set, so the rotation, position and scale given here act on an object at the
		// scene root.
		tm.localRotation = qtRot;
			tm.localPosition = vPos;
		tm.localScale = vScale;
		
		return ret;
	}
	// Particle
	public static GameObject LoadDungeonParticle(bool bNewFish, Vector3 vPos, Quaternion qtRot, Vector3 vScale)
	{
		GameObject ret = null;
		
		UnityEngine.Object objRes;
		// bNewFish picks one of two prefab paths; like LoadTwinkling, the instance stays at the
		// scene root.
		if (bNewFish == true)
			objRes = UnityEngine.Resources.Load("Effect/Prefabs/feb_dungeon01");
		else
			objRes = UnityEngine.Resources.Load("Effect/Prefabs/feb_dungeon02");
		
		if (objRes == null)
		{
			if (D.L) Debug.LogError("DungeonParticle load error");
		}
		
			ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
		Transform tm = ret.transform;
			tm.localRotation =qtRot;
			tm.localPosition = vPos;
		tm.localScale = vScale;
		
		return ret;
	}

	// 길들이기방식 물어뜯기 이펙트 
	public static GameObject LoadDungeonFishParticle(Vector3 vPos, int iParticleLv)
	{
		GameObject ret = null;
		// The level is appended as decimal text after a fixed prefix: level 3 gives
		// "Effect/Prefabs/feb_dren003" and level 12 gives "Effect/Prefabs/feb_dren0012". The
		// instance is not parented.
		string strParticlePath = "Effect/Prefabs/feb_dren00" + iParticleLv.ToString();

		UnityEngine.Object objRes = UnityEngine.Resources.Load(strParticlePath);
		if (objRes == null)
		{
			if( D.L ) Debug.LogError("particlePath load error");
		}
		 
		ret = UnityEngine.Object.Instantiate(objRes) as GameObject;
		Transform tm = ret.transform;
		tm.localPosition = vPos;

		return ret;
	}

	/// <summary>
	/// For an orthographic camera, orthographicSize is half the view height, so the visible area is
	/// 2 × size high and that height × aspect wide, in world units. With size 5 and aspect 1.6 the
	/// result is 16 × 10.
	/// </summary>
	public static void GetResolutionWorldSpace(Camera camera, out Vector2 vSize)
	{
		vSize = new Vector2();
		float fScreenHeight = camera.orthographicSize * 2;
		vSize.x = fScreenHeight * camera.aspect;
		vSize.y = fScreenHeight;
	}

	/// <summary>
	/// Turns a ratio measured inward from the anchored edge into a world x. With a 16-wide view and
	/// fRatioX 0.25, a left anchor gives -8 + 4 = -4 and a right anchor 8 - 4 = 4. The left bit is
	/// tested first, so a value carrying both acts as left; with neither bit the result is 0, the
	/// view's center.
	/// </summary>
	public static float GetWorldPosX(Camera camera, uint uiAnchor, float fRatioX)
	{
		float fPosX = 0f;
		Vector2 vSize;
		GetResolutionWorldSpace(camera, out vSize);

		if ((uiAnchor & ScrAnchorLeft) == ScrAnchorLeft)
		{
			fPosX = vSize.x * -0.5f + vSize.x * fRatioX;
		}
		else if ((uiAnchor & ScrAnchorRight) == ScrAnchorRight)
		{
			fPosX = vSize.x * 0.5f - vSize.x * fRatioX;
		}

		return fPosX;
	}

	/// <summary>
	/// Same scheme vertically, with top tested before bottom: a 10-high view and fRatioY 0.1 give 5
	/// - 1 = 4 for top and -5 + 1 = -4 for bottom. The camera's own position is never added, so the
	/// value is an offset from the view center.
	/// </summary>
	public static float GetWorldPosY(Camera camera, uint uiAnchor, float fRatioY)
	{
		float fPosY = 0f;
		Vector2 vSize;
		GetResolutionWorldSpace(camera, out vSize);
        
		if ((uiAnchor & ScrAnchorTop) == ScrAnchorTop)
		{
			fPosY = vSize.y * 0.5f - vSize.y * fRatioY;
		}
		else if ((uiAnchor & ScrAnchorBottom) == ScrAnchorBottom)
		{
			fPosY = vSize.y * -0.5f + vSize.y * fRatioY;
		}

		return fPosY;
	}

	/// <summary>
	/// Both axes read the same anchor value, so a single flag such as ScrAnchorRB places x and y
	/// together.
	/// </summary>
	public static Vector2 GetWorldPos(Camera camera, uint uiAnchor, float fRatioX, float fRatioY)
	{
		Vector2 vPos = new Vector2();
		vPos.x = GetWorldPosX(camera, uiAnchor, fRatioX);
		vPos.y = GetWorldPosY(camera, uiAnchor, fRatioY);
		return vPos;
	}

	/// <summary>
	/// World units covered by one screen pixel horizontally: a 16-unit-wide view on a
	/// 1280-pixel-wide screen gives 0.0125.
	/// </summary>
	public static float GetWorldPosPerPixel(Camera camera)
	{
		Vector2 vSize;
		GetResolutionWorldSpace(camera, out vSize);
		return (vSize.x / Screen.width);
	}


	/// <summary>
	/// Guards against frame spikes: when the raw frame time exceeds three times Unity's smoothed
	/// frame time, the smoothed value is returned. With smoothDeltaTime 0.016, a 0.2 s hitch (above
	/// 0.048) yields 0.016, while 0.03 passes through unchanged.
	/// </summary>
	public static float deltaTime {
		get {
			if (Time.deltaTime > Time.smoothDeltaTime * 3) return Time.smoothDeltaTime;
			return Time.deltaTime;
		}
	}

	public static string GetDate8Now()
	{
		// DateTime.Today is the local calendar day at midnight; it is rendered in the 8-digit
		// year-month-day form of SafeDate8.
		return SafeDate8(System.DateTime.Today);
	}

	public static string SafeDate8(System.DateTime d)
	{
		return d.ToString("yyyyMMdd");
	}

	public static string SafeDate8(System.DateTime d, string strFormat)
	{
		return d.ToString(strFormat);
	}

	public static string SafeDateFull(System.DateTime d)
	{
		return d.ToString("yyyy-MM-dd HH:mm:ss");
	}

	/// <summary>
	/// Subtracts left_time seconds from the current local time, giving the moment left_time seconds
	/// ago; a negative left_time yields a time in the future.
	/// </summary>
	public static System.DateTime GetLeftTimeDate(long left_time)
	{
		return System.DateTime.Now.AddSeconds(-left_time);
	}

	public static System.DateTime GetLeftTimeDate(int left_time)
	{
		return System.DateTime.Now.AddSeconds(-left_time);
	}

	public static string GetLeftTimeDateStr(int left_time)
	{
		return System.DateTime.Now.AddSeconds(-left_time).ToString("yyyy-MM-dd HH:mm:ss");
	}

	public static string GetLeftTimeDateStrNoHour(int left_time)
	{
		return GetLeftTimeDateStrNoHour(left_time, "yyyy-MM-dd");
	}
	public static string GetLeftTimeDateStrNoHour(int left_time, string format)
	{
		return System.DateTime.Now.AddSeconds(-left_time).ToString(format);
	}

	/// <summary>
	/// Same arithmetic as GetLeftTimeDate, but counted back from the given date instead of from
	/// now.
	/// </summary>
	public static System.DateTime GetLeftTimeDate(int left_time, System.DateTime date)
	{
		return date.AddSeconds(-left_time);
	}
	
	public static string GetLeftTimeDateStr(int left_time, System.DateTime date)
	{
		return date.AddSeconds(-left_time).ToString("yyyy-MM-dd HH:mm:ss");
	}

	/// <summary>
	/// Inverse of GetLeftTimeDate: the seconds from the parsed date to now, truncated to int. An
	/// unparsable string falls back to DefaultDate through SafeDateParse, so it yields the seconds
	/// since that default instead of an error.
	/// </summary>
	public static int MakeLeftTimeDate(string date)
	{
		System.DateTime t = UnityUtil.SafeDateParse(date);
		return (int)System.DateTime.Now.Subtract(t).TotalSeconds;
	}

	public static string SafeDateStr(System.DateTime d)
	{
		return d.ToString("yyyy-MM-dd HH:mm:ss");
	}

	public static string SafeDateStrEx(System.DateTime d)
	{
		return d.ToString("yyyy-MM-dd HH:mm");
	}

	public static string DefaultDateStr
	{
		get {
			return "2012-01-01";
		}
	}

	public static System.DateTime DefaultDate
	{
		get {
			return new System.DateTime(2012, 01, 01);
		}
	}

	/// <summary>
	/// DateTime.TryParse follows the current culture's rules; any string it rejects, null included,
	/// maps to DefaultDate rather than throwing.
	/// </summary>
	public static System.DateTime SafeDateParse(string str)
	{
		System.DateTime ret;
		if (System.DateTime.TryParse(str, out ret) == true)
		{
			return ret;
		}

		return DefaultDate;
	}

	/// <summary>
	/// A failed parse and a literal "0" both return 0, so callers cannot tell them apart; text
	/// outside the int range also fails and gives 0.
	/// </summary>
	public static int SafeIntParser(string text)
	{
		int v = 0;
		if (int.TryParse(text, out v) == false) {
			return 0;
		}
		return v;
	}

	public static long SafeLongParser(string text)
	{
		long r = 0;
		if (long.TryParse(text, out r) == false) {
			return 0;
		}
		return r;
	}

	/// <summary>
	/// Comma-separated 0–255 components are divided by 255, starting from white. "255,128,0" gives
	/// r 1, g about 0.502, b 0, and alpha stays 1; a missing or unparsable component keeps white's
	/// 1 for that channel. Values are not clamped, so 510 gives 2.
	/// </summary>
	public static Color SafeColor256Parser(string text)
	{
		string[] strs = text.Split(',');
		Color c = UnityEngine.Color.white;
		float v;

		if (strs.Length > 0 && float.TryParse(strs[0], out v)) c.r = v / 255f;
		if (strs.Length > 1 && float.TryParse(strs[1], out v)) c.g = v / 255f;
		if (strs.Length > 2 && float.TryParse(strs[2], out v)) c.b = v / 255f;
		if (strs.Length > 3 && float.TryParse(strs[3], out v)) c.a = v / 255f;
		return c;
	}

	public static Vector3 SafeVector3Parse(string text)
	{
		return SafeVector3Parse(text, Vector3.zero);
	}

	/// <summary>
	/// ret supplies values only for components that are missing: float.TryParse writes 0 into its
	/// out argument on failure, so a present but bad component becomes 0. "1,x" with defaults
	/// (5,5,5) yields (1,0,5).
	/// </summary>
	public static Vector3 SafeVector3Parse(string text, Vector3 ret)
	{
		string[] strs = text.Split(',');
		if (strs.Length > 0) float.TryParse(strs[0], out ret.x);
		if (strs.Length > 1) float.TryParse(strs[1], out ret.y);
		if (strs.Length > 2) float.TryParse(strs[2], out ret.z);
		return ret;
	}

	public static string DeltaDateAgoToText(string strDate, bool add_ago)
	{
		System.DateTime d = UnityUtil.SafeDateParse(strDate);
		return DeltaDateAgoToText(d, add_ago);
	}

	/// <summary>
	/// Builds a coarse elapsed-time label: whole days, capped at 20, as "nD", otherwise whole hours
	/// as "nH"; anything under an hour, including a date in the future, shows "1H". Two days and
	/// five hours ago gives "2D", twenty-five days gives "20D".
	/// </summary>
	public static string DeltaDateAgoToText(System.DateTime date, bool add_ago)
	{
		TimeSpan ts = System.DateTime.Now - date;
		string text = "1H";
		
		int day = ts.Days;
		int hour = ts.Hours;
		int minute = ts.Minutes;
		
		if (day > 20) day = 20;
		
		if (day > 0) text = day + "D";
		else if (hour > 0) text =  hour + "H";
		else if (minute > 0) text = "1H";
		
		if (add_ago) {
			// The label is handed to Localization.Get together with the "#BattleInfoLastLogin"
			// key.
			return Localization.Get("#BattleInfoLastLogin", text);
		}
		return text;
	}

	/// <summary>
	/// Null input becomes an empty string, but malformed Base64 is not caught here:
	/// Convert.FromBase64String throws a FormatException. The decoded bytes are read as UTF-8.
	/// </summary>
	public static string SafeBase64ToString(string s)
	{
		if (s == null) return string.Empty;
		byte[] bytes = Convert.FromBase64String(s);
		if (bytes == null) return string.Empty;
		return UTF8Encoding.UTF8.GetString(bytes);
	}

	/// <summary>
	/// Joins each entry's m_strPrevQuestID with commas. A null list yields the text "null" and an
	/// empty list an empty string; because the separator is only added once ret is non-empty,
	/// leading empty IDs leave no comma, so IDs "" and "a" give "a".
	/// </summary>
	public static string SafeMakeIDString(List<QuestData> list)
	{
		if (list == null) return "null";
		string ret = string.Empty;
		foreach(QuestData qd in list) {
			if (ret.Length > 0) ret += ",";
			ret += qd.m_strPrevQuestID;
		}
		return ret;
	}

	/// <summary>
	/// Sets alpha on every SpriteBase and SpriteText in the subtree while keeping their RGB;
	/// objects with neither are skipped but their children are still visited.
	/// </summary>
	public static void SetSpriteAlphaRecursive(Transform tmParent, float fAlpha)
	{
			SpriteBase image = tmParent.GetComponent<SpriteBase>();
			if (image)
			{
			    Color c = image.Color;
			    c.a = fAlpha;
			    image.Color = c;
			}
			
			SpriteText text = tmParent.GetComponent<SpriteText>();
			if (text)
			{
			    Color c = text.Color;
			    c.a = fAlpha;
			    text.Color = c;
			}
			
			for (int i = 0; i < tmParent.childCount; i++)
			{
			    SetSpriteAlphaRecursive(tmParent.GetChild(i), fAlpha);
			}	
	}

	/// <summary>
	/// Alpha only: the button image and, when present, its label each keep their own RGB.
	/// </summary>
	public static void ChangeButtonAlpha(UIButton btn, float fAlpha)
	{
			Color c = btn.Color;
			c.a = fAlpha;
			btn.Color = c;//이미지
			if (null != btn.spriteText)
			{
			    c = btn.spriteText.Color;
			    c.a = fAlpha;
			    btn.spriteText.Color = c;//텍스트
			}
	}

	/// <summary>
	/// Unlike ChangeButtonAlpha, the whole color, alpha included, is copied onto both image and
	/// label.
	/// </summary>
	public static void ChangeButtonColor(UIButton btn, Color color)
	{
		btn.Color = color;//이미지
		if (null != btn.spriteText)
		{
		    btn.spriteText.Color = color;//텍스트
		}
	}

	public static void SetPosition(UIButton btn, uint anchor)
    {
		UnityUtil.SetPosition(btn.renderCamera, btn.transform, anchor, 0, 0);
    }

	public static void SetPosition(UIButton btn, uint anchor, float x, float y)
    {
		UnityUtil.SetPosition(btn.renderCamera, btn.transform, anchor, x, y);
    }

    public static void SetPosition(Camera cam, Transform tm, uint anchor)
    {
		UnityUtil.SetPosition(cam, tm, anchor, 0, 0);
    }

    /// <summary>
    /// Snaps tm to the anchored edge or corner of the view (ratios of 0), then adds x and y as
    /// world offsets while keeping tm's current z. With a 16 × 10 view, ScrAnchorLT and offsets (1,
    /// -1) give (-7, 4). An anchor with no left/right or no top/bottom bit leaves that axis at 0
    /// plus the offset.
    /// </summary>
    public static void SetPosition(Camera cam, Transform tm, uint anchor, float x, float y)
    {
		Vector3 pos = UnityUtil.GetWorldPos(cam, anchor, 0f, 0f);
		pos.z = tm.position.z;
		pos.x += x;
		pos.y += y;
		tm.position = pos;
    }

    /// <summary>
    /// Lays out a fish model for a UI view. The first child of objFish is the mesh object that
    /// supplies the Animation and the first Renderer below it, and its first direct child with a
    /// SkinnedMeshRenderer supplies the bounds. aniFish and renderer are set before the later early
    /// returns, so they stay valid when no skinned mesh or no data is found, in which case the
    /// transform is left untouched.
    /// </summary>
    public static void SetFishUITransform(FishData data, GameObject objFish, out Animation aniFish, out Renderer renderer)
	{
		if (objFish.transform.childCount == 0)
		{
			aniFish = null;
			renderer = null;
			return;
		}

		GameObject objMesh = objFish.transform.GetChild(0).gameObject;
		aniFish = objMesh.GetComponent<Animation>();
		renderer = objMesh.GetComponentInChildren<Renderer>();

		SkinnedMeshRenderer mesh = null;
		for (int i = 0; i < objMesh.transform.childCount; ++i)
		{
			GameObject objFishBody = objMesh.transform.GetChild(i).gameObject;
			mesh = objFishBody.GetComponent<SkinnedMeshRenderer>();
			if (mesh != null)
				break;
		}

		if (mesh == null)
			return;

		if (data == null)
			return;

		Transform tm = objFish.transform;

		// The book scale multiplies the mesh object's current localScale.x, so running this twice
		// on the same object compounds the scale; the result is uniform on all three axes.
		float fScale = data.m_fFishBookScale * objMesh.transform.localScale.x;
		objMesh.transform.localScale = new Vector3(fScale, fScale, fScale);
		tm.localRotation = Quaternion.Euler(new Vector3(0f, 270f, data.m_fFishBookRotZ));
		
		float fPosX = data.m_fFishBookPosX;
		float fPosY = data.m_fFishBookPosY;
		// A value of -999 in either data field makes that offset come from the mesh: x is -|bounds
		// center x| × scale, and y is the body's local height times half the scale, negated. With
		// scale 2 and a bounds center x of 0.3, x becomes -0.6.
		if (fPosX == -999f)
			fPosX = -Mathf.Abs(mesh.localBounds.center.x) * fScale;
		if (fPosY == -999f)
			fPosY = -mesh.transform.localPosition.y * (fScale * 0.5f);
		tm.localPosition = new Vector3(fPosX, fPosY, 0f);
	}

    /// <summary>
    /// Passes no panel; the two-argument overload does the work.
    /// </summary>
    public static bool SetFullSizeRatio(SpriteRoot sprite)
    {
        return SetFullSizeRatio(sprite, null);
    }
    
    /// <summary>
    /// 리턴값이 true라면 UI가 화면에 비해 사이즈가 작아서 SpriteRoot가 UI사이즈로 유지되지 못한 상태라는 뜻.
    /// </summary>
    public static bool SetFullSizeRatio(SpriteRoot sprite, UIPanel panel)
    {
        // Fits the sprite inside the camera view while keeping its aspect: full width when the
        // scaled height fits, otherwise full height. With a 16 × 10 view and a 4 × 3 sprite, full
        // width would need a height of 12, so the height becomes 10 and the width 13.33 and the
        // result is true; a 16:10 sprite fills the view and returns false.
        bool ret = false;
        Vector2 vSize = new Vector2();
        Camera camera = sprite.RenderCamera;
        if (null == camera)
        {
            camera = UIManager.instance.uiCameras[0].camera;
            if (null == camera)
            {
				if (D.L) Debug.LogError("camera is null");
            }
        }

        //카메라의 크기대로 크기를 계산한다.
        float fScreenHeight = camera.orthographicSize * 2;
        float fScreenWidth = fScreenHeight * camera.aspect;

        //가로 기준으로 UI의 세로 길이를 계산한다.
        float fAvimageHeight = sprite.height * (fScreenWidth / sprite.width);

        //세로가 화면보다 길다면 세로를 강제로 맞춘다.
        if (fAvimageHeight > fScreenHeight)
        {
            vSize.y = fScreenHeight;
            vSize.x = sprite.width * (vSize.y / sprite.height);
        }
        else
        {
            vSize.x = fScreenWidth;
            vSize.y = fAvimageHeight;
        }

        //크기를 적용한다.
        sprite.SetSize(vSize.x, vSize.y);

        // A difference in either dimension from the full view, as judged by
        // MathUtil.IsFloatValueEqual, makes the result true.
        if (!MathUtil.IsFloatValueEqual(vSize.x, fScreenWidth) || !MathUtil.IsFloatValueEqual(vSize.y, fScreenHeight))
        {
            ret = true;
        }

        return ret;
    }

    /// <summary>
    /// Adds a blank backdrop under sprite: the BlankBG prefab is instantiated, given camera c,
    /// parented to sprite at local z 0.1, sized to 1.1 times the full view so it extends past every
    /// screen edge, and added to panel when one is given. If the prefab cannot be loaded it returns
    /// without a backdrop.
    /// </summary>
    private static void AttachBackground(Camera c, SpriteRoot sprite, UIPanel panel)
    {
        //Blank 배경을 붙여준다
        UnityEngine.Object objRes = UnityEngine.Resources.Load("Etc/BlankBG");
        if (null == objRes)
        {
            if (D.L) Debug.LogError("Resources.Load(Etc/BlankBG) fail");
            return;
        }

        GameObject obj = UnityEngine.Object.Instantiate(objRes) as GameObject;
        PackedSprite blank = obj.GetComponent<PackedSprite>();
        blank.RenderCamera = c;
        blank.transform.parent = sprite.transform;
        blank.transform.localPosition = new Vector3(0, 0, 0.1f);
        SetFullSizeMore(blank, 1.1f);
        if (panel)
            panel.AddChild(obj);
    }

    public static void SetFullSize(SpriteRoot img)
	{
		SetFullSizeMore(img, 1f);
    }
    /// <summary>
    /// Sizes img to the camera's full view multiplied by more: orthographicSize 5, aspect 1.6 and
    /// more 1.1 give 17.6 × 11. Here a missing camera makes the method return without resizing.
    /// </summary>
    public static void SetFullSizeMore(SpriteRoot img, float more)
    {
        Camera camera = img.RenderCamera;
        if (null == camera)
        {
            camera = UIManager.instance.uiCameras[0].camera;
            if (null == camera)
            {
				if (D.L) Debug.LogError("camera is null");
                return;
            }
        }

        Vector2 vSize = new Vector2();

        vSize.y = camera.orthographicSize * 2;
        vSize.x = (vSize.y * camera.aspect);

        vSize *= more;

        img.SetSize(vSize.x, vSize.y);
    }

    /// <summary>
    /// Keeps the sprite's current width and stretches only its height to the full view height.
    /// </summary>
    public static void SetFullHeight(SpriteRoot btn)
    {
        Camera camera = btn.RenderCamera;
        if (null == camera)
        {
            camera = UIManager.instance.uiCameras[0].camera;
            if (null == camera)
            {
				if (D.L) Debug.LogError("camera is null");
            }
        }

        Vector2 vSize;
        GetResolutionWorldSpace(camera, out vSize);

        vSize.x = btn.width;
        btn.SetSize(vSize.x, vSize.y);
    }

    /// <summary>
    /// Keeps the sprite's current height and stretches only its width to the full view width.
    /// </summary>
    public static void SetFullWidth(SpriteRoot btn)
    {
        Camera camera = btn.RenderCamera;
        if (null == camera)
        {
            camera = UIManager.instance.uiCameras[0].camera;
            if (null == camera)
            {
				if (D.L) Debug.LogError("camera is null");
            }
        }

        Vector2 vSize;
        GetResolutionWorldSpace(camera, out vSize);

        vSize.y = btn.height;
        btn.SetSize(vSize.x, vSize.y);
    }

    //Resize mode를 Image3x3로 변경해 준다.
	public static void SetResize3x3(MonoBehaviour obj)
	{
        // Only sprites whose meshType is already Image3x3 get SetCustomMeshResize3x3; every other
        // sprite is left as it is. GetComponentsInChildren with no argument includes the object
        // itself but skips inactive objects.
        SpriteRoot[] images = obj.gameObject.GetComponentsInChildren<SpriteRoot>();
        foreach(SpriteRoot child in images)
        {
            if (child.meshType != SpriteRootMeshType.Image3x3)
            {
                continue;
            }
            
            child.SetCustomMeshResize3x3();
        }
	}

    //Resize mode를 Image3x3로 변경해 준다.
	public static void SetResize3x3(SpriteRoot btn)
	{
        // Unlike the MonoBehaviour overload, this calls SetCustomMeshResize3x3 without checking
        // meshType.
        btn.SetCustomMeshResize3x3();
	}

    //Resize mode를 Image2x2로 변경한다. 강제로 ratio값으로 크기를 맞추는 역할을 함.
    public static void SetResize2x2(SpriteRoot img, float ratio)
    {
		img.SetCustomMeshResizeBar(ratio);
    }

    public static void SetQuarterImageToCircle(SpriteRoot img)
    {
		img.SetCustomMeshCircle();
    }

    public static void SetHalfImageToBar(SpriteRoot img)
    {
		img.SetCustomMeshLeft2Right();
    }

    public static void SetMirrorUpDown(SpriteRoot img)
    {
		img.SetCustomMeshUp2Down();
    }

    /// <summary>
    /// Rebuilds img's quad so it shows only part of the sprite. The four vertices from GetVertices
    /// are scaled about the mesh origin by the ratios, and the UV rectangle from GetUVs is shrunk
    /// by the same ratios on the side the anchors choose. The code treats vertex 0 as the left edge
    /// and vertex 2 as the right, and pairs vertex i with UV i in the order (left, top), (left,
    /// bottom), (right, bottom), (right, top). The mesh is cleared and refilled, replacing what img
    /// had built.
    /// </summary>
    public static void CropImage(SpriteRoot img, CropAnchor eAnchorU, CropAnchor eAnchorV, float fRatioX, float fRatioY)
    {
		Vector3[] vertices = img.GetVertices();
		// The unscaled left and right edge x values are kept so the Left and Right anchors can
		// move the shrunk quad back onto the original edge.
		float backupX1 = vertices[0].x;
		float backupX2 = vertices[2].x;
		
		vertices[0].x *= fRatioX;
		vertices[1].x *= fRatioX;
		vertices[2].x *= fRatioX;
		vertices[3].x *= fRatioX;
		vertices[0].y *= fRatioY;
		vertices[1].y *= fRatioY;
		vertices[2].y *= fRatioY;
		vertices[3].y *= fRatioY;

		//인덱스는 일단 왼손법칙으로 그대로 사용.
		int[] indices = {0, 1, 2, 3};

		Rect uv = img.GetUVs();
		float uvLeft = uv.x;
		float uvRight = uv.x + uv.width;
		float uvBottom = uv.y;
		float uvTop = uv.y + uv.height;

		//기존의 uv의 영역은 width, height가 1.0f를 넘지 않는다. 차이를 바로 계산
		float uvWidthDelta = uvRight - uvLeft;
		float uvHeightDelta = uvTop - uvBottom;

		//자른 이미지의 UV를 정가운데로 놓았을때의 UV를 계산
		float halfUVWidthDelta = (uvWidthDelta - (uvWidthDelta * fRatioX)) * 0.5f;
		float halfUVHeightDelta = (uvHeightDelta - (uvHeightDelta * fRatioY)) * 0.5f;

		//앵커 타입에 따라 uv값을 조정해 준다.

		//U부분
		float croppedUL = 0f;
		float croppedUR = 0f;
		switch (eAnchorU)
		{
		case CropAnchor.Left:
			
			// The shrunk quad is shifted left by the distance its left edge moved: a quad from -1
			// to 1 cropped to 0.5 becomes -0.5 to 0.5, and the shift of 0.5 gives -1 to 0,
			// restoring the left edge. The UV keeps its left edge and loses width × (1 - ratio) on
			// the right, so UV x 0 to 0.5 becomes 0 to 0.25.
			backupX1 -= vertices[0].x;
			backupX1 = System.Math.Abs(backupX1);
			vertices[0].x -= backupX1;
			vertices[1].x -= backupX1;
			vertices[2].x -= backupX1;
			vertices[3].x -= backupX1;
			
			croppedUL = uvLeft;
			croppedUR = uvRight - (uvWidthDelta - (uvWidthDelta * fRatioX));
			break;

		// Center leaves the quad centred on the origin and trims the UV equally from both sides.
		case CropAnchor.Center:
			croppedUL = uvLeft + halfUVWidthDelta;
			croppedUR = uvRight - halfUVWidthDelta;
			break;

		case CropAnchor.Right:
			
			// Mirror of the Left case: the quad moves right until its right edge is back at the
			// original position, and the UV keeps its right edge.
			backupX2 -= vertices[2].x;
			backupX2 = System.Math.Abs(backupX2);
			vertices[0].x += backupX2;
			vertices[1].x += backupX2;
			vertices[2].x += backupX2;
			vertices[3].x += backupX2;
			
			croppedUL = uvLeft + (uvWidthDelta - (uvWidthDelta * fRatioX));
			croppedUR = uvRight;
			break;

		// Any other anchor, including Top or Bottom passed for U, leaves both U values at 0 after
		// the log.
		default:
			if (D.L) Debug.LogError("AnchorU error! (" + eAnchorU + ")");
			break;
		}

		//V부분
		float croppedUB = 0f;
		float croppedUT = 0f;
		// Vertical anchors only change UVs; the vertex y values stay scaled about the origin, so
		// the quad stays vertically centred whichever V anchor is chosen. Top keeps the UV top
		// edge and Bottom the bottom edge.
		switch (eAnchorV)
		{
		case CropAnchor.Top:
			croppedUB = uvBottom + (uvHeightDelta - (uvHeightDelta * fRatioY));
			croppedUT = uvTop;
			break;

		case CropAnchor.Center:
			croppedUB = uvBottom + halfUVHeightDelta;
			croppedUT = uvTop - halfUVHeightDelta;
			break;

		case CropAnchor.Bottom:
			croppedUB = uvBottom;
			croppedUT = uvTop - (uvHeightDelta - (uvHeightDelta * fRatioY));
			break;

		default:
			if (D.L) Debug.LogError("AnchorV error! (" + eAnchorV + ")");
			break;
		}

		Vector2[] uvs = new Vector2[]
        {
            new Vector2(croppedUL, croppedUT),
            new Vector2(croppedUL, croppedUB),
            new Vector2(croppedUR, croppedUB),
            new Vector2(croppedUR, croppedUT), 
        };

		// Every vertex gets img.color, so any per-vertex tint the mesh carried before is replaced.
		Color c = img.color;
		Color[] colors = new Color[]{
            c, c, c, c
        };

		Mesh m = img.GetComponent<MeshFilter>().mesh;
		m.Clear();
		m.vertices = vertices;
		m.uv = uvs;
		m.colors = colors;
		// The indices 0 to 3 are drawn as one quad in submesh 0.
		m.SetIndices(indices, MeshTopology.Quads, 0);
    }

    /// <summary>
    /// Maps pixel coordinates measured from the image's top-left corner into UV space, whose v axis
    /// runs upward. For a 256 × 128 image, pixel (64, 32) maps to (0.25, 0.75).
    /// </summary>
    public static Vector2 ConvertPosToUV(float fPosX, float fPosY, Vector2 vOriginImgSize)
    {
        float fUVPosX = fPosX / vOriginImgSize.x;
        float fUVPosY = 1 - (fPosY / vOriginImgSize.y);
        return new Vector2(fUVPosX, fUVPosY);
    }

    /// <summary>
    /// rect is in pixels with y growing downward; its corners become UVs in the order top-left,
    /// bottom-left, bottom-right, top-right, the same order CropImage uses, and only the mesh's UV
    /// channel is replaced.
    /// </summary>
    public static void UpdateUV(SpriteRoot img, Rect rect, Vector2 vOriginImgSize)
    {
        float left = rect.x;
        float top = rect.y;
        float right = left + rect.width;
        float bottom = top + rect.height;

        Vector2[] uvs = new Vector2[]
        {
            ConvertPosToUV(left, top, vOriginImgSize),
            ConvertPosToUV(left, bottom, vOriginImgSize),
            ConvertPosToUV(right, bottom, vOriginImgSize),
            ConvertPosToUV(right, top, vOriginImgSize), 
        };

        Mesh m = img.GetComponent<MeshFilter>().mesh;
        m.uv = uvs;
    }
	/// <summary>
	/// Same as the SpriteRoot overload but writes into the given MeshFilter's mesh directly.
	/// </summary>
	public static void UpdateUV(MeshFilter mf, Rect rect, Vector2 vOriginImgSize)
    {
        float left = rect.x;
        float top = rect.y;
        float right = left + rect.width;
        float bottom = top + rect.height;

        Vector2[] uvs = new Vector2[]
        {
            ConvertPosToUV(left, top, vOriginImgSize),
            ConvertPosToUV(left, bottom, vOriginImgSize),
            ConvertPosToUV(right, bottom, vOriginImgSize),
            ConvertPosToUV(right, top, vOriginImgSize), 
        };
		
        Mesh m = mf.mesh;
        m.uv = uvs;
    }

    //지정한 Monobehaviour 하부의 EZObject들을 UIManager.instance.uiCameras[0].camera을 적용해 준다.
	public static void SetRenderCamera(MonoBehaviour mono)
    {
        // Uses the first UI camera registered with UIManager.
        SetRenderCamera(UIManager.instance.uiCameras[0].camera, mono);
    }

    //지정한 Monobehaviour 하부의 EZObject들에 지정한 카메라를 적용해 준다.
    public static void SetRenderCamera(Camera camera, MonoBehaviour mono)
    {
        // Covers SpriteRoot and SpriteText components in the whole subtree, root included; objects
        // that are inactive are not returned by GetComponentsInChildren and keep their old camera.
        SpriteRoot[] images = mono.gameObject.GetComponentsInChildren<SpriteRoot>();
        foreach (SpriteRoot child in images)
        {
            child.RenderCamera = camera;
        }

        SpriteText[] texts = mono.gameObject.GetComponentsInChildren<SpriteText>();
        foreach (SpriteText child in texts)
        {
            child.RenderCamera = camera;
        }
    }

    public static void SetScreenPlacement(MonoBehaviour mono, Camera cam)
    {
        EZScreenPlacement[] places = mono.gameObject.GetComponentsInChildren<EZScreenPlacement>();
        foreach (EZScreenPlacement child in places)
        {
            child.RenderCamera = cam;
            child.UpdateCamera();
        }
    }

    /// <summary>
    /// Places tm at an edge, corner or centre of the view using half extents: orthographicSize is
    /// half the height and, times aspect, half the width. Unlike SetPosition this writes
    /// localPosition and sets z to 0. With size 5 and aspect 1.6, RIGHT and TOP give (8, 5, 0); an
    /// enum value outside the listed cases leaves that axis at 0.
    /// </summary>
    public static void SetScreenPlacement(Camera cam, Transform tm, SCREEN_HORIZONTAL_ALIGN eHorizontal, SCREEN_VERTICAL_ALIGN eVertical)
    {
        float fWidth = cam.orthographicSize * cam.aspect;
        float fWidthMinus = -fWidth;
        float fHeight = cam.orthographicSize;
        float fHeightMinus = -fHeight;
        Vector3 vPos = Vector3.zero;
        switch (eHorizontal)
        {
        case SCREEN_HORIZONTAL_ALIGN.LEFT:
            vPos.x = fWidthMinus;
            break;
        case SCREEN_HORIZONTAL_ALIGN.RIGHT:
            vPos.x = fWidth;
            break;
        case SCREEN_HORIZONTAL_ALIGN.CENTER:
            vPos.x = 0;
            break;
        }
        switch (eVertical)
        {
        case SCREEN_VERTICAL_ALIGN.TOP:
            vPos.y = fHeight;
            break;
        case SCREEN_VERTICAL_ALIGN.BOTTOM:
            vPos.y = fHeightMinus;
            break;
        case SCREEN_VERTICAL_ALIGN.CENTER:
            vPos.y = 0;
            break;
        }

        tm.localPosition = vPos;
    }

    /// <summary>
    /// File.Delete treats a missing file as nothing to do; any other failure is logged and
    /// swallowed.
    /// </summary>
    public static void SafeDeleteFile(string path)
    {
        try {
            File.Delete(path);
        }
        catch (Exception e) {
            if (D.L) Debug.LogError("SafeDeleteFile fail, " + path + ", " + e.Message);
        }
    }

    /// <summary>
    /// The text of a file, or null when it is missing or cannot be read.
    /// </summary>
    public static string SafeReadAllText(string path)
    {
        try {
            if (File.Exists(path) == false) return null;
            return File.ReadAllText(path);
        }
        catch (Exception e) {
            if (D.L) Debug.LogError("SafeReadAllText fail, " + path + ", " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Creates or overwrites the file with all of bytes; a failure is only logged, so callers get
    /// no signal of it.
    /// </summary>
    public static void SafeWriteFile(string path, byte[] bytes)
    {
        try
        {
            File.WriteAllBytes(path, bytes);
        }
        catch (Exception e)
        {
			if (D.L) Debug.LogError("SafeWriteFile fail, " + path + ", size=" + (bytes != null ? bytes.Length : 0) + ", " + e.Message);
        }
    }

    /// <summary>
    /// Returns maxval exactly once curtime equals maxtime and clamps later times to maxtime. The
    /// easing function gets the elapsed time, the start value, the total change (maxval - startval)
    /// and the duration, so easing from 1 to 0 passes a change of -1.
    /// </summary>
    public static float Interpolation(EZAnimation.EASING_TYPE type, float curtime, float maxtime, float startval, float maxval)
    {
		if (curtime == maxtime) return maxval;
        EZAnimation.Interpolator func = EZAnimation.GetInterpolator(type);
		if (maxtime < curtime) curtime = maxtime;
        float dif = maxval - startval;
        return func(curtime, startval, dif, maxtime);
    }

    /// <summary>
    /// Double-valued twin of Interpolation, using EZAnimation's InterpolatorD; time stays a float.
    /// </summary>
    public static double InterpolationD(EZAnimation.EASING_TYPE type, float curtime, float maxtime, double startval, double maxval)
    {
		if (curtime == maxtime) return maxval;
		EZAnimation.InterpolatorD func = EZAnimation.GetInterpolatorD(type);
		if (maxtime < curtime) curtime = maxtime;
		double dif = maxval - startval;
		return func(curtime, startval, dif, maxtime);
    }

    /// <summary>
    /// Points each child UIButton that names a method at o, except buttons whose current target is
    /// exactly a PopupJsonButtonPhp; because GetType is compared for equality, targets of a
    /// subclass of that type are still replaced. Buttons with an empty method name are left alone.
    /// </summary>
    public static void SetButtonScript(MonoBehaviour o)
    {
        UIButton[] btns = o.GetComponentsInChildren<UIButton>();
        foreach (UIButton child in btns)
        {
            if (child.methodToInvoke.Length<=0)
                continue;

            
            if ((child.scriptWithMethodToInvoke != null) &&
				(child.scriptWithMethodToInvoke.GetType() == typeof(PopupJsonButtonPhp)) )
            {
                continue;
            }

            child.scriptWithMethodToInvoke = o;
        }
    }

    /// <summary>
    /// Retargets only buttons that have no target yet, whether or not they name a method; buttons
    /// already wired to a script keep it.
    /// </summary>
    public static void SetButtonScriptIfEmpty(MonoBehaviour o)
    {
        UIButton[] btns = o.GetComponentsInChildren<UIButton>();
        foreach (UIButton child in btns)
        {           
            if (child.scriptWithMethodToInvoke != null)
                continue;

            child.scriptWithMethodToInvoke = o;
        }
    }

	public static long[] MakeLongs(long n)
	{
		long[] ll = { n };
    	return ll;
	}

    /// <summary>
    /// Returns the field's str, or an empty string when the field is absent or its str is null.
    /// </summary>
    public static string GetFieldSafe(JSONObject p, string name)
    {
        JSONObject v = p.GetField(name);
        if (v == null) return string.Empty;
        string str = v.str;
        if (str == null) return string.Empty;
        return str;
    }

    /// <summary>
    /// Formats the first size bytes as lowercase two-digit hex, with size clamped to the buffer
    /// length. Bytes {1, 255} with size 5 give "[2] = { 0x01, 0xff,  };", trailing comma and double
    /// space included.
    /// </summary>
    public static string HexToString(byte[] buf, int size)
    {
        if (buf.Length < size) size = buf.Length;
        string ret = string.Format("[{0}] = ", size);
        ret += "{ ";
        for (int i = 0; i < size; ++i)
        {
            ret += string.Format("0x{0:x2}, ", (int)buf[i]);
        }
        ret += " };";
        return ret;
    }


    /// <summary>
    /// Derives a number from a hub id: 300000000 plus 10000 per character, then for each UTF-8 byte
    /// at index i, i × 1000 plus byte × i, then negated. For "ab" (bytes 97, 98): 300020000, then
    /// index 1 adds 1000 + 98, giving -300021098. The length term counts UTF-16 characters while
    /// the loop counts UTF-8 bytes, and the byte at index 0 adds nothing, so "ab" and "cb" give the
    /// same id.
    /// </summary>
    public static long MakeHubUID(string hub_id)
    {
        byte[] array = UTF8Encoding.UTF8.GetBytes(hub_id);
        long id = 300000000;
        id += hub_id.Length * 10000;
        for (int i = 0; i < array.Length; ++i)
        {
            id += i * 1000;  
            id += array[i] * i;  
        }    
        id *= (-1); // 로컬에서 생성된 데이터를 사용하는 경우 - 를 사용함.
        return id;      
    }

    /// <summary>
    /// Chooses one of two fixed image addresses by parity. C#'s % keeps the dividend's sign, so a
    /// negative odd id such as -3 gives -1, not 0, and takes the odd branch like a positive odd
    /// one.
    /// </summary>
    public static string MakeAvatarURL(long hubuid)
    {
        if (hubuid % 2 == 0) 
        {
            return "http://images.example/avatar/avatar_even.png";
        }
        else
        {
            return "http://images.example/avatar/avatar_odd.png";
        }
    }
    
	/// <summary>
	/// FileMode.Create makes a new file or truncates an existing one, so the write replaces earlier
	/// content; true only when the write and close finished without an exception. A null data
	/// throws inside the try and returns false.
	/// </summary>
	public static bool SaveBytes(byte[] data, string path)
	{
		FileStream f = null;
		try
		{
			f = new FileStream(path, FileMode.Create);
			f.Seek(0, SeekOrigin.Begin);
			f.Write(data, 0, data.Length);
			f.Close();
			return true;
		}
		catch (System.Exception e)
		{
			if (D.L) Debug.LogError("SaveBytes fail: " + e.Message);
			return false;
		}
	}

    public static EZTransitionList[] DefaultButtonAnimation()
    {
        return DefaultButtonAnimation(new Vector3(1.2f, 1.2f, 1.2f));
    }
    public static EZTransitionList[] DefaultButtonAnimation(float scalex, float scaley, float scalez)
    {
        return DefaultButtonAnimation(Vector3.one, new Vector3(scalex, scaley, scalez));
    }
    public static EZTransitionList[] DefaultButtonAnimation(Vector3 vTo)
    {
        return DefaultButtonAnimation(Vector3.one, vTo);
    }
    /// <summary>
    /// Builds the four transition lists for a button's states. Only two receive tweens: list 0's
    /// first transition scales back to vFrom and list 2's first scales to vTo, each with BackInOut
    /// easing over 0.3 s, and each list then calls CloneAll(0). The overloads default vFrom to one
    /// and vTo to 1.2 on every axis.
    /// </summary>
    public static EZTransitionList[] DefaultButtonAnimation(Vector3 vFrom, Vector3 vTo)
    {
        EZTransitionList[] list = { new EZTransitionList(new EZTransition[] {
                                                                                 new EZTransition("From Over"),
                                                                                 new EZTransition("From Active"),
                                                                                 new EZTransition("From Disabled"),
                                                                             }),            
		                            new EZTransitionList(new EZTransition[] {   new EZTransition("From Normal"),
                                                                                new EZTransition("From Active"),
                                                                            }),
                                    new EZTransitionList(new EZTransition[] {   new EZTransition("From Normal"),
                                                                                new EZTransition("From Over"),
                                                                            }),            
                                    new EZTransitionList(new EZTransition[] {
                                                                                new EZTransition("From Normal"),
                                                                                new EZTransition("From Over"),
                                                                                new EZTransition("From Active"),
                                                                            }),
                                  };

        EZTransition ezt = new EZTransition("From Over");
        ezt.animationTypes = new EZAnimation.ANIM_TYPE[] { EZAnimation.ANIM_TYPE.Scale, };
        ezt.animParams = new AnimParams[] { new AnimParams(ezt)
        {
            easing = EZAnimation.EASING_TYPE.BackInOut, mode = EZAnimation.ANIM_MODE.To, duration = 0.3f, vec = vFrom
        }};
        list[0].list[0] = ezt;
        list[0].CloneAll(0);

        ezt = new EZTransition("From Normal");
        ezt.animationTypes = new EZAnimation.ANIM_TYPE[] { EZAnimation.ANIM_TYPE.Scale, };
        ezt.animParams = new AnimParams[] { new AnimParams(ezt)
        {
            easing = EZAnimation.EASING_TYPE.BackInOut, mode = EZAnimation.ANIM_MODE.To, duration = 0.3f, vec = vTo
        }};
        list[2].list[0] = ezt;
        list[2].CloneAll(0);

        return list;
    }

	/// <summary>
	/// Same layout as DefaultButtonAnimation, with list 0 returning to scale 1 and list 2 going to
	/// the given scale.
	/// </summary>
	public static EZTransitionList[] DefaultButtonTextAnimation(float scalex, float scaley, float scalez)
    {
        EZTransitionList[] list = { new EZTransitionList(new EZTransition[] {
                                                                                 new EZTransition("From Over"),
                                                                                 new EZTransition("From Active"),
                                                                                 new EZTransition("From Disabled"),
                                                                             }),
                                    new EZTransitionList(new EZTransition[] {   new EZTransition("From Normal"),
                                                                                new EZTransition("From Active"),
                                                                            }),
                                    new EZTransitionList(new EZTransition[] {   new EZTransition("From Normal"),
                                                                                new EZTransition("From Over"),
                                                                            }),
		                            new EZTransitionList(new EZTransition[] {
                                                                                new EZTransition("From Normal"),
                                                                                new EZTransition("From Over"),
                                                                                new EZTransition("From Active"),
                                                                            }),
                                    
                                  };

        EZTransition ezt = new EZTransition("From Over");
        ezt.animationTypes = new EZAnimation.ANIM_TYPE[] { EZAnimation.ANIM_TYPE.Scale, };
        ezt.animParams = new AnimParams[] { new AnimParams(ezt)
        {
            easing = EZAnimation.EASING_TYPE.BackInOut, mode = EZAnimation.ANIM_MODE.To, duration = 0.3f, vec = new Vector3(1, 1, 1)
        }};
        list[0].list[0] = ezt;
        list[0].CloneAll(0);

        ezt = new EZTransition("From Normal");
        ezt.animationTypes = new EZAnimation.ANIM_TYPE[] { EZAnimation.ANIM_TYPE.Scale, };
        ezt.animParams = new AnimParams[] { new AnimParams(ezt)
        {
            easing = EZAnimation.EASING_TYPE.BackInOut, mode = EZAnimation.ANIM_MODE.To, duration = 0.3f, vec = new Vector3(scalex, scaley, scalez)
        }};
        list[2].list[0] = ezt;
        list[2].CloneAll(0);

        return list;
    }

    public static string GetFullName(MonoBehaviour obj)
    {
        return GetFullName(obj.transform);
    }

    /// <summary>
    /// Walks up the parents and prefixes each name, so the result reads from the root down, e.g.
    /// "Root -&gt; Panel -&gt; Button".
    /// </summary>
    public static string GetFullName(Transform tm)
    {
        string s = tm.name;
        while ((tm = tm.parent) != null)
        {
            s = tm.name + " -> " + s;
        }
        return s;
    }

    /// <summary>
    /// Resolves a '/'-separated path below root, where each segment may be found at any depth
    /// beneath the previous match, not only among direct children. A segment "name:n" takes the
    /// (n+1)th direct child called name, so "List/Item:2" finds List and then its third child named
    /// Item. When nothing matches, the full condition and root path are logged and null is
    /// returned.
    /// </summary>
    public static Transform FindTransform(Transform root, string condition)
    {
        string[] list = condition.Split('/');
        Transform found = FindTransform2(root, list, 0);

        if (found == null)
        {
            if (D.L) Debug.LogError("FindTransform: not found condition=" + condition + ", root=" + GetFullName(root));
        }
        return found;
    }
    private static Transform FindTransform2(Transform root, string[] list, int cur)
    {
        string search = list[cur];
        if (search == null)
        {
            if (D.L) Debug.LogError("list=" + list.Length + ", " + root.name);
            return null;
        }
            
        Transform found = null;

        // ':' 가 있으면 몇번째란 뜻.
        if (search.IndexOf(':') >= 0)
        {
            string[] macro = search.Split(':');
            string name = macro[0];
            // An unparsable count parses to 0, so "Item:x" selects the first Item.
            int nCount = UnityUtil.SafeIntParser(macro[1]);
            for (int i = 0; i < root.childCount; ++i)
            {
                Transform child = root.GetChild(i);
                if (child.name != name) continue;
                if (nCount !=  0)
                {
                    --nCount;
                    continue;
                }
                
                found = child;
                break;
            }
        }
        else
        {
            // A plain segment is handed to Transform.Find, which for a name without '/' only looks
            // at direct children of this level.
            found = root.Find(search);
        }
        
        // With no match at this level, each child's subtree is searched in order for the same
        // segment, so the first depth-first match wins.
        if (found == null)
        {
            for(int i = 0; i < root.childCount; ++i)
            {
                Transform child = root.GetChild(i);
                found = FindTransform2(child, list, cur);
                if (found != null) return found;
            }
            return null;
        }


        // After the last segment the match is returned; otherwise the search continues from it
        // with the next segment.
        if (cur == (list.Length - 1)) return found;
        return FindTransform2(found, list, cur + 1);
    }

    /// <summary>
    /// Reads the first touch only, so at least one touch must be active. The list's band is its
    /// viewableArea height centred on its world y; the touch counts as inside when its world y lies
    /// in that band, edges included, and x is never checked.
    /// </summary>
    public static bool CheckInputArea(Camera renderCamera, UIScrollList scrollList)
    {
            if (null == scrollList) 
            {
				if (D.L) Debug.LogError("Error! scrollList is null!");
                return false;    
            }

            float half = scrollList.viewableArea.y * 0.5f;
            float topValue = scrollList.transform.position.y + half;
            float bottomValue = scrollList.transform.position.y - half;
            Vector3 pos = renderCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
            
            if (pos.y > topValue || pos.y < bottomValue)
            {
                return false;    
            }
		
		return true;
    }

	public static void CheckRenderCamera(MonoBehaviour obj, Camera cam)
	{
	}

    /// <summary>
    /// PRESS moves the cover to the Show_NoInput layer; TAP, RELEASE and RELEASE_OFF move it to
    /// Hide; any other event leaves the layer unchanged.
    /// </summary>
    public static void ChangeButtonCover(POINTER_INFO.INPUT_EVENT evt, GameObject cover)
    {
		if( evt == POINTER_INFO.INPUT_EVENT.PRESS )
		{
			cover.layer = UnityLayer.Show_NoInput;
		}
		else if( evt == POINTER_INFO.INPUT_EVENT.TAP ||
				evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
				evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF )
		{
			cover.layer = UnityLayer.Hide;
		}
    }

	// r : current elapsed seconds
	// delay : delay seconds
	// max : ellapsed seconds
	public static float SetLimitValue (float r, float delay, float max)
	{
		// Current elapsed seconds is smaller than delay seconds
		if (delay > r) return (0f);
		
		// Progress after a delay, capped at 1: r 3, delay 1 and max 4 give (3 - 1) / 4 = 0.5,
		// while r 6 gives 1.
		float fRatio = (r - delay)/ max;
		
		if (fRatio > 1f)
			return 1f;

		return fRatio;
	}

	/// <summary>
	/// Starts at tm's parent and climbs to the root, returning the nearest ancestor's T; tm's own
	/// components are never checked, unlike Unity's built-in GetComponentInParent. Null when no
	/// ancestor has one.
	/// </summary>
	public static T GetComponentInParent<T>(Transform tm) where T : Component {
		T parent = null;
		for(Transform cur = tm; cur.parent != null; cur = cur.parent) {
			parent = cur.parent.GetComponent<T>();
			if (parent != null) return parent;
		}
		return parent;
	}

    /// <summary>
    /// Same ancestor walk as the generic version, with the component type given at run time.
    /// </summary>
    public static Component GetComponentInParent(Transform tm, Type type)
    {
        Component parent = null;
        for (Transform cur = tm; cur.parent != null; cur = cur.parent)
        {
            parent = cur.parent.GetComponent(type);
            if (parent != null) return parent;
        }
        return parent;
    }

    /// <summary>
    /// Registers go with the nearest UIPanel above it, never a panel on go itself; nothing happens
    /// when go is null or no ancestor panel exists.
    /// </summary>
    public static void AddSubjectOnParentPanel(GameObject go)
    {
            if (null == go)
            {
                return;
            }

        UIPanel panel = GetComponentInParent<UIPanel>(go.transform);
        if (null != panel)
            {
                panel.AddSubject(go);
            }
    }

    public static void RemoveSubjectOnParentPanel(GameObject go)
    {
            if (null == go)
            {
                return;
            }

        UIPanel panel = GetComponentInParent<UIPanel>(go.transform);
        if (null != panel)
            {
                panel.RemoveSubject(go);
            }
    }

    // 부모 UIListItemContainer에게 ScanChildren()를 호출하도록 한다. 그것에 의해서 Cover가 조정된다.
    public static void ScanChildrenOfUIListItem(GameObject go)
    {
            if (null == go)
            {
                return;
            }
            
        // The container can be on go itself or its nearest ancestor; after ScanChildren the owning
        // scroll list, when there is one, updates its camera.
        UIListItemContainer item = go.GetComponent<UIListItemContainer>();
            if (null == item)
            {
                item = GetComponentInParent<UIListItemContainer>(go.transform);
            }
            
            if (null != item)
            {
                // Cover로 인식되는 것중에 Subject가 제거된 것이 있으니, 다시 정보를 수집
                item.ScanChildren();
                UIScrollList list = item.GetScrollList();
                if (null != list)
                {
                    list.UpdateCamera();
                }
            }
    }

    public static void RemoveChildOfUIListItem(GameObject go)
    {
            if (null == go)
            {
                return;
            }
            
        // Same container lookup as ScanChildrenOfUIListItem: go's own container first, then its
        // nearest ancestor's.
        UIListItemContainer item = go.GetComponent<UIListItemContainer>();
            if (null == item)
            {
                item = GetComponentInParent<UIListItemContainer>(go.transform);
            }
            
            if (null != item)
            {
                item.RemoveChild(go);
            }
    }

    /// <summary>
    /// Cancels EZAnimator tweens on the icon before destroying it. Detaching comes first because
    /// Object.Destroy only takes effect at the end of the frame, and until then the icon would
    /// still count among its parent's children.
    /// </summary>
    public static void DestroyIcon(GameObject goIcon)
    {
        if (null == goIcon)
        {
            return;
        }

        if (EZAnimator.Exists()) EZAnimator.instance.Cancel(goIcon);

        goIcon.transform.parent = null;
        UnityEngine.Object.Destroy(goIcon);
    }

    /// <summary>
    /// Sorts in place by m_nPoint, highest first, with an exchange sort. Because equal points also
    /// swap (&lt;=), ties do not keep their order. [5, 8, 3] becomes [8, 5, 3] after the first pass
    /// swaps 5 and 8.
    /// </summary>
    public static void SortPointRank(FishingPointRankData[] arr)
    {
            for (int i = 0; i < arr.Length; ++i)
            {
                for (int j = i + 1; j < arr.Length; ++j)
                {
                    FishingPointRankData temp = arr[j];
                    if (arr[i].m_nPoint <= temp.m_nPoint)
                    {
                        arr[j] = arr[i];
                        arr[i] = temp;
                    }
                }
            }
    }

    /// <summary>
    /// Each position i swaps with a random later position, Random.Range(i + 1, length) being
    /// exclusive at the top, so an element is never swapped with itself; the last index has no
    /// later slot and only moves through earlier swaps. Arrays of length 0 or 1 stay unchanged.
    /// </summary>
    public static void Shuffle<T>(T[] arr)
    {
            for (int i = 0; i < arr.Length; ++i)
            {
                T t = arr[i];
                if ((i + 1) < arr.Length)
                {
                    int n = UnityEngine.Random.Range(i + 1, arr.Length);
                    arr[i] = arr[n];
                    arr[n] = t;
                }
            }
    }

    /// <summary>
    /// Where r lies between min and max, clamped to 0–1: r 15 in 10–20 gives 0.5 and r 25 gives 1.
    /// Equal min and max divide by zero, and a resulting NaN passes both clamps unchanged.
    /// </summary>
    public static float GetRatio(float r, float min, float max)
    {
            float fRatio = (r - min) / (max - min);
            if (fRatio < 0f)
                fRatio =  0f;

            if (fRatio > 1f)
                fRatio = 1f;  

		return fRatio;
    }

    /// <summary>
    /// cur / max clamped to 0–1; unlike GetRatioInt there is no zero check, and float division by
    /// zero gives infinity or NaN instead of throwing.
    /// </summary>
    public static float MakeRatio(float cur, float max)
    {
            float ret = cur / max;
            if (ret < 0f) ret = 0f;  
            if (ret > 1f) ret = 1f;  
		
		return ret;
    }

    /// <summary>
    /// Only direct children are checked; true as soon as one of them is on the Show_NoInput layer.
    /// </summary>
    public static bool IsExistsStamp(Transform tm)
    {
        for (int i = 0; i < tm.childCount; ++i)
        {
            if (UnityLayer.Show_NoInput == tm.GetChild(i).gameObject.layer)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clamps len so the substring stops at the end of s: "hello" from 3 with len 5 gives "lo", and
    /// a start at or past the end gives an empty string.
    /// </summary>
    public static string SafeSubstring(string s, int start, int len)
    {
        if (s == null) return string.Empty;
        if (start >= s.Length) return string.Empty;
        if (start + len >= s.Length) len = s.Length - start;
        return s.Substring(start, len);
    }

    /// <summary>
    /// Returns the MD5 digest of the file's bytes as 32 uppercase hex characters; FileMode.Open
    /// makes a missing file throw.
    /// </summary>
    public static String MD5HashFunc(String filepath)
    {
        StringBuilder sb = new StringBuilder();
        FileStream objFile = new FileStream(filepath, FileMode.Open);

        byte[] byteHash = new MD5CryptoServiceProvider().ComputeHash(objFile);

        objFile.Close();

        for (int i = 0; i < byteHash.Length; i++)
        {
            sb.Append(byteHash[i].ToString("X2"));
        }

        return sb.ToString();
    }

	/// <summary>
	/// 입력된 컴포넌트에 크기를 조정한다.
	/// </summary>
	public static void ResizeIcon(GameObject go , float fSize= 24 )
	{
		if( null == go )
			return;

		SpriteRoot comp = go.GetComponent<SpriteRoot>();
		ResizeIcon(comp , fSize);
	}

	/// <summary>
	/// 입력된 컴포넌트에 크기를 조정한다.
    /// </summary>
	public static void ResizeIcon(SpriteRoot sr, float fSize= 24 )
	{
		if( null== sr )
			return;

		
			// Scales so the longer side equals fSize while keeping the aspect: 48 × 32 with fSize
			// 24 becomes 24 × 16. A square takes the height branch with the same result.
			float size = fSize;

			if( sr.width > sr.height )
			{
				float ratio = size / sr.width;
				sr.SetSize(sr.width * ratio, sr.height * ratio);
			}
			else
			{
				float ratio = size / sr.height;
				sr.SetSize(sr.width * ratio, sr.height * ratio);
			}
	}

	/// <summary>
	/// A zero max logs and returns 1 rather than dividing; otherwise cur / max in float, clamped to
	/// 0–1, so 3 of 4 gives 0.75 and 5 of 4 gives 1.
	/// </summary>
	public static float GetRatioInt(int cur, int max)
	{
			if (max == 0) {
				if (D.L) Debug.LogError("GetRatioInt: max == 0");
				return 1f;
			}

            float a = cur;
            float b = max;
            float c = a / b;
            if (c > 1f) c = 1f;
            if (c < 0f) c = 0f;
            return c;
	}

	public static void SetTextMeshColor(TextMesh text, Color c)
	{
		if (text == null) {
			return;
		}
		// Renderer.material returns a per-renderer material instance, so only this TextMesh
		// changes color, not others sharing the same material.
		text.GetComponent<Renderer>().material.color = c;
	}

	/// <summary>
	/// Parses "key=value" lines split on '\n' only. The key is everything before the first '=' and
	/// the value everything after it, further '=' included, so "b=x=y" maps b to "x=y". Lines with
	/// no '=' or starting with '=' are skipped, a later duplicate key overwrites an earlier one,
	/// and a trailing '\r' from CRLF line endings stays in the value.
	/// </summary>
	public static Dictionary<string, string> ParsingKV(string script)
	{
		Dictionary<string, string> ret = new Dictionary<string, string>();
		
			string[] lines = script.Split('\n');
			foreach (string line in lines)
			{
				int indexMiddle = line.IndexOf('=');
				if (indexMiddle <= 0) continue;
				string key = line.Substring(0, indexMiddle);
				string value = line.Substring(indexMiddle + 1);
				ret[key] = value; // KEY는 Trim()을 사용하지 말 것: php script처럼 hoge1= hoge2=이 발생하면 키가 중복될수 있음.
			}
		
		return ret;
	}

    /// <summary>
    /// Returns null on any read failure, with no log.
    /// </summary>
    public static byte[] SafeReadAllBytes(string path)
    {
		byte[] buff = null;
        try 
        {
			buff = File.ReadAllBytes(path);
        }
        catch (System.Exception) 
        {
        }

		return buff;
    }

	/// <summary>
	/// Replaces certain non-ASCII digit and separator characters, given by their decimal Unicode
	/// values, with ASCII ones: 1644 becomes ',', 1643 becomes '.', and each of three ten-value
	/// ranges maps onto '0'–'9' (48 is '0'). For example 1635 becomes 1635 - 1632 + 48 = 51, the
	/// digit '3'. Every other character passes through.
	/// </summary>
	public static string ConvertArabNumber(string text)
	{
		char[] chs = text.ToCharArray();
		for (int i = 0; i < chs.Length; ++i)
		{
			int c = chs[i];
			if (c == 1644)
			{
				chs[i] = ',';
			}
			else if (c == 1643)
			{
				chs[i] = '.';
			}
			else if (1632 <= c && c <= 1641)
			{
				chs[i] = (char)(c - 1632 + 48);
			}
			else if (1776 <= c && c <= 1785)
			{
				chs[i] = (char)(c - 1776 + 48);
			}
			else if (2406 <= c && c <= 2415)
			{
				chs[i] = (char)(c - 2406 + 48);
			}
		}
		return new string(chs);
	}

	/// <summary>
	/// The delegate keeps the text fully opaque while v is below 0.5; from 0.5 on, alpha eases from
	/// 1 to 0 with CubicInOut over the remaining half, reaching exactly 0 at v = 1 because
	/// Interpolation returns maxval when time equals the duration. Only alpha changes; the text's
	/// RGB is kept.
	/// </summary>
	public static LoopAnimation MakeCommonTextBlinkAnimation(SpriteText text) {
		return new LoopAnimation(1.2f, delegate(float v) {
			Color c = text.Color;
			if (v < 0.5f) {
				c.a = 1f;
			}
			else {
				// 1.0 ~ 0.0f
				float o = Interpolation(EZAnimation.EASING_TYPE.CubicInOut, v - 0.5f, 0.5f, 1f, 0f);
				c.a = o;
			}
			text.Color = c;
		});
	}

	//지도에 on off control
	public static bool IsOnMapZoneFlag (ref int curFlag, int Flag)
	{
		// True only if every bit of Flag is set in curFlag: with curFlag 0b0110, Flag 0b0010 is on
		// but 0b0011 is not, and a Flag of 0 always counts as on. curFlag is passed by ref but
		// never changed here.
		bool isOn = (Flag == ( curFlag & Flag)) ? true : false;
		return isOn;
	}

	//원하는 것이 On
	public static int OnMapZoneFlag (ref int curFlag, int onFlag)
	{
		//flag에 mask를 더한다.
		curFlag = curFlag | onFlag;
		return curFlag;
	}

	//원하는 것이 Off
	public static int OffMapZoneFlag(ref int curFlag, int offFlag)
	{
		//flag에 mask의 ~을 &한다.
		curFlag = curFlag & ~offFlag;
		return curFlag;
	}

	/// <summary>
	/// Returns true at the first null in arr and logs its index when an error text is given. A call
	/// such as IsNull("msg", null) passes a null array rather than one null element, so it takes
	/// the first branch.
	/// </summary>
	public static bool IsNull(string error, params object[] arr)
	{
        if (arr == null)
        {
            if (error != null && D.L) Debug.LogError(error);
            return true;
        }

		for (int i = 0; i < arr.Length; ++i)
		{
			if (arr[i] == null) {
				if (error != null && D.L) Debug.LogError(error + ", param idx=" + i);
				return true;
			}
		}
		return false;
	}

	
	/// <summary>
	/// Reads a number from "&lt;name&gt;.txt" in the user save directory. A missing file,
	/// unparsable content and any exception all give 0, so a stored 0 cannot be told apart from no
	/// file; SetLongFromFile writes the matching file.
	/// </summary>
	public static long GetLongFromFile(string user_file_name)
	{
		try {
	        string fn = UserInfo.MakeSaveDir() + "/" + user_file_name + ".txt";

	        if (File.Exists(fn) == false) {
	            return 0;
	        }

	        string vsc = File.ReadAllText(fn);
	        return UnityUtil.SafeLongParser(vsc);
	    }
	    catch (Exception e) {
			if (D.L) Debug.LogError("GetLongFromFile: " + user_file_name + ", exception=" + e.Message);
		}
        return 0;
	}
    
	public static void SetLongFromFile(string user_file_name, long val)
	{
		try {
	        string fn = UserInfo.MakeSaveDir() + "/" + user_file_name + ".txt";
	        // Stored as plain decimal text that GetLongFromFile parses back; the file is
	        // overwritten on every call.
	        File.WriteAllText(fn, val.ToString());
		}
		catch (Exception e) {
			if (D.L) Debug.LogError("SetLongFromFile: " + user_file_name + ", exception=" + e.Message);
		}
	}

    /// <summary>
    /// Unloads the first loaded material with exactly this name, its main texture first, and
    /// reports whether one was found; FindObjectsOfTypeAll also returns materials not used by any
    /// scene object.
    /// </summary>
    public static bool RemoveResourceMat(string strName)
    {
        Material[] mats = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];
        foreach (Material mat in mats)
        {
            if (mat.name.Equals(strName))
            {
                if (mat.mainTexture != null)
                {
                    UnityEngine.Resources.UnloadAsset(mat.mainTexture);
                }
                UnityEngine.Resources.UnloadAsset(mat);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same unloading as RemoveResourceMat, but for every material with the name and with no
    /// result.
    /// </summary>
    public static void RemoveResourceMat2(string strName)
    {
        Material[] mats = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];
        foreach (Material mat in mats)
        {
            if (mat.name.Equals(strName))
            {
                if (mat.mainTexture != null)
                {
                    UnityEngine.Resources.UnloadAsset(mat.mainTexture);
                }
                UnityEngine.Resources.UnloadAsset(mat);
            }
        }
    }

    public static void RemoveResourceMatIcon()
    {
        RemoveResourceMat2("ShopV4IconMisc2Material");
        RemoveResourceMat2("ShopV4IconMiscMaterial");
        RemoveResourceMat2("ShopV4IconLureMaterial");
        RemoveResourceMat2("ShopV4IconLineMaterial");
        RemoveResourceMat2("ShopV4IconLine2Material");
        RemoveResourceMat2("ShopV4IconReelMaterial");
        RemoveResourceMat2("ShopV4IconRodMaterial");
    }

    /// <summary>
    /// Unloads scene materials other than the current scene's: InGameMaterial survives in both
    /// in-game scenes, MainTitleMaterial and FirstSceneMaterial only in their own scene, while
    /// LogoMaterial and WorldMapIconMaterial are always unloaded. The FirstScene and Logo lookups
    /// use RemoveResourceMat and stop at the first match.
    /// </summary>
    public static void RemoveResourceMatScene()
    {
		string strCurSceneName = UnityScene.CurrentSceneName;
        if (false == strCurSceneName.Equals("InGameScene") && 
		    false == strCurSceneName.Equals("InGameSkillScene"))
        {
            RemoveResourceMat2( "InGameMaterial");
        }

		if (false == strCurSceneName.Equals("MainTitleScene"))
        {
            RemoveResourceMat2( "MainTitleMaterial");
        }
        if (false == strCurSceneName.Equals("FirstScene"))
        {
            RemoveResourceMat("FirstSceneMaterial");
        }
        RemoveResourceMat("LogoMaterial");
        RemoveResourceMat2("WorldMapIconMaterial");
    }
    public static void RemoveResourceMatAll()
    {
        // Icon materials are unloaded first, then the scene materials.
        RemoveResourceMatIcon();
        RemoveResourceMatScene();
    }
}
