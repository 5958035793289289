// The gateway stand-in's keeping: what it keeps from one start to the next (its users with all their
// fields, the guilds, the counters of uids, the hub's members signed in on a device) goes into a file,
// gateway.json, in the folder given (the game's data folder, beside its saves), written when a request
// changes it and read at the start. Kept are the gateway's and the hub's fields that are set while it
// runs: not the readonly ones (its settings and start times), not those [NonSerialized], not the game
// data it reads from its data folder (JsonNode).
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace GameServer
{
	public partial class Gateway
	{
		// What is written: one object whose members are the kept fields (named "Gateway.m_users", ...).
		class Kept
		{
		}

		[NonSerialized] private string m_keep_file;   // null: kept nowhere
		[NonSerialized] private string m_kept;   // the text last written
		[NonSerialized] private JsonSerializerOptions m_keep_options;

		/// <summary>
		/// Keeps this gateway (and its hub) in the folder's gateway.json: reads what it holds, if any.
		/// </summary>
		public void Keep(string folder)
		{
			lock (m_lock)
			{
				Directory.CreateDirectory(folder);
				m_keep_file = Path.Combine(folder, "gateway.json");
				DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
				resolver.Modifiers.Add(KeptFields);
				m_keep_options = new JsonSerializerOptions { TypeInfoResolver = resolver, IncludeFields = true, ReferenceHandler = ReferenceHandler.Preserve };
				if (!File.Exists(m_keep_file)) return;
				m_kept = File.ReadAllText(m_keep_file);
				JsonSerializer.Deserialize<Kept>(m_kept, m_keep_options);
			}
		}

		/// <summary>
		/// Writes what is kept, when it changed since it was last written.
		/// </summary>
		public void Save()
		{
			lock (m_lock)
			{
				if (m_keep_file == null) return;
				string text = JsonSerializer.Serialize(new Kept(), m_keep_options);
				if (text == m_kept) return;
				File.WriteAllText(m_keep_file, text);
				m_kept = text;
			}
		}

		// Kept's members: the kept fields of this gateway and its hub, read and set in place.
		private void KeptFields(JsonTypeInfo info)
		{
			if (info.Type != typeof(Kept)) return;
			foreach (object owner in new object[] { this, hub })
			{
				if (owner == null) continue;
				foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(JsonNode).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Hub)) continue;
					JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, owner.GetType().Name + "." + f.Name);
					p.Get = _ => f.GetValue(owner);
					p.Set = (_, v) => f.SetValue(owner, v);
					info.Properties.Add(p);
				}
			}
		}
	}
}
