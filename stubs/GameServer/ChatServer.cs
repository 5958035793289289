// Stand-in for the game's chat server: the same TCP framing as FishingChatClient (a big-endian
// length that counts itself, a big-endian protocol number, the body), one room per chat group, and a
// chat message sent to a room is told to everyone in it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public class ChatServer
	{
		// A result of 1 (big-endian) is success to the client.
		static readonly int OK = IPAddress.HostToNetworkOrder(1);
		const ushort LOGIN_V2_REQ = 1017, LOGIN_V2_RES = 1018;
		const ushort PING_REQ = 1003, PING_RES = 1004;
		const ushort GROUP_CHANGE_REQ = 1005, GROUP_CHANGE_RES = 1006;
		const ushort USER_CHAT_REQ = 1007, USER_CHAT_RES = 1008, USER_CHAT_NOTIFY = 1010;
		const ushort USER_WIDE_CHAT_REQ = 1013, USER_WIDE_CHAT_RES = 1014;
		const ushort LANG_CODE_CHANGE_REQ = 1019, LANG_CODE_CHANGE_RES = 1020;
		const ushort GUILD_NUM_CHANGE_REQ = 1021, GUILD_NUM_CHANGE_RES = 1022;
		const ushort USER_GUILD_CHAT_REQ = 1023, USER_GUILD_CHAT_RES = 1024, USER_GUILD_CHAT_NOTIFY = 1026;
		const ushort USER_GUILD_CHAT_REQ_V2 = 1039, USER_GUILD_CHAT_RES_V2 = 1040;

		class Client
		{
			public NetworkStream stream;
			public long user_seq;
			public int group;
			public int lang;
			public int guild;
		}

		private readonly object m_lock = new object();
		private readonly List<Client> m_clients = new List<Client>();
		private long m_next_seq = 1;
		private TcpListener m_listener;

		public int Start(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
			return ((IPEndPoint)m_listener.LocalEndpoint).Port;
		}

		private void Accept()
		{
			while (true)
			{
				TcpClient tcp = m_listener.AcceptTcpClient();
				new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
			}
		}

		private void Serve(TcpClient tcp)
		{
			Client c = new Client();
			c.stream = tcp.GetStream();
			try
			{
				byte[] head = new byte[2];
				while (ReadFull(c.stream, head))
				{
					int size = (head[0] << 8) | head[1];
					if (size < 4) break;
					byte[] packet = new byte[size - 2];
					if (!ReadFull(c.stream, packet)) break;
					Handle(c, packet);
				}
			}
			catch (IOException) { }
			lock (m_lock) { m_clients.Remove(c); }
			tcp.Close();
		}

		private static bool ReadFull(Stream s, byte[] buf)
		{
			int got = 0;
			while (got < buf.Length)
			{
				int n = s.Read(buf, got, buf.Length - got);
				if (n <= 0) return false;
				got += n;
			}
			return true;
		}

		private void Handle(Client c, byte[] packet)
		{
			BinaryReader r = new BinaryReader(new MemoryStream(packet));
			ushort id = (ushort)IPAddress.NetworkToHostOrder(r.ReadInt16());
			switch (id)
			{
			case LOGIN_V2_REQ:
			{
				r.ReadInt32(); r.ReadInt64(); r.ReadInt32(); r.ReadInt32();
				int group = IPAddress.NetworkToHostOrder(r.ReadInt32());
				c.lang = IPAddress.NetworkToHostOrder(r.ReadInt32());
				c.guild = IPAddress.NetworkToHostOrder(r.ReadInt32());
				lock (m_lock)
				{
					c.user_seq = m_next_seq++;
					// Group 0 asks the server to pick one: the first room.
					c.group = group == 0 ? 1 : group;
					m_clients.Add(c);
				}
				Send(c, LOGIN_V2_RES, w => { w.Write(IPAddress.HostToNetworkOrder(c.user_seq)); w.Write(IPAddress.HostToNetworkOrder(c.group)); w.Write(IPAddress.HostToNetworkOrder(c.lang)); w.Write(IPAddress.HostToNetworkOrder(c.guild)); });
				break;
			}
			case PING_REQ:
			{
				r.ReadInt64(); r.ReadInt64();
				int ping = r.ReadInt32();
				Send(c, PING_RES, w => w.Write(ping));
				break;
			}
			case GROUP_CHANGE_REQ:
			{
				r.ReadInt64(); r.ReadInt64();
				c.group = IPAddress.NetworkToHostOrder(r.ReadInt32());
				Send(c, GROUP_CHANGE_RES, w => { w.Write(OK); w.Write(IPAddress.HostToNetworkOrder(c.group)); });
				break;
			}
			case LANG_CODE_CHANGE_REQ:
			{
				r.ReadInt64(); r.ReadInt64();
				c.lang = IPAddress.NetworkToHostOrder(r.ReadInt32());
				Send(c, LANG_CODE_CHANGE_RES, w => { w.Write(OK); w.Write(IPAddress.HostToNetworkOrder(c.lang)); w.Write(IPAddress.HostToNetworkOrder(c.group)); });
				break;
			}
			case GUILD_NUM_CHANGE_REQ:
			{
				r.ReadInt64(); r.ReadInt64();
				c.guild = IPAddress.NetworkToHostOrder(r.ReadInt32());
				Send(c, GUILD_NUM_CHANGE_RES, w => { w.Write(OK); w.Write(IPAddress.HostToNetworkOrder(c.guild)); });
				break;
			}
			case USER_CHAT_REQ:
			case USER_WIDE_CHAT_REQ:
			{
				r.ReadInt64(); r.ReadInt64();
				byte[] msg = ReadMsg(r);
				ushort res = id == USER_CHAT_REQ ? USER_CHAT_RES : USER_WIDE_CHAT_RES;
				Send(c, res, w => w.Write(OK));
				Tell(other => id == USER_WIDE_CHAT_REQ || other.group == c.group, USER_CHAT_NOTIFY, msg);
				break;
			}
			case USER_GUILD_CHAT_REQ:
			case USER_GUILD_CHAT_REQ_V2:
			{
				if (id == USER_GUILD_CHAT_REQ_V2) r.ReadInt32();
				r.ReadInt64(); r.ReadInt64();
				byte[] msg = ReadMsg(r);
				Send(c, id == USER_GUILD_CHAT_REQ ? USER_GUILD_CHAT_RES : USER_GUILD_CHAT_RES_V2, w => w.Write(OK));
				Tell(other => other.guild == c.guild, USER_GUILD_CHAT_NOTIFY, msg);
				break;
			}
			}
		}

		/// <summary>
		/// A message is a big-endian char count and that many (Base64) chars; it is passed on as
		/// it came.
		/// </summary>
		private static byte[] ReadMsg(BinaryReader r)
		{
			ushort len = (ushort)IPAddress.NetworkToHostOrder(r.ReadInt16());
			byte[] chars = r.ReadBytes(len);
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(IPAddress.HostToNetworkOrder((short)len));
			w.Write(chars);
			return ms.ToArray();
		}

		private void Tell(Func<Client, bool> to, ushort id, byte[] body)
		{
			List<Client> list;
			lock (m_lock) { list = m_clients.FindAll(x => to(x)); }
			foreach (Client other in list) Send(other, id, w => w.Write(body));
		}

		private static void Send(Client c, ushort id, Action<BinaryWriter> body)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write((short)0);
			w.Write(IPAddress.HostToNetworkOrder((short)id));
			body(w);
			byte[] frame = ms.ToArray();
			frame[0] = (byte)(frame.Length >> 8);
			frame[1] = (byte)frame.Length;
			lock (c) { c.stream.Write(frame, 0, frame.Length); }
		}
	}
}
