using System.Collections.Generic;
using UnityEngine;

namespace com.syderex.utils
{
	public class KMCSVReader
	{
		/// <summary>
		/// Reads the CSV TextAsset Resources/file_name into one dictionary per row, keyed by the
		/// header row's names. Empty lines are skipped.
		/// </summary>
		public static List<Dictionary<string, object>> Read(string file_name)
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			TextAsset data = Resources.Load(file_name) as TextAsset;
			string[] lines = data.text.Replace("\r", "").Split('\n');
			string[] header = lines[0].Split(',');
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim() == "") continue;
				string[] values = lines[i].Split(',');
				Dictionary<string, object> entry = new Dictionary<string, object>();
				for (int j = 0; j < header.Length && j < values.Length; j++)
				{
					entry[header[j].Trim()] = values[j].Trim();
				}
				list.Add(entry);
			}
			return list;
		}
	}
}
