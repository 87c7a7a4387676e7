// Stand-in for the outside INI library Ayende.Configuration (no registry serves it): only what
// lecture and preference call. Keys before the first [section] are global values.
using System;
using System.Collections.Generic;
using System.IO;

namespace Ayende
{
	public class Configuration
	{
		// "" holds the global values; sections keep the order they were read or added in
		List<string> m_sections = new List<string>();
		Dictionary<string, List<KeyValuePair<string, string>>> m_values = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);

		public Configuration(TextReader reader)
		{
			string section = "";
			Section(section);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line[0] == ';' || line[0] == '#')
					continue;
				if (line[0] == '[' && line.EndsWith("]"))
				{
					section = line.Substring(1, line.Length - 2).Trim();
					Section(section);
					continue;
				}
				int eq = line.IndexOf('=');
				if (eq > 0)
					SetValue(section, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
			}
		}

		List<KeyValuePair<string, string>> Section(string section)
		{
			List<KeyValuePair<string, string>> list;
			if (!m_values.TryGetValue(section, out list))
			{
				list = new List<KeyValuePair<string, string>>();
				m_values[section] = list;
				m_sections.Add(section);
			}
			return list;
		}

		int Find(List<KeyValuePair<string, string>> list, string key)
		{
			for (int i = 0; i < list.Count; i++)
				if (string.Equals(list[i].Key, key, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
		}

		public string GetValue(string key)
		{
			return GetValue("", key);
		}

		public string GetValue(string section, string key)
		{
			List<KeyValuePair<string, string>> list;
			int i = -1;
			if (m_values.TryGetValue(section, out list))
				i = Find(list, key);
			if (i < 0)
				throw new Exceptions.ValueDoesntExistException(section, key);
			return list[i].Value;
		}

		public void SetValue(string key, string value)
		{
			SetValue("", key, value);
		}

		public void SetValue(string section, string key, string value)
		{
			List<KeyValuePair<string, string>> list = Section(section);
			int i = Find(list, key);
			if (i < 0)
				list.Add(new KeyValuePair<string, string>(key, value));
			else
				list[i] = new KeyValuePair<string, string>(key, value);
		}

		/// <summary>True when the section exists.</summary>
		public bool KeyExists(string section)
		{
			return section.Length > 0 && m_values.ContainsKey(section);
		}

		/// <summary>True when the global value exists.</summary>
		public bool ValueExists(string key)
		{
			return Find(m_values[""], key) >= 0;
		}

		public void Save(TextWriter writer)
		{
			foreach (string section in m_sections)
			{
				if (section.Length > 0)
					writer.WriteLine("[" + section + "]");
				foreach (KeyValuePair<string, string> kv in m_values[section])
					writer.WriteLine(kv.Key + "=" + kv.Value);
			}
			writer.Flush();
		}
	}
}

namespace Ayende.Exceptions
{
	public class ValueDoesntExistException : Exception
	{
		public ValueDoesntExistException(string section, string key)
			: base("No value '" + key + "'" + (section.Length > 0 ? " in section [" + section + "]" : ""))
		{
		}
	}
}
