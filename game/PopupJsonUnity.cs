using UnityEngine;
using System.Collections;
using System.IO;

public class PopupJsonUnity : PopupJsonObject
{
  public string m_url;
  public bool m_fail;
  public bool m_done;
  public string m_error;
  public string m_asset;       // _.skin3, _.mot3, _.cln3 등 번들 파일명
  public string m_name;        // 게임오브젝트의 이름
  public string m_path;
  public WrapMode m_wrap =  WrapMode.Once;
  public string m_ani;
  public bool m_wrap_change;
  public bool m_play_particle;
  /// <summary>
  /// Limit in real seconds on the download loop, checked once per frame; exceeding it fails the
  /// load.
  /// </summary>
  public float m_timeover_download = 5.0f;

  /// <summary>
  /// m_done turns true on both success and failure, so callers must check IsFail after IsDone.
  /// </summary>
  public override bool IsDone() { return m_done; }
  public override bool IsFail() { return m_fail; }

  IEnumerator Start()
  {
    if (m_url == null)
    {
      LoadFail("PopupJsonImage fail, url=null");
      yield break;
    }

    string fname = null;

    if (m_url.IndexOf("patch://") == 0)
    {
      fname = m_url.Substring(8);
      m_path = Application.persistentDataPath + "/patch50/" + fname;
      if (File.Exists(m_path) == false)
      {
        LoadFail("JsonImage." + name + ", patch file is not exists, path=" + m_path);
        yield break;
      }

      WWW web2 = new WWW("file:///" + m_path); // File:///...
      yield return web2;
      if (web2.error != null)
      {
        LoadFail("patch load fail: " + m_path + ", " + web2.error);
        yield break;
      }
      if (web2.assetBundle == null)
      {
        LoadFail("patch asset is null: " + m_path);
        yield break;
      }

      LoadSuccess(web2.assetBundle);
      yield break;
    }

    // The cache name is the text after the last slash, so ".../b/x.skin3" gives "x.skin3"; with no
    // slash, LastIndexOf returns -1 and the whole URL is used.
    int pos = m_url.LastIndexOf('/');
    fname = m_url.Substring(pos + 1);
    m_path = DynamicFontLoader.GetTempCacheFullPath(fname);

    WWW web;


    // A cached copy that loads is used as is, while one that errors or yields no bundle is deleted
    // and the code falls through to a fresh download.
    if (File.Exists(m_path))
    {
      web = new WWW("file:///" + m_path); // File:///...
      yield return web;
      if (web.error == null && web.assetBundle != null)
      {
        LoadSuccess(web.assetBundle);
        yield break;
      }
      // 실패한 경우, 캐쉬를 지워버리고, 계속 진행
      UnityUtil.SafeDeleteFile(m_path);

      if (D.L) Debug.LogError("exists file load fail, web error, " + web.error + ", " + m_path);
    }

    web = new WWW(m_url);

    float start = Time.realtimeSinceStartup;
    while (web.isDone == false)
    {
      yield return null;
      float elapse = Time.realtimeSinceStartup - start;
      if (elapse > m_timeover_download)
      {
        LoadFail("timeover, elapse=" + elapse);
        yield break;
      }
    }

    if (web.error != null)
    {
      LoadFail("download done, " + m_url + ", web.error=" + web.error);
      yield break;
    }

    if (web.assetBundle == null)
    {
      LoadFail("download done, asset is null, " + m_url);
      yield break;
    }

    // The cache is written only after the bundle has been checked, so a failed download is never
    // cached.
    UnityUtil.SafeWriteFile(m_path, web.bytes);

    LoadSuccess(web.assetBundle);
  }

  void LoadFail(string error)
  {
    if (D.L) Debug.LogError("LoadFail: error=" + error + ", url=" + m_url + ", asset=" + m_asset);

    m_error = error;
    m_done = true;
    m_fail = true;
  }

  void LoadSuccess(AssetBundle asset)
  {
    string av = string.Empty;

    // m_asset names the object inside the bundle, and it must be a GameObject.
    Object assertObj = UnityUtil.LoadAsset(asset, m_asset, typeof(GameObject));
    if (assertObj == null)
    {
      LoadFail("Object load fail, asset=" + m_asset + ", all=" + av);
      return;
    }

    GameObject copy = Instantiate(assertObj) as GameObject;
    if (copy == null)
    {
      LoadFail("GameObject Instantiate fail, " + m_url + ", asset=" + m_asset + ", all=" + av);
      return;
    }

    // The instance takes m_name when one is given, otherwise the asset name.
    copy.name = (m_name != null ? m_name : m_asset);
    UnityUtil.RecoveryShader(this, copy);

    // 위치 초기화
    UnityUtil.SetLayerRecursively(copy.transform, gameObject.layer);
    // Layer, parent and a zeroed local transform make the copy render with this object's layer and
    // sit exactly at its origin.
    copy.transform.parent = this.transform;
    copy.transform.localPosition = Vector3.zero;
    copy.transform.localScale = Vector3.one;
    copy.transform.localRotation = Quaternion.Euler(0, 0, 0);

    // 에니매이션이 필요하다면 등록해준다.
    if (m_ani != null && m_ani.Length > 0)
    {
      // Every Animation under the copy plays m_ani, and its wrap mode is replaced only when
      // m_wrap_change is set.
      Animation[] anim = copy.transform.GetComponentsInChildren<Animation>();
      foreach (Animation a in anim)
      {
        if (m_wrap_change)
          a.wrapMode = m_wrap; // 지정해준 에니매이션 모드로 동작하게 한다.
        a.Play(m_ani);
      }
    }

    // 파티클은 있다면 무조건 동작하게 하자
    ParticleSystem[] particles = copy.transform.GetComponentsInChildren<ParticleSystem>();
    foreach (ParticleSystem ps in particles)
      ps.Play();

    // 어셋은 정상적을 읽었으므로... 문제되지는 않는다.
    asset.Unload(false);
    // The flags are set last, after Unload(false) frees the bundle while keeping the instantiated
    // copy, so pollers only see a finished object.
    m_done = true;
    m_fail = false;
  }
}
