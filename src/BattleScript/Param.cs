/*
 * Turns a skill script string into an ordered list of DetailScript objects, one per recognised
 * command, found by reflection with a per-name cache shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BattleCompute;

namespace BattleScript
{
	// A parsed skill script: commands joined by '&', each "Name:value,value,...", e.g.
	// "Attack:150%&AtkDown:20%,2". Name is a ScriptType; a command named after a BuffType without
	// its own script class becomes a Script_Buff. Unknown names are skipped.
	public class Param : IEnumerable<DetailScript>
	{
		/// <summary>
		/// Maps a command name to its Script_ class, or to null when none qualifies, so a failed
		/// lookup is not repeated; the lock guards it because it is static.
		/// </summary>
		static readonly Dictionary<string, Type> scriptTypes = new Dictionary<string, Type>();

		readonly List<DetailScript> list = new List<DetailScript>();

		public Param(string script)
		{
			if (string.IsNullOrEmpty(script))
				return;
			// Empty commands, from "&&" or a trailing '&', are dropped.
			foreach (string command in script.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int colon = command.IndexOf(':');
				// A command without a colon has no values. Example: " Attack:150%" gives name
				// "Attack" and values ["150%"]; only the name is trimmed.
				string name = (colon < 0 ? command : command.Substring(0, colon)).Trim();
				string[] values = colon < 0 ? new string[0] : command.Substring(colon + 1).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				DetailScript ds = Create(name);
				if (ds == null)
					continue;
				ds.SetDetail(values, false);
				list.Add(ds);
			}
		}

		static DetailScript Create(string name)
		{
			Type type;
			lock (scriptTypes)
			{
				if (!scriptTypes.TryGetValue(name, out type))
				{
					type = typeof(Param).Assembly.GetType("BattleScript.Script_" + name);
					// A class counts only if it is concrete, derives from DetailScript and has a
					// parameterless constructor; otherwise null is cached.
					if (type != null && (type.IsAbstract || !typeof(DetailScript).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null))
						type = null;
					scriptTypes[name] = type;
				}
			}
			if (type != null)
				return (DetailScript)Activator.CreateInstance(type);
			ScriptType st;
			BuffType bt;
			// The fallback needs the name to parse in both enums; Enum.TryParse without an
			// ignore-case flag is case-sensitive.
			if (Enum.TryParse(name, out st) && Enum.TryParse(name, out bt))
				return new Script_Buff(st, bt);
			return null;
		}

		public int Count { get { return list.Count; } }

		public IEnumerator<DetailScript> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
