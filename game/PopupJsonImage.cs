/*
 * Loads a texture for a JSON popup node, either from the patch folder or from a URL backed by a
 * local file cache, and shows it as a textured mesh. Start runs the load as a coroutine, and each
 * path ends in LoadSuccess or LoadFail, which set m_done. The wait loops in PopupJsonCamera and
 * PopupJsonPreload poll m_done through IsDone. JsonToShapeUpdate sets m_url for an "img"
 * component.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PopupJsonImage : PopupJsonObject
{
    public string m_url;
    public string m_error;
    public bool m_fail;
    public bool m_done;
    public string m_path;
    public float m_timeover_download = 5.0f;

    public override bool IsDone()
    {
        return m_done;
    }

    public override bool IsFail()
    {
        return m_fail;
    }

    /// <summary>
    /// A request counts as loaded only when it has no error, no asset bundle and a non-null
    /// texture.
    /// </summary>
    public static bool IsTextureLoaded(WWW web)
    {
        if(web == null)
        {
            return false;
        }

        if (web.error != null)
        {
            return false;
        }

        if (web.assetBundle != null)
        {
            return false;
        }

        if (web.texture == null)
        {
            return false;
        }

        return true;
    }

    IEnumerator Start()
    {
        if (m_url == null)
        {
            LoadFail("PopupJsonImage fail, url=null");
            yield break;
        }
        string fname = null;

        WWW web;

        if (m_url.IndexOf("patch://") == 0)
        {
            fname = m_url.Substring(8);
            m_path = Application.persistentDataPath + "/patch50/" + fname;
            if (File.Exists(m_path) == false)
            {
                LoadFail("JsonImage." + name + ", patch is not exists, fname=" + fname);
                yield break;
            }

            //local load
            web = new WWW("file:///" + m_path);
            yield return web;
            if (IsTextureLoaded(web) == true)
            {
                LoadSuccess(web.texture);
                yield break;
            }

            LoadFail("JsonImage." + name + ", patch load fail, error=" + web.error + ", path=" + m_path);
            yield break;
        }
        else
        {
            //client load
            int pos = m_url.LastIndexOf('/');
            // The cache name is the text after the last '/'. If there is no '/', LastIndexOf gives
            // -1 and the whole URL is used.
            fname = m_url.Substring(pos + 1);
            m_path = DynamicFontLoader.GetTempCacheFullPath(fname);

            // A cached file that does not load as a texture is deleted, and the code falls through
            // to a fresh download.
            if (File.Exists(m_path) == true)
            {
                //local load
                web = new WWW("file:///" + m_path);
                yield return web;
                if (IsTextureLoaded(web) == true)
                {
                    LoadSuccess(web.texture);
                    yield break;
                }
                //local error
                UnityUtil.SafeDeleteFile(m_path);
                if (D.L)
                    Debug.LogError("JsonImage." + name + ", file is not exture, error=" + web.error + ", m_path=" + m_path);
            }
            
            //donwload
            web = new WWW(m_url);
            float start = Time.realtimeSinceStartup;
            // The timeout is measured in real time, so Time.timeScale does not affect it. The load
            // fails once the elapsed time exceeds m_timeover_download, which is 5 seconds by
            // default.
            while (web.isDone == false)
            {
                yield return null;
                float elapse = Time.realtimeSinceStartup - start;
                if (elapse > m_timeover_download)
                {
                    LoadFail("JsonImage." + name + ", load timeover, elapse=" + elapse + ", m_path=" + m_path);
                    yield break;
                }
            }

            if (IsTextureLoaded(web) == true)
            {
                // Only a download that produced a texture is written to the cache, so a later load
                // can take the local branch.
                UnityUtil.SafeWriteFile(m_path, web.bytes);
                LoadSuccess(web.texture);
                yield break;
            }

            LoadFail("JsonImage." + name + ", download fail, error=" + web.error + ", m_path=" + m_path);
        }
    }

    void LoadFail(string error)
    {
        m_error = error;
        m_done = true;
        m_fail = true;
    }

    void LoadSuccess(Texture2D texture)
    {
        m_done = true;
        m_fail = false;

        GameObject go = gameObject;
        go.layer = UnityLayer.Show_NoInput;

        // On success, the object gets a MeshFilter, a MeshRenderer with a new material that uses
        // ui_fast_material's shader, and a SimpleImage.
        Mesh mesh = NpcImageLoader.CreateMeshCropSimple(texture);
        MeshFilter mesh_filter = go.AddComponent<MeshFilter>();
        mesh_filter.mesh = mesh;
        Material mat = Resources.Load("Material/ui_fast_material") as Material;
        Material mat2 = new Material(mat.shader);
        mat2.mainTexture = texture;
        MeshRenderer mesh_renderer = go.AddComponent<MeshRenderer>();
        mesh_renderer.material = mat2;

        SimpleImage simg = go.AddComponent<SimpleImage>();
        simg.SetMesh(mesh);
    }

    //PopupJsonImage
}
