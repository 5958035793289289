/*
 * Loads icon prefabs, reel button prefabs and item models for callers, either from asset bundles
 * on disk or through Resources.Load, and hands each result back through a delegate. Start reads an
 * icon patch list bundle, then one material info bundle per entry, mapping icon ids to material
 * bundles that load in the background, and a shared reference count sets bDataLoaded once all of
 * them settle. Requests made before that, or while a patch load is running, wait in ready queues
 * that Update drains through ProcessReadyQueue, which starts at most COROUTINE_MAX patch
 * coroutines per kind on the caller or loads from Resources at once. Request objects are pooled
 * and marked free again with bIsUsing after their delegate runs. Reel button requests share one
 * object, and a request number drops bundle callbacks that a newer request has overtaken.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class ItemLoader : MonoBehaviour
{
    /// <summary>
    /// Patch resolves a patch file that must exist on disk, StreamingAsset builds a bundle path
    /// under PatchInfo.WWWFileDefaultPath, and Resource loads a prefab by path through
    /// Resources.Load.
    /// </summary>
    public enum Mode
    {
        Patch,
        StreamingAsset,
        Resource,
    }

    public enum ModelType
    {
        Invalid,
        Rod,
        Reel,
        Lure,
    }

    /// <summary>
    /// A request must be in Queue for ProcessReadyQueueSub to start it; an entry in any other state
    /// is dropped from its ready queue. Pooled objects start in Cancel, so a request becomes live
    /// only when LoadIcon or LoadItem sets Queue.
    /// </summary>
    public enum LoadState
    {
        Queue,
        OnLoadBundle,
        Done,
        Cancel,
    }

    /// <summary>
    /// Caps how many patch coroutines run at once for each kind: a new one starts only while its
    /// load queue holds fewer entries, so with 1 icons load one at a time, and items load one at a
    /// time.
    /// </summary>
    private const int COROUTINE_MAX = 1;
    private static ItemLoader s_instance;

    private PatchObjectData patchIconData = null;

    private bool bInitialized = false;
    private bool bDataLoaded = false;
    private Mode m_eIconMode = Mode.Patch;
    private Mode m_eItemMode = Mode.Patch;
    
    /// <summary>
    /// Each pool holds every request object ever created, in use or not; a ready queue holds
    /// requests waiting to start; a load queue holds requests whose patch coroutine is running.
    /// </summary>
    private List<IconLoadData> listIconLoadDataPool;
    private List<IconLoadData> listIconReadyQueue;
    private List<IconLoadData> listIconLoadQueue;
    private List<ItemLoadData> listItemLoadDataPool;
    private List<ItemLoadData> listItemReadyQueue;
    private List<ItemLoadData> listItemLoadQueue;
    /// <summary>
    /// The only reel button request object: every LoadReelBtn call overwrites its fields, even
    /// while an earlier request is still loading.
    /// </summary>
    private ReelBtnLoadData reelBtnData;
    /// <summary>
    /// Created only by LoadIconPatchList. GetLoadIconMode reads it whenever the icon mode is not
    /// Resource, which after loading holds only when the patch list bundle was read.
    /// </summary>
    private IconPatchInfo m_iconPatchInfo;
    /// <summary>
    /// Holds the most recent default icon instance and is replaced on every DefaultIconObj access.
    /// </summary>
    private GameObject _DefaultIconObj = null;
    private int m_iLoadRefCount;
    /// <summary>
    /// Material names whose load the reference count already waits on, so several patch entries
    /// sharing one material count it once.
    /// </summary>
    private HashSet<string> m_setPatchMatName = new HashSet<string>();
    /// <summary>
    /// Raised by each LoadReelBtn call; LoadReelBtnAfter compares it with its own copy to spot a
    /// newer request.
    /// </summary>
    private int m_iReelBtnRequestNo;


    public static ItemLoader Instance
    {
        get
        {
            if (s_instance != null)
                return s_instance;

            GameObject go = GameObject.Find("@LoaderObject");

            if (go == null)
            {
                go = new GameObject("@LoaderObject");
                DontDestroyOnLoad(go);   
            }
            go.layer = UnityLayer.Hide;
            
            s_instance = go.AddComponent<ItemLoader>();

            return s_instance;
        }
    }

    /// <summary>
    /// True only after Start has run Init and the icon data has either finished loading or fallen
    /// back to Resource.
    /// </summary>
    public bool IsDataLoaded()
    {
        return (bInitialized && bDataLoaded);
    }


    #region Load Icon
    /// <summary>
    /// Pooled icon request. GetMode is worked out again on every call, so the same request can move
    /// from Resource to Patch once its material finishes loading.
    /// </summary>
    private class IconLoadData : ILoadData
    {
        public MonoBehaviour caller;
        public int iIdx;
        public string strID;
        public bool bFindData;
        public DelegateIconLoaded func;
        public LoadState state;
        public bool bIsUsing;

        public MonoBehaviour GetCaller() { return caller; }
        public LoadState GetState() { return state; }
        public Mode GetMode() 
        {
            return ItemLoader.Instance.GetLoadIconMode(strID, bFindData);
        }
        public bool IsIcon() { return true;}
        public void ReturnData() { bIsUsing = false; }
    }

    /// <summary>
    /// One material bundle shared by every icon id mapped to it. Its state moves None to Loading to
    /// Done, or back to None on failure.
    /// </summary>
    private class IconMaterial
    {
        public enum LoadState
        {
            None,
            Loading,
            Done,
        }

        private LoadState m_eLoadState;
        private string m_strMatName;
        private string m_strMatPath;
        private Object m_objMaterial;
        private TextAsset m_taMaterialInfo;

        public IconMaterial()
        {
        }

        public string Path { get { return m_strMatPath; } }
        public Object Obj { get { return m_objMaterial; } }
        public TextAsset Data { get { return m_taMaterialInfo; } }
        public LoadState State { get { return m_eLoadState; } }

        public void Set(string strName, string path, TextAsset taMatInfo)
        {
            m_strMatName = strName;
            m_strMatPath = path;
            m_taMaterialInfo = taMatInfo;
        }

        public void LoadAssetObject(IconPatchInfo.DelegateLoadComplete delLoadComplete)
        {
            // Only a material in the None state starts a load. A failed bundle load sets the state
            // back to None, which lets a later call retry, and it still calls delLoadComplete.
            if (m_eLoadState != LoadState.None)
                return;

            string url = m_strMatPath;
            m_eLoadState = LoadState.Loading;

            AssetBundleManager.LoadAssetBundle(url, (AssetBundleLoadResult result) => {
                if (result.ab == null)
                {
                    if (D.L) Debug.LogError("url = " + m_strMatName + " == null");
                    m_eLoadState = LoadState.None;
                    delLoadComplete();
                    return;
                }

                // The asset is looked up by the material name as a GameObject; Obj stays null if
                // the bundle has no such asset.
                m_objMaterial = UnityUtil.LoadAsset(result.ab, m_strMatName, typeof(GameObject));
                // The callback runs before the state turns Done. GetLoadIconMode tests Obj rather
                // than State, so a ProcessReadyQueue pass started from this callback already sees
                // the loaded object.
                delLoadComplete();
                m_eLoadState = LoadState.Done;
            }, AssetBundleManager.LoadPriority.Always);
        }
    }

    /// <summary>
    /// Two maps: icon id to material name, and material name to IconMaterial. Set stores ids
    /// exactly as given, but GetMaterialName lowercases with ToLowerInvariant before lookup, so
    /// only ids written in lowercase in the patch info can match.
    /// </summary>
    private class IconPatchInfo
    {
        private Dictionary<string, string> m_dicIconMatInfo = new Dictionary<string, string>(); //IconName / MaterialName
        private Dictionary<string, IconMaterial> m_dicMatInfo = new Dictionary<string, IconMaterial>(); // materialName / IconMaterial

        public delegate void DelegateLoadComplete();

        public IconPatchInfo()
        {
        }

        /// <summary>
        /// The first material seen for an icon id wins, and later ones are ignored. A material's
        /// IconMaterial is created, and its load started, only on the first call naming it, so
        /// delLoadComplete from later calls for the same material is never invoked.
        /// </summary>
        public void Set(string strIconId, string strMatName, string strPath, TextAsset taMatInfo, DelegateLoadComplete delLoadComplete)
        {
            if (!m_dicIconMatInfo.ContainsKey(strIconId))
            {
                m_dicIconMatInfo.Add(strIconId, strMatName);
            }

            if (!m_dicMatInfo.ContainsKey(strMatName))
            {
                IconMaterial im = new IconMaterial();
                im.Set(strMatName, strPath, taMatInfo);

                im.LoadAssetObject(() => {
                    delLoadComplete();
                });

                m_dicMatInfo.Add(strMatName, im);
            }
        }

        /// <summary>
        /// Tries the lowercased id first; on a miss, maps it once through GameData.GetIconID and
        /// tries again. It returns null if neither matches. GetLoadIconMode may already have mapped
        /// the id, in which case this is a second mapping.
        /// </summary>
        private string GetMaterialName(string strId)
        {
            string strIconId = strId.ToLowerInvariant();
            string strMatName = null;

            if (m_dicIconMatInfo.ContainsKey(strIconId))
            {
                strMatName = m_dicIconMatInfo[strIconId];
            }
            else
            {
                if (D.L) Debug.LogWarning("NotFound icon material name. id = " + strId);
                
                strId = GameData.GetIconID(strId);
                strIconId = strId.ToLowerInvariant();

                if (D.L) Debug.LogWarning("Find new icon id = " + strId);

                if (m_dicIconMatInfo.ContainsKey(strIconId))
                {
                    strMatName = m_dicIconMatInfo[strIconId];
                }
            }

            return strMatName;
        }

        /// <summary>
        /// Returns null when no material name is found or the name has no IconMaterial.
        /// </summary>
        public IconMaterial GetMaterialInfo(string strId)
        {
            string strMatName = GetMaterialName(strId);
            if(strMatName != null)
            {
                if (m_dicMatInfo.ContainsKey(strMatName))
                {
                    return m_dicMatInfo[strMatName];
                }
            }
            else if (D.L) Debug.Log("NotFound. strIconId = " + strId);
            return null;
        }
    }

    /// <summary>
    /// Resets every flag and creates empty queues, so nothing can be dispatched before Init runs in
    /// Start.
    /// </summary>
    private void Awake()
    {
        bInitialized = false;
        bDataLoaded = false;
        m_eIconMode = Mode.Patch;
        m_eItemMode = Mode.Patch;
        patchIconData = null;

        listIconLoadDataPool = new List<IconLoadData>();
        listIconReadyQueue = new List<IconLoadData>();
        listIconLoadQueue = new List<IconLoadData>();
        listItemLoadDataPool = new List<ItemLoadData>();
        listItemReadyQueue = new List<ItemLoadData>();
        listItemLoadQueue = new List<ItemLoadData>();

        reelBtnData = new ReelBtnLoadData();
        reelBtnData.bIsUsing = false;
    }

    private void OnDestroy()
    {
        s_instance = null;
    }

    // Initialization
    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Runs once per component. Only icon data is loaded here; the item mode stays Patch and is
    /// never changed in this class.
    /// </summary>
    private void Init()
    {
        if (bInitialized)
            return;
        
        bInitialized = true;
        m_eIconMode = Mode.Patch;
        m_eItemMode = Mode.Patch;

        InitIcon();
    }

    /// <summary>
    /// In Resource mode no bundle is read and queued requests are released at once. Otherwise a
    /// missing bundle or text asset falls back through ProcInitIconFail.
    /// </summary>
    private void InitIcon()
    {
        if (D.L) Debug.Log("InitIcon m_eIconMode = " + m_eIconMode);

        if (m_eIconMode != Mode.Resource)
        {
            // Since bDataLoaded is still false, GetPatchPath ignores its default Resource mode. It
            // returns the patch file URL if that file exists, else WWWFileDefaultPath +
            // "/Item/IconPatchList.unity3d".
            string url = GetPatchPath("IconPatchList");

            AssetBundleManager.LoadAssetBundle(url, (AssetBundleLoadResult result) => {
                if (result.ab == null)
                {
                    if (D.L) Debug.LogError("result.ab == null");

                    ProcInitIconFail();

                    return;
                }

                TextAsset textData = UnityUtil.LoadAsset(result.ab, "IconPatchList", typeof(TextAsset)) as TextAsset;
                if (textData != null)
                {
                    patchIconData = new PatchObjectData(textData.text);
                    LoadIconPatchList(patchIconData.GetJsonObject());
                }
                else
                {
                    if (D.L) Debug.LogError("textData == null");

                    ProcInitIconFail();
                }
            }, AssetBundleManager.LoadPriority.Low);
        }
        else
        {
            bDataLoaded = true;
            ProcessReadyQueue();
        }
    }

    /// <summary>
    /// Switches icons to Resource for the rest of this component's life and marks data as loaded,
    /// so queued icon and item requests proceed.
    /// </summary>
    private void ProcInitIconFail()
    {
        m_eIconMode = Mode.Resource;
        bDataLoaded = true;

        ProcessReadyQueue();
    }

    /// <summary>
    /// Each entry's "filename" field names one material info bundle. All entries are counted before
    /// any load starts, so a callback cannot bring the count to zero early.
    /// </summary>
    private void LoadIconPatchList(JSONObject jdata)
    {
        List<JSONObject> list = jdata.list;
        m_iconPatchInfo = new IconPatchInfo();
        m_setPatchMatName.Clear();
        // Counts one pending load per patch list entry. Each finished material load and each
        // failed bundle counts it down, and bDataLoaded is set only when it reaches zero. A list
        // entry with no text asset, no ids or an already listed material counts down once read.
        m_iLoadRefCount = list.Count;

        foreach (JSONObject js in list)
        {
            string strPatchMatInfo = js.GetField("filename").safeStr;
            LoadMaterialInfo(strPatchMatInfo);
        }
    }

    /// <summary>
    /// Only the step that lands exactly on zero marks data as loaded and drains the ready queues.
    /// </summary>
    private void CountDownLoadRef()
    {
        m_iLoadRefCount--;
        if (m_iLoadRefCount == 0)
        {
            bDataLoaded = true;
            ProcessReadyQueue();
        }
    }

    /// <summary>
    /// The bundle is expected to hold a text asset named after the bundle file, containing JSON
    /// with a "material" name and an "info" list of objects with an "id".
    /// </summary>
    private void LoadMaterialInfo(string strPatchMatInfo)
    {
        string url = GetPatchPath(strPatchMatInfo);
        AssetBundleManager.LoadAssetBundle(url, (AssetBundleLoadResult result) => {
            AssetBundle ab = result.ab;
            if (ab == null)
            {
                m_iLoadRefCount--;
                if (D.L) Debug.LogError("ab is null. url = " + url + ", m_iLoadRefCount = " + m_iLoadRefCount);
            }
            else
            {
                // Strips folder and extension from the URL the bundle was actually loaded from:
                // "…/abc.unity3d" gives "abc".
                string strPatchFileName = GetPatchFileName(result.abRef.URL);
                TextAsset taPatchMatInfo = UnityUtil.LoadAsset(ab, strPatchFileName, typeof(TextAsset)) as TextAsset;
                if (taPatchMatInfo == null)
                {
                    CountDownLoadRef();
                    return;
                }

                JSONObject jPatch = new JSONObject(taPatchMatInfo.text);
                string strMaterialName = jPatch.GetField("material").safeStr;
                // Resolved while bDataLoaded is false, so this is the patch file URL if one
                // exists, else the default path URL.
                string matUrl = GetPatchPath(strMaterialName);
                // The && short-circuits: an empty info list never records the material name, and
                // since Set runs only per info entry, no material load starts and this entry must
                // count down below.
                bool bNewMat = jPatch["info"].list.Count > 0 && m_setPatchMatName.Add(strMaterialName);

                foreach (JSONObject js in jPatch["info"].list)
                {
                    string strIconId = js.GetField("id").safeStr;                    
                    
                    // Called once, when the material's own bundle load succeeds or fails; it does
                    // the same as CountDownLoadRef.
                    m_iconPatchInfo.Set(strIconId, strMaterialName, matUrl, taPatchMatInfo, () => {
                        m_iLoadRefCount--;
                        if (D.L) Debug.Log("LoadMaterial. strMaterialName = " + strMaterialName + ", m_iLoadRefCount = " + m_iLoadRefCount);
                        if (m_iLoadRefCount == 0)
                        {
                            bDataLoaded = true;
                            ProcessReadyQueue();
                        }
                    });
                }

                // The entry started no new material load, so nothing else will count it down.
                if (!bNewMat)
                    CountDownLoadRef();
            }
        }, AssetBundleManager.LoadPriority.Always);
    }
    
    /// <summary>
    /// The delegate runs immediately when the icon loads from Resources; a Coroutine is returned
    /// only when a patch coroutine starts right away, otherwise null. iIdx is -1 here; the other
    /// overload passes an index back in the result.
    /// </summary>
    public static Coroutine LoadIcon(MonoBehaviour caller, string strID, DelegateIconLoaded func, bool bFindData = true)
    {
        IconLoadData iData = Instance.GetIconLoadData();
        iData.caller = caller;
        iData.iIdx = -1;
        iData.strID = strID;
        iData.bFindData = bFindData;
        iData.func = func;
        iData.state = LoadState.Queue;

        SetUIIconContainer(caller);
        return Instance._LoadIcon(iData);
    }

    public static Coroutine LoadIcon(MonoBehaviour caller, int iIdx, string strID, DelegateIconLoaded func, bool bFindData = true)
    {
        IconLoadData iData = Instance.GetIconLoadData();
        iData.caller = caller;
        iData.iIdx = iIdx;
        iData.strID = strID;
        iData.bFindData = bFindData;
        iData.func = func;
        iData.state = LoadState.Queue;

        SetUIIconContainer(caller);
        return Instance._LoadIcon(iData);
    }

    /// <summary>
    /// Makes sure the caller's GameObject has a UIIconContainer and registers the caller with it.
    /// </summary>
    private static void SetUIIconContainer(MonoBehaviour caller)
    {
        if (caller == null)
            return;

        UIIconContainer iconContainer = caller.gameObject.GetComponent <UIIconContainer>();
        if(iconContainer == null)
        {
            iconContainer = caller.gameObject.AddComponent<UIIconContainer>();
            if (iconContainer == null)
            {
                if (D.L) Debug.LogWarning("SetUIIconContainer() - gameObject.AddComponent<UIIconContainer>() failed.");
            }
        }

        iconContainer.AddMono(caller);
    }

    /// <summary>
    /// Worked cases with icon mode Patch: id found and its object loaded gives Patch; id unknown
    /// gives Resource; material listed but object not loaded restarts its load and gives Resource.
    /// The choice is made per request, so one missing material does not switch other icons away
    /// from the patch.
    /// </summary>
    private Mode GetLoadIconMode(string strID, bool bFindData)
    {
        Mode eMode = m_eIconMode;

        if(eMode != Mode.Resource)
        {
            string strIconId = strID;
            
            if(bFindData)
            {
                strIconId = GameData.GetIconID(strIconId);
            }

            IconMaterial im = m_iconPatchInfo.GetMaterialInfo(strIconId);
            if(im == null)
            {
                eMode = Mode.Resource;
            }
            else if (UnityUtil.IsNull(null, new object[] { im, im.Data, im.Obj })) // Null Check
            {
                // A material that is listed but has no data or object loaded yet starts its own
                // load again if the last one failed, and this request falls back to Resource for now.
                im.LoadAssetObject(() => { });

                eMode = Mode.Resource;
            }
        }

        return eMode;
    }

    /// <summary>
    /// A request made before data loads waits in the ready queue. In Resource mode the icon loads
    /// synchronously; in Patch mode it starts on the caller only if the caller is active and a
    /// coroutine slot is free, otherwise it waits for Update.
    /// </summary>
    private Coroutine _LoadIcon(IconLoadData data)
    {
        if (!bInitialized || !bDataLoaded)
        {
            listIconReadyQueue.Add(data);
            return null;
        }

        Mode eMode = data.GetMode();

        if (eMode == Mode.Resource)
        {
            LoadIconFromResource(data);
        }
        else
        {
            if (data.caller != null && data.caller.gameObject.activeInHierarchy && listIconLoadQueue.Count < COROUTINE_MAX)
            {
                listIconLoadQueue.Add(data);
                return data.caller.StartCoroutine(LoadIconAfter(data));
            }
            else
            {
                listIconReadyQueue.Add(data);
            }
        }

        return null;
    }

    /// <summary>
    /// Both paths that start this coroutine require data to be loaded, so the wait loop passes at
    /// once there. Cancel is checked only here, so a cancel after this point still delivers a
    /// result.
    /// </summary>
    IEnumerator LoadIconAfter(IconLoadData data)
    {
        IconLoadResult result = new IconLoadResult();
        result.iIdx = data.iIdx;
        result.strID = data.strID;
        result.bFromPatch = true;

        while (!bInitialized || !bDataLoaded)
        {
            yield return null;
        }

        if (data.state == LoadState.Cancel)
        {
            listIconLoadQueue.Remove(data);
            data.bIsUsing = false;
            yield break;
        }

        // An empty or null id delivers a fresh default icon rather than loading anything.
        if (data.strID == string.Empty || data.strID == null)
        {
            if (D.L) Debug.LogError("Default Icon. data.strID == null");
            data.state = LoadState.Done;
            result.go = this.DefaultIconObj;
            data.func(result);

            listIconLoadQueue.Remove(data);
            data.bIsUsing = false;
            yield break;
        }
        data.state = LoadState.OnLoadBundle;
        
        string strId = data.strID;
        if (data.bFindData)
        {
            strId = GameData.GetIconID(data.strID);
        }

        IconMaterial matInfo = m_iconPatchInfo.GetMaterialInfo(strId);
        if (matInfo != null && matInfo.Obj != null)
        {
            // Each request gets its own instance of the material's prefab; the prefab stays inside
            // IconMaterial.
            result.go = Instantiate(matInfo.Obj) as GameObject;
        }

        if (result.go != null)
        {
            result.go.name = strId;

            // Ajust to display icon size
            UnityUtil.ResizeIcon(result.go, 24);

            // Set material
            IconLoaderHelper patchLoader = result.go.GetComponent<IconLoaderHelper>();
            patchLoader.SetPatchInfo(matInfo.Data);
            patchLoader.SetIcon(strId);

            // Shader Recovery
            UnityUtil.RecoveryShader(this, result.go);

            data.state = LoadState.Done;
        }
        else
        {
            if (D.L) Debug.LogError("Default Icon = " + strId);
            // Failure still calls the delegate with a default icon; only the state records Cancel.
            data.state = LoadState.Cancel;
            result.go = this.DefaultIconObj;
        }

        data.func(result);

        // Frees the coroutine slot; the next queued icon starts on the following Update.
        listIconLoadQueue.Remove(data);
        data.bIsUsing = false;
    }

    /// <summary>
    /// With bFindData the path comes from GameData.GetIconPath; without it the id names a prefab
    /// directly, e.g. id "X" loads "Item/ShopV4Icon/X". A missing prefab gives the default icon.
    /// </summary>
    private void LoadIconFromResource(IconLoadData data)
    {
        IconLoadResult result = new IconLoadResult();
        result.iIdx = data.iIdx;
        result.strID = data.strID;
        result.bFromPatch = false;

        string strPath = string.Empty;
        if(data.bFindData)
        {
            strPath = GameData.GetIconPath(data.strID);
        }
        else
        {
            strPath = "Item/ShopV4Icon/" + data.strID;
        }

        Object o = Resources.Load(strPath);
        if (o == null)
        {
            if (D.L) Debug.LogError("LoadIconFromResource load fail: " + data.strID + ", path=" + strPath);
            result.go = this.DefaultIconObj;
        }
        else
        {
            result.go = Instantiate(o) as GameObject;
        }

        data.func(result);
        data.bIsUsing = false;
    }

    /// <summary>
    /// Reuses the first free pooled object or adds a new one, marks it in use and resets every
    /// field. The callback is a no-op and the state is Cancel until the caller fills them in.
    /// </summary>
    private IconLoadData GetIconLoadData()
    {
        IconLoadData data = null;

        for (int i = 0; i < listIconLoadDataPool.Count; i++)
        {
            if (!listIconLoadDataPool[i].bIsUsing)
            {
                data = listIconLoadDataPool[i];
                data.bIsUsing = true;
                break;
            }
        }

        if (data == null)
        {
            data = new IconLoadData();
            listIconLoadDataPool.Add(data);
            data.bIsUsing = true;
        }

        data.caller = null;
        data.iIdx = 0;
        data.strID = string.Empty;
        data.bFindData = false;
        data.func = new DelegateIconLoaded((IconLoadResult a) => { ; });
        data.state = LoadState.Cancel;

        return data;
    }

    /// <summary>
    /// Only marks matching requests as Cancel. Ready-queue entries are dropped on the next
    /// ProcessReadyQueue pass without calling their delegate, and running coroutines see the flag
    /// only before loading starts. The null check keeps a cancel from creating a loader.
    /// </summary>
    public static void CancelLoadIcon(MonoBehaviour caller)
    {
        if (s_instance == null)
            return;

        foreach (IconLoadData a in Instance.listIconReadyQueue)
        {
            if (a.caller == caller)
            {
                a.state = LoadState.Cancel;
            }
        }
        foreach (IconLoadData a in Instance.listIconLoadQueue)
        {
            if (a.caller == caller)
            {
                a.state = LoadState.Cancel;
            }
        }
    }
    #endregion // Load Icon

    #region Load ReelButton
    /// <summary>
    /// Unlike icon and item requests, this is not pooled.
    /// </summary>
    private class ReelBtnLoadData
    {
        public MonoBehaviour caller;
        public string strID;
        public DelegateReelBtnLoaded func;
        public LoadState state;
        public bool bIsUsing;
    }

    /// <summary>
    /// Overwrites the shared request and raises the request number. If data is not loaded or the
    /// caller is inactive, the state stays Queue and Update retries each frame; once the coroutine
    /// runs, the state leaves Queue and the retries stop.
    /// </summary>
    public static Coroutine LoadReelBtn(MonoBehaviour caller, string strID, DelegateReelBtnLoaded func)
    {
        ReelBtnLoadData data = Instance.reelBtnData;
        data.caller = caller;
        data.strID = strID;
        data.func = func;
        data.state = LoadState.Queue;
        data.bIsUsing = true;
        Instance.m_iReelBtnRequestNo++;

        return Instance._LoadReelBtn(data);
    }

    private Coroutine _LoadReelBtn(ReelBtnLoadData data)
    {
        if (!bInitialized || !bDataLoaded)
            return null;

        if (data.caller.gameObject.activeInHierarchy)
        {
            return data.caller.StartCoroutine(LoadReelBtnAfter(data));
        }

        return null;
    }

    /// <summary>
    /// iRequestNo is copied when the coroutine starts, so a LoadReelBtn call made later makes this
    /// request's bundle callback return without calling the delegate.
    /// </summary>
    IEnumerator LoadReelBtnAfter(ReelBtnLoadData data)
    {
        int iRequestNo = m_iReelBtnRequestNo;
        ReelBtnLoadResult result = new ReelBtnLoadResult();
        result.strID = data.strID;

        while (!bInitialized || !bDataLoaded)
        {
            yield return null;
        }

        if (data.state == LoadState.Cancel)
        {
            yield break;
        }

        if (data.strID == string.Empty || data.strID == null)
        {
            data.state = LoadState.Done;
            result.go = null; // 해당 릴의 버튼이 없을 수도 있기 때문에 null처리.
            data.func(result);

            reelBtnData.bIsUsing = false;
            yield break;
        }
        data.state = LoadState.OnLoadBundle;

        if (D.L) Debug.LogError("LoadReelBtnAfter Patch ---->" + data.strID);
        string reelModel = string.Empty;
        ItemReelData reelData = GameData.GetItemReel(data.strID);
        if (reelData != null)
        {
            reelModel = reelData.m_strReelBtn;
        }
        else
        {
            // A reel id with no GameData entry falls back to this fixed button model.
            reelModel = "Re_0001_01_Btn";
        }

        // Patch only: this is an empty string when no patch file for the model exists.
        string url = GetPatchPath2(reelModel);
        AssetBundleManager.LoadAssetBundle(url, (AssetBundleLoadResult abResult) => {
            if (iRequestNo != m_iReelBtnRequestNo)  // a newer request replaced this one.
                return;

            // When the bundle did not load, result.go stays null and the state keeps OnLoadBundle,
            // but the delegate is still called.
            if (abResult.state == AssetBundleManager.LoadState.Loaded)  // 2016-08-24 asset bundle patch event is fail. to check state.
            {
                Object o = abResult.ab.LoadAsset(reelModel, typeof(GameObject));
                if (o == null)
                {
                    result.go = null;

                    if (D.L) Debug.LogError("LoadReelBtnAfter fail. id=" + result.strID);
                }
                else
                {
                    result.go = Instantiate(o) as GameObject;
                    abResult.abRef.AttachPatchObject(result.go);

                    // Shader Recovery
                    UnityUtil.RecoveryShader(this, result.go);
                }

                data.state = LoadState.Done;
            }
            else if (D.L) Debug.LogError("LoadReelBtnAfter fail. id=" + result.strID);

            data.func(result);

            reelBtnData.bIsUsing = false;

        }, AssetBundleManager.LoadPriority.High);
    }

    /// <summary>
    /// Falls back to GameData.GetDefaultReelBtnPath when the reel's own prefab is missing, so a
    /// result object is always instantiated unless the default is missing too.
    /// </summary>
    private void LoadReelBtnFromResource(ReelBtnLoadData data)
    {
        ReelBtnLoadResult result = new ReelBtnLoadResult();
        result.strID = data.strID;

        string strReelBtnPath = GameData.GetReelBtnPath(data.strID);

        Object o = Resources.Load(strReelBtnPath);
        if (o == null)
        {
            if (D.L) Debug.LogError("LoadReelBtnFromResource load fail: " + data.strID);
            o = Resources.Load(GameData.GetDefaultReelBtnPath());
            result.go = Instantiate(o) as GameObject;
        }
        else
        {
            result.go = Instantiate(o) as GameObject;
        }

        data.func(result);
        data.bIsUsing = false;
    }
    #endregion // Load ReelButton

    #region Load Item
    /// <summary>
    /// Pooled item request. Its mode is the single loader-wide item mode, unlike icon requests
    /// which choose per id.
    /// </summary>
    private class ItemLoadData : ILoadData
    {
        public MonoBehaviour caller;
        public string strModelID;
        public ModelType eModelType;
        public DelegateItemLoaded func;
        public LoadState state;
        public bool bIsUsing;

        public MonoBehaviour GetCaller() { return caller; }
        public LoadState GetState() { return state; }
        public Mode GetMode() { return ItemLoader.Instance.ItemLoadMode; }
        public bool IsIcon() { return false; }
        public void ReturnData() { bIsUsing = false; }
    }

    public static Coroutine LoadItem(MonoBehaviour caller, string strModel, DelegateItemLoaded func, ModelType eType)
    {
        ItemLoadData data = Instance.GetItemLoadData();
        data.caller = caller;
        if (caller == null)
        {
            data.caller = Instance; // disable start
        }
        data.strModelID = strModel;
        data.eModelType = eType;
        data.func = func;
        data.state = LoadState.Queue;
        
        return Instance._LoadItem(data);
    }

    /// <summary>
    /// Same dispatch rules as _LoadIcon, except the mode comes from m_eItemMode for every item.
    /// </summary>
    private Coroutine _LoadItem(ItemLoadData data)
    {
        if (D.L) Debug.Log("_LoadItem: " + data.strModelID + ", " + data.eModelType);

        if (!bInitialized || !bDataLoaded)
        {
            listItemReadyQueue.Add(data);
            return null;
        }

        if(m_eItemMode != Mode.Resource)
        {
            if (data.caller.gameObject.activeInHierarchy && listItemLoadQueue.Count < COROUTINE_MAX)
            {
                listItemLoadQueue.Add(data);
                return data.caller.StartCoroutine(LoadItemAfter(data));
            }
            else
            {
                listItemReadyQueue.Add(data);
                return null;
            }
        }
        else
        {
            LoadItemFromResource(data);
            return null;
        }
    }

    /// <summary>
    /// As with icons, the wait loop passes at once on the paths that start this, and a cancel is
    /// seen only before the bundle load begins.
    /// </summary>
    IEnumerator LoadItemAfter(ItemLoadData data)
    {
        ItemLoadResult result = new ItemLoadResult();
        result.strModelID = data.strModelID;

        while (!bInitialized || !bDataLoaded)
        {
            yield return null;
        }

        if (data.state == LoadState.Cancel)
        {
            listItemLoadQueue.Remove(data);
            data.bIsUsing = false;
            yield break;
        }

        if (data.strModelID == string.Empty || data.strModelID == null)
        {
            data.state = LoadState.Done;
            result.go = null;
            data.func(result);

            listItemLoadQueue.Remove(data);
            data.bIsUsing = false;
            yield break;
        }

        data.state = LoadState.OnLoadBundle;
        
        if (D.L) Debug.Log("LoadItemAfter >>>>> " + data.strModelID);

        if (data.strModelID == string.Empty)
        {
            if (D.L) Debug.LogError("LoadItemAfter fail, data.strModelID is empty");
            result.go = null;
            data.func(result);

            listItemLoadQueue.Remove(data);
            data.bIsUsing = false;
            yield break;
        }

        // The first seven characters of the model id name the bundle: "Re_0001_01" gives
        // "Re_0001". An id shorter than seven characters makes Substring throw.
        string strPatch = data.strModelID.Substring(0, 7);
        // Once data is loaded, Patch mode returns the patch URL only if the file exists, else an
        // empty string; that empty string is replaced below with the default path URL.
        string url = GetPatchPath(strPatch, m_eItemMode);

        // default일 경우에 streamingassets내의 파일을 기본으로 로딩함.
        if (url == string.Empty && m_eItemMode == Mode.Patch)
        {
            url = GetPatchPath(strPatch, Mode.StreamingAsset);
        }

        // A failed bundle hands the request to LoadItemFromResource, which calls the delegate and
        // releases the request itself, hence the early return.
        AssetBundleManager.LoadAssetBundle(url, (AssetBundleLoadResult abResult) => {
            if (abResult.state == AssetBundleManager.LoadState.Loaded) // 2016-08-24 asset bundle patch event is fail. to check state.
            {
                Object o = UnityUtil.LoadAsset(abResult.ab, data.strModelID, typeof(GameObject));
                if (o == null)
                {
                    result.go = null;

                    if (D.L) Debug.LogError("LoadItemAfter fail. id=" + result.strModelID);
                }
                else
                {
                    result.go = Instantiate(o) as GameObject;
                    abResult.abRef.AttachPatchObject(result.go);

                    // Shader Recovery
                    UnityUtil.RecoveryShader(this, result.go);
                }

                data.state = LoadState.Done;
                listItemLoadQueue.Remove(data);
            }
            else
            {
                if (D.L) Debug.LogError("LoadItemAfter no patch file. id=" + result.strModelID);

                listItemLoadQueue.Remove(data);
                LoadItemFromResource(data);
                return;
            }

            data.func(result);

            data.bIsUsing = false;

        }, AssetBundleManager.LoadPriority.High);
    }

    /// <summary>
    /// The model type picks the Resources folder: Reel with "Re_0001_01" loads
    /// "Item/Reel/Prefabs/Re_0001_01". Invalid or an unlisted type returns a null result without
    /// loading.
    /// </summary>
    private void LoadItemFromResource(ItemLoadData data)
    {
        ItemLoadResult result = new ItemLoadResult();
        result.strModelID = data.strModelID;
        
        string udtPath = data.strModelID;
        if (data.eModelType == ModelType.Rod)
        {
            udtPath = string.Format("Item/Rod/Prefabs/{0}", udtPath);
        }
        else if (data.eModelType == ModelType.Reel)
        {
            udtPath = string.Format("Item/Reel/Prefabs/{0}", udtPath);
        }
        else if (data.eModelType == ModelType.Lure)
        {
            udtPath = string.Format("Item/Lure/Prefabs/{0}", udtPath);
        }
        else
        {
            if (D.L) Debug.LogError("LoadItemFromResource invalid ModelType. '" + data.strModelID + "' " + data.eModelType);
            result.go = null;
            data.func(result);
            data.bIsUsing = false;
            return;
        }

        if (D.L) Debug.LogError("LoadItemFromResource >>>>> " + udtPath);
        Object o = Resources.Load(udtPath);
        if (o == null)
        {
            if (D.L) Debug.LogError("LoadItemFromResource load fail: " + data.strModelID);
            result.go = null;
        }
        else
        {
            result.go = Instantiate(o) as GameObject;
        }

        data.func(result);
        data.bIsUsing = false;
    }

    /// <summary>
    /// Same pooling rules as GetIconLoadData: the first free object or a new one, reset, in use,
    /// and in Cancel until LoadItem sets Queue.
    /// </summary>
    private ItemLoadData GetItemLoadData()
    {
        ItemLoadData data = null;

        for (int i = 0; i < listItemLoadDataPool.Count; i++)
        {
            if (!listItemLoadDataPool[i].bIsUsing)
            {
                data = listItemLoadDataPool[i];
                data.bIsUsing = true;
                break;
            }
        }

        if (data == null)
        {
            data = new ItemLoadData();
            listItemLoadDataPool.Add(data);
            data.bIsUsing = true;
        }

        data.caller = null;
        data.strModelID = string.Empty;
        data.eModelType = ModelType.Invalid;
        data.func = new DelegateItemLoaded((ItemLoadResult a) => { ; });
        data.state = LoadState.Cancel;
        
        return data;
    }

    /// <summary>
    /// Same rules as CancelLoadIcon, applied to item requests.
    /// </summary>
    public static void CancelLoadItem(MonoBehaviour caller)
    {
        if (s_instance == null)
            return;

        foreach (ItemLoadData a in Instance.listItemReadyQueue)
        {
            if (a.caller == caller)
            {
                a.state = LoadState.Cancel;
            }
        }
        foreach (ItemLoadData a in Instance.listItemLoadQueue)
        {
            if (a.caller == caller)
            {
                a.state = LoadState.Cancel;
            }
        }
    }
    #endregion // Load Item

    public Mode ItemLoadMode { get{return m_eItemMode;} }

    // This is Singleton. Destroy anytime.
    private void OnDisable()
    {
        // No destroy, because in Patch mode loading progress.
        s_instance = null;
    }

    /// <summary>
    /// Draining every frame is what starts queued requests once a coroutine slot frees or a caller
    /// becomes active. The reel button is retried while its shared request is still waiting in
    /// Queue.
    /// </summary>
    private void Update()
    {
        if (bInitialized && bDataLoaded)
        {
            ProcessReadyQueue();
        }

        if (reelBtnData != null && reelBtnData.bIsUsing && reelBtnData.state == LoadState.Queue)
        {
            _LoadReelBtn(reelBtnData);
        }
    }

    /// <summary>
    /// Let ProcessReadyQueueSub take the icon or item coroutine and Resources loader as parameters.
    /// </summary>
    private delegate IEnumerator DelegateLoadAfter<T>(T data);
    private delegate void DelegateLoadFromResource<T>(T data);
    
    /// <summary>
    /// Every access loads and instantiates a new copy, which the receiving delegate then owns.
    /// </summary>
    private GameObject DefaultIconObj
    {
        get
        {
            Object o = Resources.Load("Item/ShopV4Icon/Ie_plus");
            _DefaultIconObj = Instantiate(o) as GameObject;

            return _DefaultIconObj;
        }
    }

    #region Local utility functions
    private static string GetPathRemoveFileHead(string path)
    {
        if (path.IndexOf("file:///") == 0)
        {
            return path.Substring(8);
        }
        return path;
    }

    /// <summary>
    /// Null or empty input gives null; otherwise the file name without folder or extension.
    /// </summary>
    public string GetPatchFileName(string url)
    {
        if (url == null || url.Length == 0)
            return null;

        return Path.GetFileNameWithoutExtension(url);
    }

    /// <summary>
    /// Before data loads the mode is ignored: the patch URL if the file exists, else the default
    /// path URL. After that, Patch gives the patch URL or an empty string, StreamingAsset always
    /// gives the default path URL, and Resource gives an empty string.
    /// </summary>
    public string GetPatchPath(string patchName, Mode eMode = Mode.Resource)
    {
        if (!bDataLoaded || eMode == Mode.Patch)
        {
            string url = PatchInfo.WWWFilePatchByName(patchName);
            string local = GetPathRemoveFileHead(url);

            if (D.L) Debug.Log("GetPatchPath: check, local=" + local);
            if (File.Exists(local))
            {
                return url;
            }
            if (D.L) Debug.LogError("GetPatchPath file not exists, path=" + url);
        }

        if (!bDataLoaded || eMode == Mode.StreamingAsset)
        {
            string url2 = PatchInfo.WWWFileDefaultPath + "/Item/" + patchName + ".unity3d";

            if (D.L) Debug.Log("GetPatchPath return, path=" + url2);
            return url2;
        }

        return string.Empty;
    }

    /// <summary>
    /// Patch-file lookup only, with the same existence check whether or not data has loaded; an
    /// empty string when the file is missing.
    /// </summary>
    public string GetPatchPath2(string patchName)
    {
        string url = PatchInfo.WWWFilePatchByName(patchName);
        string local = GetPathRemoveFileHead(url);

        if (D.L) Debug.Log("GetPatchPath: check, local=" + local);
        if (File.Exists(local))
        {
            return url;
        }
        if (D.L) Debug.LogError("GetPatchPath2 file not exists, path=" + url);

        return string.Empty;
    }

    #endregion // Local utility functions

    #region ============================================================= Inner class / Enum / Result data

    public delegate void DelegateIconLoaded(IconLoadResult result);
    public delegate void DelegateReelBtnLoaded(ReelBtnLoadResult result);
    public delegate void DelegateItemLoaded(ItemLoadResult result);

    /// <summary>
    /// Lets ProcessReadyQueueSub handle icon and item requests through one generic routine.
    /// </summary>
    private interface ILoadData
    {
        MonoBehaviour GetCaller();
        LoadState GetState();
        Mode GetMode();
        bool IsIcon();
        void ReturnData();
    }

    #endregion

    /// <summary>
    /// Icons are dispatched before items, each with its own ready queue, load queue and coroutine
    /// cap.
    /// </summary>
    private void ProcessReadyQueue()
    {
        ProcessReadyQueueSub(ref listIconReadyQueue, listIconLoadQueue, LoadIconAfter, LoadIconFromResource);
        ProcessReadyQueueSub(ref listItemReadyQueue, listItemLoadQueue, LoadItemAfter, LoadItemFromResource);
    }

    /// <summary>
    /// Walks the ready queue once. Queue-state requests either load from Resources at once, are
    /// released when their caller is gone, start a coroutine when the caller is active and a slot
    /// is free, or stay waiting; entries in any other state are dropped. The load queue grows
    /// inside the loop, so the cap holds within a single pass.
    /// </summary>
    private void ProcessReadyQueueSub<T>(
        ref List<T> readyQueue, List<T> loadQueue, 
        DelegateLoadAfter<T> delLoadAfter, DelegateLoadFromResource<T> delLoadResource)
        where T: ILoadData
    {
        if (readyQueue == null)
            return;

        if (readyQueue.Count > 0)
        {
            List<T> listRemain = new List<T>();

            for (int i = 0; i < readyQueue.Count; i++)
            {
                T data = readyQueue[i];
                ILoadData iData = data;

                if (iData.GetState() == LoadState.Queue)
                {
                    if (iData.GetMode() != Mode.Resource)
                    {
                        if (iData.GetCaller() == null)
                        {
                            if (D.L) Debug.LogError("iData.GetCaller() == null");
                            iData.ReturnData();
                        }
                        else if (iData.GetCaller().gameObject.activeInHierarchy &&
                            loadQueue.Count < COROUTINE_MAX)
                        {
                            loadQueue.Add(data);
                            iData.GetCaller().StartCoroutine(delLoadAfter(data));
                        }
                        else
                        {
                            listRemain.Add(data);
                        }
                    }
                    else
                    {
                        delLoadResource(data);
                    }
                }
            }

            // The queue is passed by ref so it can be swapped for the list of survivors.
            readyQueue.Clear();
            readyQueue = listRemain;
        }
    }
}
