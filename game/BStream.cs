/*
 * Defines the packet layer. BVarInt encodes unsigned values up to 30 bits in one to four bytes,
 * and the top two bits of the first byte give the byte count. BProtocolBase is the base for every
 * packet: it declares binary and JSON read and write, and holds the return codes, action and
 * service constants, and the server error fields filled by SetCommonRes. BProtocolMaker maps
 * packet IDs to factories. Register<T> must run for a packet type before Make(pkid, stream) can
 * build and read it; an unknown ID or a failing Read yields null.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Text;
using UnityEngine;

#region Private Stream
public class BVarInt
{
    public static bool IsOverflow(int i)
    {
        return IsOverflow((uint)i);
    }
    public static bool IsOverflow(uint ui)
    {
        // Anything above 2^30-1 cannot be encoded. A negative int passed through the int overload
        // becomes a large uint and counts as overflow.
        return (BVarInt.Size30Bit < ui) ? true : false;
    }
    public static byte[] Set(int i)
    {
        return Set((uint)i);
    }
    /// <summary>
    /// Writes the value most significant byte first and tags the first byte with the length: 00 for
    /// one byte, 01 (0x40) for two, 10 (0x80) for three, 11 (0xC0) for four. For example, 300
    /// (0x012C) becomes 0x41 0x2C. v takes index 0 as the low byte, which is BitConverter's order
    /// on little-endian platforms.
    /// </summary>
    public static byte[] Set(uint i)
    {
        byte[] b = null;
        byte[] v = BitConverter.GetBytes(i);
        if (i <= BVarInt.MaxBit6)
        { // Byte
            b = new byte[1]{
                v[0]
            };
        }
        else if (i <= BVarInt.MaxBit14)
        {
            b = new byte[2] {
                (byte)(v[1] | BVarInt.MaskBit2),
                v[0]
            };
        }
        else if (i <= BVarInt.MaxBit22)
        {
            b = new byte[3] {
                (byte)(v[2] | BVarInt.MaskBit1),
                v[1],
                v[0]
            };
        }
        else if (i <= BVarInt.MaxBit30)
        {
            b = new byte[4] {
                (byte)(v[3] | BVarInt.MaskBit2 | BVarInt.MaskBit1),
                v[2],
                v[1],
                v[0]
            };
        }
        else
        {
            // Callers get null here instead of a truncated encoding.
            return null;  // 30bit 를 넘는 수
        }
        return b;
    }

    /// <summary>
    /// Decodes through the uint overload and casts the result. Any decodable value is at most
    /// 2^30-1, so it fits in an int.
    /// </summary>
    public static bool Get(byte[] m, int pos, out int size, out int varlen)
    {
        UInt32 v = 0;
        bool b = Get(m, pos, out v, out varlen);
        size = (int)v;
        return b;
    }

    /// <summary>
    /// Returns false with size and varlen 0 for a null buffer or a pos past the end. It also
    /// returns false when fewer than varlen bytes remain from pos, with varlen already set.
    /// Decoding reverses Set: MaskBit6 strips the tag bits from the first byte and the bytes are
    /// placed low first. For example, 0x41 0x2C gives varlen 2 and size 300.
    /// </summary>
    public static bool Get(byte[] m, int pos, out UInt32 size, out int varlen)
    {
        size = 0;
        varlen = 0;
        if (m == null) return false;
        if (m.Length <= pos) return false;
        varlen = BVarInt.Len(m[pos]);
        if (m.Length < (pos + varlen)) return false;

        byte[] v = new byte[4];
        if (1 == varlen)
        {   //000000bb
            v[0] = m[pos];
        }
        else if (2 == varlen)
        {   // 00bbbbaa
            v[0] = m[pos + 1];
            v[1] = (byte)(m[pos] & BVarInt.MaskBit6);
        }
        else if (3 == varlen)
        {   // 0bbbbbaa
            v[0] = m[pos + 2];
            v[1] = m[pos + 1];
            v[2] = (byte)(m[pos] & BVarInt.MaskBit6);
        }
        else if (4 == varlen)
        {   // bbbbbbaa
            v[0] = m[pos + 3];
            v[1] = m[pos + 2];
            v[2] = m[pos + 1];
            v[3] = (byte)(m[pos] & BVarInt.MaskBit6);
        }
        else
        {
            return false;
        }
        size = BitConverter.ToUInt32(v, 0);
        return true;
    }

    public static int Len(byte m)
    {
        // The top two bits of the first byte, 0 to 3, plus one give the encoded length of 1 to 4
        // bytes.
        int l = ((m >> 6) + 1);
        return l;
    }

    /// <summary>
    /// Largest value that fits in one encoded byte; the next three constants are the limits for
    /// two, three and four bytes.
    /// </summary>
    const int MaxBit6 = 63; // (1 << 6) -1
    const int MaxBit14 = 16383; // (1 << 14) -1
    const int MaxBit22 = 4194303; // (1 << 22) -1
    const int MaxBit30 = 1073741823; // (1 << 30) -1
    const int Size30Bit = 1073741823; // (1 << 30) -1
    const byte MaskBit6 = 63; // (2^6)-1
    const byte MaskBit2 = 64; // 01000000
    const byte MaskBit1 = 128; // 10000000
}
#endregion
#region Base Protocol
/// <summary>
/// Subclasses supply the packet ID and both binary and JSON serialization. ReturnCode reports
/// RETURN_FAIL_NULL unless a subclass overrides it.
/// </summary>
public abstract class BProtocolBase
{
    public const int ERROR_ACTION_OPEN_MYBAG = 1;       //eErrorAction.OpenMybag 강화창 닫기 -> 마이백 열기
    public const int ERROR_ACTION_OPEN_PEARLBAG = 2;    //eErrorAction.OpenPearlBag 마이백 닫기 -> 강화창 닫기 -> 자수정 주머니 열기

    public const int RETURN_SUCCESS = 100;				// 성공시 100번 리턴  		
	public const int RETURN_FAIL_SESSION = 240;		// RF_SESSION/BF_SESSION값 오류(만료가 아닌 세션 방식의 문제 발생)/msg_session_fail	/login	/ 세션 방식 오류(클라이언트 세션 변조 시도)
	public const int RETURN_FAIL_SESSION_EXPIRE = 241;
	public const int RETURN_FAIL_TIMESTAMP = 250;	// 필수 파라미터 누락(client_tstp)/msg_server_error							/ 클라이언트 CST 시간(a_tstp)와 8시간(28,800초) 이상의 차이 시 서버리턴(시간 조작 시도)
	public const int RETURN_FAIL_FOUND_HACK = 251;	// 해킹 발견 및 처리 방식/msg_inform_hack												/ 편법이나 속임수(프로그램 코드)등으로 특수한 조작 발견시 서버 리턴
	public const int RETURN_FAIL_NULL = 200;  //NULL 값으로 전달됨.
	public const int RETURN_FAIL_MAINTENANCE = 201;  //서버 유지보수중.
	public const int RETURN_FAIL_BLOCKEDUSER = 317;  //블록처리된 계정.
	
    // ACTION
    public const string ACTION_BUY_ITEM = "BUY_ITEM";
    public const string ACTION_BUY_AQUA = "BUY_AQUA";
    public const string ACTION_BUY_AQUASLOT = "BUY_AQUASLOT";
    public const string ACTION_REFRESH_DAILYQUEST = "REFRESH_DAILYQUEST";	// daily 퀘스트 퀘스트 갱신(코인소모)
    public const string ACTION_BUY_ENERGY = "BUY_ENERGY";

    public const string ACTION_UPGRADE_ITEM = "UPGRADE_ITEM";
    public const string ACTION_UPGRADE_ITEM_TICKET = "UPGRADE_ITEM_TICKET";

    public const string ACTION_BUY_TICKET = "BUY_TICKET";	// 캐시로 구매
    public const string ACTION_BUY_INVENSLOT = "BUY_INVENSLOT";	// 캐시 슬롯확장
    public const string ACTION_BUY_SOCKET_INVENSLOT = "BUY_SOCKET_INVENSLOT";	// 캐시 슬롯확장
	
	public const string ACTION_REPAIR_ROD = "REPAIR_ROD"	;

	public const string ACTION_AQUATOUCH = "AQUATOUCH";
    public const string ACTION_RETRY = "RETRY";

    public const string ACTION_BUY_PACKAGE = "BUY_PACKAGE"; // 패키지구매
	public const string ACTION_RESET_RODOPTION = "RESET_RODOPTION"; // 낚시대 옵션 초기화
	public const string ACTION_RESET_RODOPTION_COUPON = "RESET_RODOPTION_COUPON";

	//socket
	public const string ACTION_SOCKET_UPGRADE = "SOCKET_UPGRADE";
	public const string ACTION_SOCKET_CLEAR = "SOCKET_CLEAR";
	public const string ACTION_SOCKET_SWAP = "SOCKET_SWAP";

    // SERVICE (지역 분류)
    public const string SERVICE_HUB = "H";              // hub
    public const string SERVICE_FACEBOOK = "F";         // facebook

	//SYNCFRIEND ACTION
	public const string SYNCFRIEND_ACTION_GET = "get";
	public const string SYNCFRIEND_ACTION_DETAIL = "detail";


	//BATTLEFIGHTING ACTION
	public const string BATTLEFIGHTING_ACTION_START = "start";
	public const string BATTLEFIGHTING_ACTION_LIVE = "live";

	//500원 짜리 미끼 뽑기	
	public const string BATTLETRY_ACTION_TRY = "try";
	public const string BATTLETRY_ACTION_REFRESH = "refresh";

	public const string CHECK_ACTION_RESUME = "resume";
	public const string CHECK_ACTION_PURCHASE_READY = "purchase_ready";

    /// <summary>
    /// Becomes true only through SetCrypt; BCryptList.Add calls SetCrypt on each item it receives.
    /// </summary>
    bool m_bCrypt = false; // 암호화 확인 변수

    string m_strErrorMsg;		// error msg
    int m_iErrorAction = 0;		// error action

    public abstract ushort PacketID();

    public abstract bool Write(BProtocolStreamWrite stream);

    // Stream
    public abstract bool Read(BProtocolStreamRead stream);

    // Http

    public abstract void Write(JSONObject json);

    // Http
    public abstract void Read(JSONObject json);


    /// <summary>
    /// Without an override, every packet reports RETURN_FAIL_NULL, so its IsReturnFail is true.
    /// </summary>
    public virtual int ReturnCode() { return RETURN_FAIL_NULL; }
    /// <summary>
    /// Any code other than RETURN_SUCCESS counts as failure, including the maintenance, session and
    /// blocked-user codes.
    /// </summary>
    public bool IsReturnFail { get { return (ReturnCode() == BProtocolBase.RETURN_SUCCESS) ? false : true; } }
    public bool IsReturn(int val) { return (ReturnCode() == val) ? true : false; }

    public bool IsCrypt { get { return m_bCrypt; } }

    public virtual void SetCrypt()
    {
        m_bCrypt = true;
    }

    public string ServerErrorMsg() { return m_strErrorMsg; }
    public int ServerErrorAction() { return m_iErrorAction; }

    /// <summary>
    /// Reads error_action only when error_msg is present. An empty message leaves the previous
    /// m_strErrorMsg in place. Neither field is cleared here, so values from an earlier response
    /// persist when a later response omits them.
    /// </summary>
    public void SetCommonRes(JSONObject jres)
    {
        if (jres.IsExists("error_msg") == true)
        {
            string strErrMsg = jres["error_msg"].safeStr;
            if (strErrMsg.Length > 0)
            {
                m_strErrorMsg = strErrMsg;
            }

            if (jres.IsExists("error_action") == true) //optional
            {
                m_iErrorAction = jres["error_action"].safeInt;
            }
        }
    }
}
#endregion

#region Preotocol Maker
// 메이커 StreamRead /JSONObject
public class BProtocolMaker
{
    private delegate BProtocolBase DelegateMake(BProtocolStreamRead sr);
    private static Dictionary<int, DelegateMake> m_dicMaker = null;

    // 메이커 등록
    public static void Register<T>()
        where T : BProtocolBase, new()
    {
        // Created lazily on the first registration. A Make call before any Register therefore
        // throws inside its try and returns null.
        if (m_dicMaker == null)
            m_dicMaker = new Dictionary<int, DelegateMake>();

        // This instance is built only to ask for its packet ID and is then discarded.
        T protocol = new T();
        int pkid = protocol.PacketID();
        DelegateMake func = new DelegateMake(Make<T>);
        // Dictionary.Add throws ArgumentException if two registered types report the same packet
        // ID.
        m_dicMaker.Add(pkid, func);
    }

    private static T Make<T>(BProtocolStreamRead sr) where T : BProtocolBase, new()
    {
        T protocol = new T();

        // PKID로 Error 확인용
        sr.m_error = string.Empty;
        // The stream's error field is cleared and the concrete type name recorded, so the stream
        // carries this packet's name while Read runs.
        sr.m_pkname = typeof(T).ToString();

        // A failed Read yields null instead of a partly filled packet.
        return protocol.Read(sr) ? protocol : null;
    }

    /// <summary>
    /// A missing ID throws KeyNotFoundException. That exception, and any exception thrown during
    /// Read, is caught, logged only when D.L is true, and turned into null.
    /// </summary>
    public static BProtocolBase Make(int pkid, BProtocolStreamRead sr)
    {
        try
        {
            DelegateMake func = m_dicMaker[pkid];
            return func(sr);
        }
        catch (Exception e)
        {
            if (D.L)
                Debug.LogError("BProtocolBase Make() pkid=" + pkid + ", msg=" + e.Message);
            else { }
        }

        return null;
    }    
}
#endregion
