/*
 * Drives the chat connection from Unity's main thread. ChatSocket works on callback threads and
 * only raises flags or queues raw chunks, which Update polls each frame. Update first reports a
 * close; then, while connected, it delivers a pending connect notice and passes each complete
 * packet from ChatPacketBuffer to the receive callback. Outgoing packets are built in one reused
 * MemoryStream in the order BeginPack, Pack methods, EndPack, SendPacket.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// netのFishing.Clientもどき
/// ※1パケット4096byte未満の使用のみ想定
/// </summary>

public class FishingChatClient : MonoBehaviour
{
	public const int MAX_BUFFER_SIZE = 4096; //1パケット最大サイズ
	private const int PACKET_LENGTH_SIZE = sizeof(UInt16); //パケットサイズ部分サイズ
	private const int PACKET_PROTOCOL_SIZE = sizeof(UInt16); //プロトコルサイズ
	private const int PACKET_HEADER_SIZE = PACKET_LENGTH_SIZE + PACKET_PROTOCOL_SIZE; //パケットヘッダサイズ(サイズ + プロトコル番号)
	//受信用バッファ
	private ChatPacketBuffer m_chat_buf = new ChatPacketBuffer();

	private ChatSocket m_sockChat;
	private BinaryWriter m_writer;
	private System.Action m_onConnected;
	private System.Action<byte[]> m_onRecved;
	/// <summary>
	/// Both flags are set from socket callback threads and cleared in Update; m_callbackConnected
	/// is written under m_lockConnectVal.
	/// </summary>
	private bool m_callbackClosed = false;
	private bool m_callbackConnected = false;
	private object m_lockConnectVal = new object();
	private bool m_isInited = false;

	public bool IsConnected { get { return m_sockChat.Connected; } }
	#region 初期化

	private void Awake()
	{
		Initialize();
	}

	private void Update()
	{
		// A close is acted on whatever the socket reports; the connect flag only while it is
		// connected.
		ProcClose();
		// While disconnected, connect notices and received chunks wait for a later frame.
		if( !IsConnected ){
			return;
		}
		
		if( m_callbackConnected ){
			SetCallbackConnected( false );
			// Each new connection starts with an empty reassembly buffer, so leftover partial
			// bytes are never joined to new data.
			m_chat_buf.Clear();
			ChatSocket.LogInfoFormat("m_onConnected");
			if( m_onConnected != null ){
				m_onConnected();
			}
		}

		ProcRecv();
	}
	private void ProcClose()
	{
		if(!m_callbackClosed){
			return;
		}
		m_callbackClosed = false;
		// If a new connection is already up, the close belonged to the old one and is not
		// reported.
		if( m_sockChat.Connected ){
			return;
		}
		ChatSocket.LogInfoFormat("FishingMessenger.Instance.Disconnected");
		FishingMessenger.Instance.Disconnected();
	}
	private void ProcRecv()
	{
		if( !m_sockChat.Connected )
		{
			return;
		}
		
		// Quick check without the lock; the list is drained under the lock below.
		if( m_sockChat.m_lock_recv_list.Count <= 0 ){
			return;
		}
		
		lock( m_sockChat.m_lock_recv_list ){
			// Chunks are moved out and the list is cleared under the lock, so decoding and
			// m_onRecved run without holding it.
			foreach(byte[] buf in m_sockChat.m_lock_recv_list){
				if(buf == null){
					continue;
				}
				m_chat_buf.Push(buf);
				ChatSocket.LogInfoFormat("push, recv_len={0}", buf.Length);
			}
			m_sockChat.m_lock_recv_list.Clear();
		}
		
		while( true ){
			byte[] buf = m_chat_buf.Pop();
			if( buf == null ){
				break;
			}
			ChatSocket.LogInfoFormat("pop, recv_len={0}", buf.Length);
			// Each body still starts with the two-byte protocol number; Pop removed only the
			// length prefix.
			m_onRecved( buf );

		}
	}

	public void Initialize()
	{
		// The guard lets an explicit call and Awake both run while creating only one socket and
		// writer.
		if(m_isInited){
			return;
		}
		m_isInited = true;
		// The socket callbacks only raise flags that Update reads, so connect and close handling
		// happens on the main thread.
		m_sockChat = new ChatSocket(()=>{ SetCallbackConnected(true); }, ()=>{ m_callbackClosed = true; } );
		m_writer = new BinaryWriter(new MemoryStream());

		MemoryStream ms = m_writer.BaseStream as MemoryStream;
		// Presizing to one packet's maximum avoids growth for normal packets.
		ms.Capacity = MAX_BUFFER_SIZE;
	}
	private void SetCallbackConnected( bool val )
	{
		lock( m_lockConnectVal ){
			m_callbackConnected = val;
		}
	}
	#endregion
	#region connect

	public void SetConnectCallback(Action callback)
	{
		m_onConnected = callback;
	}

	#endregion connect

	#region recv

	public void SetRecvCallback(Action<byte[]> callback)
	{
		m_onRecved = callback;
	}

	#endregion recv

	#region pack

	/// <summary>
	/// Resets the stream, then writes a zero-length placeholder and the protocol in network byte
	/// order; EndPack overwrites the placeholder. BeginPack, EndPack and SendPacket do nothing
	/// while disconnected, but the Pack methods write regardless.
	/// </summary>
	public void BeginPack(UInt16 protocol)
	{
		if( !IsConnected ){
			return;
		}
		MemoryStream ms = m_writer.BaseStream as MemoryStream;
		//ここでサイズと初回ポジションを初期化してるため
		//アプリケーション側で初回のヘッダを記述する必要はない
		ms.SetLength(0);
		m_writer.Seek(0, SeekOrigin.Begin);
		//とりあえず
		m_writer.Write((UInt16)0 );
		m_writer.Write(IPAddress.HostToNetworkOrder((Int16)protocol));
	}

	public void EndPack()
	{
		if( !IsConnected ){
			return;
		}
		MemoryStream ms = m_writer.BaseStream as MemoryStream;
		//置き換え
		m_writer.Seek(0, SeekOrigin.Begin);
		// The length is the whole stream including the four header bytes, matching
		// ChatPacketBuffer.Pop. Example: a header plus one Int32 gives 2 + 2 + 4 = 8.
		m_writer.Write(IPAddress.HostToNetworkOrder((Int16)ms.Length) );
	}

	public void SendPacket()
	{
		if( !IsConnected ){
			return;
		}

		MemoryStream ms = m_writer.BaseStream as MemoryStream;
		// GetBuffer returns the stream's internal array, which can be longer than the data, so
		// Send gets the real length and copies before the reset below.
		Byte[] buf = ms.GetBuffer();
		Int32 size = (Int32)ms.Length;

		m_sockChat.Send( buf, size );

		ms.SetLength(0);
		ms.Seek(0, SeekOrigin.Begin);
	}

	/// <summary>
	/// The Pack methods use BinaryWriter's little-endian encoding, unlike the network-order header
	/// fields.
	/// </summary>
	public void PackInt64(Int64 val)
	{
		m_writer.Write(val);
	}

	public void PackInt32(Int32 val)
	{
		m_writer.Write(val);
	}

	public void PackInt16(Int16 val)
	{
		m_writer.Write(val);
	}

	public void PackChar(Char val)
	{
		m_writer.Write(val);
	}

	public void PackChars(Char[] val)
	{
		m_writer.Write(val);
	}

	public void PackUInt64(UInt64 val)
	{
		m_writer.Write(val);
	}

	public void PackUInt16(UInt16 val)
	{
		m_writer.Write(val);
	}

	public void PackUInt32(UInt32 val)
	{
		m_writer.Write(val);
	}

	public void PackByte(Byte val)
	{
		m_writer.Write(val);
	}

	public void PackBytes(Byte[] val)
	{
		m_writer.Write(val);
	}

	#endregion pack

	#region misc

	public void Connect(string ip, int port)
	{
		if (D.L) {
			Debug.Log (">>>>>>>>>>>>>>>>>>>>>  ip : " + ip + " port  :" + port);
		}
		m_sockChat.Connect(ip, port);
	}

	public void ForcedDisconnect()
	{
		// Raises the close callback, so Update reports the disconnect on the next frame unless a
		// new connection is up by then.
		m_sockChat.Close();
	}

	#endregion misc
}
