/*
 * Wraps one asynchronous TCP chat connection. Connect starts a DNS lookup, OnDnsResolveCallback
 * opens the socket, and OnConnectCallback reports success and starts receiving. Each received
 * chunk is then copied into m_lock_recv_list for another thread to drain. That list object is also
 * the lock that Connect, Close, Send and the resolve and receive callbacks take around the socket
 * and the pending lookup. ChatPacketBuffer rebuilds whole packets from those raw chunks using a
 * two-byte length prefix that counts itself.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

public class ChatSocket
{
	private bool m_connected = false; //接続状態 //ぶっちゃけ未使用です
	//接続パラメーター
	private int m_port = 0;

	////ソケット
	private System.Net.Sockets.Socket m_socket = null;
	// The DNS resolution that Connect is waiting for, null when none is pending.
	private IAsyncResult m_resolve_ar = null;

	/// <summary>
	/// Raw received chunks in arrival order, each sized to exactly the bytes received. It is filled
	/// on socket callback threads and drained by FishingChatClient.ProcRecv. The object also serves
	/// as the lock for m_socket and m_resolve_ar.
	/// </summary>
	public List<byte[]> m_lock_recv_list = new List<byte[]>();
	/// <summary>
	/// Shared target of every BeginReceive. OnReceiveCallback copies data out of it before posting
	/// the next receive, because that receive writes into the same array.
	/// </summary>
	private byte[] m_recv_buf = new byte[ FishingChatClient.MAX_BUFFER_SIZE ];

	public bool Connected
	{
		get
		{
			// False while no socket exists, for example while the DNS lookup started by Connect is
			// still pending.
			return (m_socket == null) ? false : m_socket.Connected;
		}
	}
	private PopupDelegateAction m_funcOnConnect = ()=>{};
	private PopupDelegateAction m_funcOnClose = ()=>{};

	/// <summary>
	/// The callbacks may run on socket callback threads as well as on the thread that calls Close.
	/// </summary>
	public ChatSocket( PopupDelegateAction funcOnConnect, PopupDelegateAction funcOnClose )
	{
		m_funcOnConnect = funcOnConnect;
		m_funcOnClose = funcOnClose;
	}

	public static void LogInfoFormat( string msg, params object[] args )
	{
	}
	public static void LogErrorFormat( string msg, params object[] args )
	{
	}

		/// <summary>
		/// Drops queued received data and closes any existing socket directly, so m_funcOnClose is
		/// not raised for it. The new connection is made later by OnDnsResolveCallback. Storing the
		/// new IAsyncResult in m_resolve_ar causes an older lookup still in flight to be ignored
		/// when it completes.
		/// </summary>
		public void Connect(string ip, int port)
		{
		LogInfoFormat("Connect, {0}:{1}", ip, port);
		
		lock(m_lock_recv_list){
			//受信バッファクリア
			m_lock_recv_list.Clear();
			//ソケットを閉じる
			if( null != m_socket ){
				m_socket.Close();
				m_socket = null;
			}
			
			// Kept for OnDnsResolveCallback, which only receives this instance through AsyncState.
			m_port = port;
			//接続開始
			m_resolve_ar = System.Net.Dns.BeginResolve(ip, OnDnsResolveCallback, this);
		}
	}
	/// <summary>
	/// Clearing m_resolve_ar makes a pending lookup's callback return without creating a socket.
	/// m_funcOnClose fires only when a socket existed. C# locks are reentrant, so the resolve and
	/// receive callbacks can call this while already holding the lock.
	/// </summary>
	public void Close()
	{
		LogInfoFormat("close");
		
		lock(m_lock_recv_list){
			//受信バッファクリア
			m_lock_recv_list.Clear();
			//ソケットを閉じる
			m_resolve_ar = null;
			if( null == m_socket ){
				return;
			}
			
			m_socket.Close();
			m_socket = null;
			m_funcOnClose();
		}
	}
	/// <summary>
	/// Refuses a null buffer, a len above the buffer length, a missing socket or a disconnected
	/// one, returning without an exception or callback. Example: bin.Length 10 with len 12 is
	/// refused, while len 8 sends bytes 0 to 7.
	/// </summary>
	public void Send( byte[] bin, int len )
	{
		if( bin == null ){
			LogErrorFormat("Send error bin == null, len={0}", len);
			return;
		}
		
		if( bin.Length < len ){
			LogErrorFormat("Send error, bin.Length={0} < len={1}", bin.Length, len);
			return;
		}
		lock(m_lock_recv_list){
			//ソケットチェック
			if( null == m_socket ){
				LogErrorFormat( "Send error, m_socket == null), len={0}", len );
				return;
			}
			
			//切断中
			if( !m_socket.Connected ){
				LogErrorFormat( "Send error, !m_socket.Connected, len={0}", len );
				return;
			}

			// Copies into a private array because FishingChatClient.SendPacket resets its stream
			// right after this returns, while BeginSend may still be reading.
			Byte[] buf = new Byte[len];
			for(int i=0; i < len; i++ ){
				buf[i] = bin[i];
			}

			//送信開始
			m_socket.BeginSend( buf, 0, buf.Length, SocketFlags.None, OnSendCallback, this );

			LogInfoFormat( "Send: len={0}", buf.Length );
		}
	}
	
	/// <summary>
	/// Posts one receive into m_recv_buf. OnReceiveCallback calls this again after each non-empty
	/// chunk, keeping exactly one receive outstanding. An exception from BeginReceive closes the
	/// connection.
	/// </summary>
	private void TryReceive()
	{
		try {
			if( null == m_socket ){
				return;
			}
			m_socket.BeginReceive( m_recv_buf, 0, m_recv_buf.Length, SocketFlags.None, OnReceiveCallback, this );
			LogInfoFormat( "TryReceive" );
		} catch(System.Exception e){
			LogErrorFormat("TryReceive Exception: {0}", e);
			Close();
		}
	}
	/// <summary>
	/// Prefers the first IPv6 address in the lookup result. With none, it opens an IPv4 socket and
	/// connects by the resolved host name instead. The comparison with m_resolve_ar under the lock
	/// discards results that a later Connect or a Close has replaced.
	/// </summary>
	private static void OnDnsResolveCallback(IAsyncResult ar)
	{
		ChatSocket thisClass = (ChatSocket)ar.AsyncState;
		try {
			System.Net.IPHostEntry ipHostEntry = System.Net.Dns.EndResolve( ar );
			LogInfoFormat( "OnDnsResolveCallback: {0}, addr_count={1}", ipHostEntry.HostName, ipHostEntry.AddressList.Length );
			int index = 0;
			foreach(System.Net.IPAddress addr in ipHostEntry.AddressList){
				++index;
				LogInfoFormat( "OnDnsResolveCallback: addr{0}, {1}, {2}", index, addr, addr.AddressFamily );
			}
			IPAddress useAddr = null;
			foreach(System.Net.IPAddress addr in ipHostEntry.AddressList){
				if( addr.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6 ){
					continue;
				}
				useAddr = addr;
				break;
			}
			lock(thisClass.m_lock_recv_list){
				// A resolution superseded by a later Connect or Close is dropped.
				if( ar != thisClass.m_resolve_ar ){
					return;
				}
				if( null != useAddr ){
					LogInfoFormat( "OnDnsResolveCallback: use ipv6, {0}:{1}", useAddr, thisClass.m_port );
					thisClass.m_socket = new System.Net.Sockets.Socket( System.Net.Sockets.AddressFamily.InterNetworkV6, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
					thisClass.m_socket.BeginConnect( useAddr, thisClass.m_port, OnConnectCallback, thisClass );
				} else {
					LogInfoFormat( "OnDnsResolveCallback: use host name, {0}:{1}", useAddr, thisClass.m_port );
					thisClass.m_socket = new System.Net.Sockets.Socket( System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
					thisClass.m_socket.BeginConnect( ipHostEntry.HostName, thisClass.m_port, OnConnectCallback, thisClass );
				}
				// Reached only if BeginConnect did not throw. If it throws, m_resolve_ar still
				// equals ar and the handler below closes the new socket.
				thisClass.m_resolve_ar = null;
			}
			}catch(System.Exception e){
			LogErrorFormat( "OnDnsResolveCallback Exception: {0}", e );
			lock(thisClass.m_lock_recv_list){
				if( ar == thisClass.m_resolve_ar ){
					thisClass.m_resolve_ar = null;
					// With no socket, Close would return without raising m_funcOnClose, so the
					// failed lookup is reported here directly.
					if( null == thisClass.m_socket ){
						thisClass.m_funcOnClose();
					} else {
						thisClass.Close();
					}
				}
			}
		}
	}
	/// <summary>
	/// EndConnect throws on a failed connection, which closes the socket and raises m_funcOnClose.
	/// On success, m_funcOnConnect runs before TryReceive, so the connect notice comes before any
	/// data is queued.
	/// </summary>
	private static void OnConnectCallback(IAsyncResult ar)
	{
		ChatSocket thisClass = (ChatSocket)ar.AsyncState;
		try {
			thisClass.m_socket.EndConnect( ar );
			LogInfoFormat( "OnConnectCallback: {0}",thisClass.m_socket.RemoteEndPoint.ToString() );

			//接続成功
			thisClass.m_funcOnConnect();

			//受信すべく待機
			thisClass.TryReceive();
		} catch(System.Exception e){
			LogErrorFormat("ConnectCallback Exception: {0}", e);
			thisClass.Close();
		}
	}
	/// <summary>
	/// Only completes the send; a failed send closes the whole connection.
	/// </summary>
	private static void OnSendCallback(IAsyncResult ar)
	{
		ChatSocket thisClass = (ChatSocket)ar.AsyncState;
		try {
			int send_size = thisClass.m_socket.EndSend( ar );
			LogInfoFormat("OnSendCallback: send_size={0}", send_size );
		} catch(System.Exception e){
			LogErrorFormat("OnSendCallback Exception: {0}", e );
			thisClass.Close();
		}
	}
	/// <summary>
	/// Holds the list lock so a consumer never sees a half-added chunk. A positive size copies
	/// exactly recv_size bytes and posts the next receive. Zero bytes means the peer ended the
	/// stream, which closes the connection.
	/// </summary>
	private static void OnReceiveCallback(IAsyncResult ar)
	{
		ChatSocket thisClass = (ChatSocket)ar.AsyncState;
		lock(thisClass.m_lock_recv_list){
			try {
				int recv_size = thisClass.m_socket.EndReceive( ar );
				if( 0 < recv_size ){
					LogInfoFormat( "OnReceiveCallback: recv_size={0}", recv_size );
					//受信したのと同じバイト数で受信バッファを作る
					byte[] buf = new byte[recv_size];
					for(Int32 i=0; i < recv_size; ++i){
						buf[i] = thisClass.m_recv_buf[i];
					}
					thisClass.m_lock_recv_list.Add( buf );
					thisClass.TryReceive();
				} else {
					LogInfoFormat( "OnReceiveCallback: recv_size=0, close" );
					thisClass.Close();
				}
				
			} catch(System.Exception e){
				LogErrorFormat( "OnReceiveCallback Exception: {0}", e );
				thisClass.Close();
			}
		}
	}
}
////////////
public class ChatPacketBuffer
{
	/// <summary>
	/// Bytes received but not yet returned as packets; the tail may be part of an unfinished
	/// packet.
	/// </summary>
	List<Byte> m_buf = new List<Byte>();
	byte[] m_size_buf = new byte[2];
	public ChatPacketBuffer()
	{
	}
	public void Clear()
	{
		m_buf.Clear();
	}
	public void Push(Byte[] buf)
	{
		for(int i=0; i < buf.Length; ++i ){
			m_buf.Add( buf[i] );
		}
	}
	/// <summary>
	/// Returns one packet body, or null when too few bytes have arrived, so callers loop until
	/// null. The first two bytes give the total length including themselves; on a little-endian
	/// host m_buf[0] is the high byte. Example: 00 06 AA BB CC DD gives size 6 and all_size 4,
	/// returns AA BB CC DD and removes six bytes. A size below 2 cannot be parsed, so all buffered
	/// data is dropped.
	/// </summary>
	public Byte[] Pop()
	{
		//バイト数丁度よりも小さければ続きのデータを任せる
		if( m_buf.Count < 2 ){
			return null;
		}
		//先頭からバイトサイズ
		m_size_buf[0] = m_buf[1];
		m_size_buf[1] = m_buf[0];
		UInt16 size = System.BitConverter.ToUInt16(m_size_buf, 0 );
		//サイズ部分にも満たない長さは続きを解釈できないので破棄
		if( size < 2 ){
			m_buf.Clear();
			return null;
		}
		//バッファ長を減らす
		int all_size = size - 2;
		//バイトいないよ
		if( m_buf.Count < 2+all_size ){
			return null;
		}
		//記録するサイズ
		Byte[] v = new byte[all_size];
		for(int i=0; i < all_size; i++ ){
			v[i] = m_buf[2+i];
		}
		//取り出した分削る
		m_buf.RemoveRange( 0, all_size + 2 );

		return v;
	}
}
