// The gateway stand-in's option apis: the language and the game reset.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Gateway
	{
		partial class User
		{
			// the language the client last told (its "language" field: "EN", "KO", ...)
			public string language = string.Empty;
		}

		/// <summary>
		/// The language changed: the user's language is the one the request carries. The pages of the
		/// game's social networks go with it; this server keeps none.
		/// </summary>
		private void FishingReqChangeLanguage(Call c)
		{
			c.user.language = Str(c.req, "language");
			c.res["language"] = c.user.language;
			c.res["social_network_shoutcut_list"] = new JsonArray();
		}

		/// <summary>
		/// The game reset: the user starts again as a new user under the same user number (what it
		/// had, bought and did is dropped).
		/// </summary>
		private void FishingReqGameReset(Call c)
		{
			User fresh = new User();
			fresh.user_uid = c.user.user_uid;
			fresh.exp = m_start_exp;
			fresh.gold = m_start_gold;
			foreach (string sid in new List<string>(m_users.Keys))
			{
				if (m_users[sid] == c.user) m_users[sid] = fresh;
			}
			c.user = fresh;
		}
	}
}
