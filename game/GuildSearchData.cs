/*
 * Holds guild search criteria: camera type, zone, join rule, language code and keyword text.
 */
using UnityEngine;

public class GuildSearchData {
    public SearchFilterCameraType type;

    public int iZone    = 0;   // 지역
    public int iRule    = 0;   // 가입방식
    public int iLanguageCode = 0;   // 언어코드

    public string strSearchKeyword = string.Empty;  // 검색 키워드
   
}
