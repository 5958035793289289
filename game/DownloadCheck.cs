using UnityEngine;

public class DownloadCheck
{
    public WWW web;
    
    /// <summary>
    /// 요청이 실패 했는지 여부
    /// </summary>
    public bool is_fail;
    public string error;

    
    public DownloadCheck( string address )
    {
        // The request starts at construction; progress, text and bytes read from it live.
        web = new WWW( address );
    }

    /// <summary>
    /// 다운로드 진행률
    /// </summary>
    public float progress { get { return web.progress; } }
    
    /// <summary>
    /// 텍스트로 변환
    /// </summary>
    public string text { get { return web.text; } }
    
    /// <summary>
    /// 바이트 배열로 변환
    /// </summary>
    public byte[] bytes { get { return web.bytes; } }

    public string url { get { return web.url; } }
}
