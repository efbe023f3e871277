// Stands in for Procurios' JSON decoder (Procurios.Public.JSON); the parsing is System.Text.Json's.
using System;
using System.Collections;
using System.Text.Json;

namespace Procurios.Public
{
	public static class JSON
	{
		/// <summary>Objects become Hashtable, arrays ArrayList, strings string, true/false bool, null null, and
		/// numbers boxed double — except whole numbers too big for double to print plainly (1e15 and up),
		/// which become long (or decimal beyond long). Invalid JSON gives null.</summary>
		public static object JsonDecode(string json)
		{
			if (json == null) return null;
			try
			{
				using (var doc = JsonDocument.Parse(json))
					return Convert(doc.RootElement);
			}
			catch (Exception ex) when (ex is JsonException || ex is FormatException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var table = new Hashtable();
					foreach (var p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
					return table;
				case JsonValueKind.Array:
					var list = new ArrayList();
					foreach (var item in e.EnumerateArray()) list.Add(Convert(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number:
					long l;
					decimal m;
					double d = e.GetDouble();
					if (Math.Abs(d) < 1e15 || d != Math.Floor(d)) return d;
					if (e.TryGetInt64(out l)) return l;
					if (e.TryGetDecimal(out m)) return decimal.Truncate(m);
					return d;
				default: return null;
			}
		}
	}
}
