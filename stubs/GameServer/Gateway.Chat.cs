// The gateway stand-in's chat apis.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		private void FishingReqChatServerInfo(Call c)
		{
			c.res["m2"] = "127.0.0.1";
			c.res["m3"] = m_chat_port;
			c.res["m4"] = 1;
			c.res["m5"] = (int)(c.user.user_uid % 100000);
		}
	}
}
