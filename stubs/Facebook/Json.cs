// Stand-in for the Facebook SDK's MiniJSON: reads JSON text into dictionaries, lists, long, double, string, bool and null, and writes them back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				int i = 0;
				object value = Read(json, ref i);
				Skip(json, ref i);
				return i == json.Length ? value : null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Skip(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
			{
				i++;
			}
		}

		static void Expect(string s, ref int i, char c)
		{
			Skip(s, ref i);
			if (s[i++] != c)
			{
				throw new FormatException();
			}
		}

		static bool Next(string s, ref int i, char end)
		{
			Skip(s, ref i);
			char c = s[i++];
			if (c != end && c != ',')
			{
				throw new FormatException();
			}
			return c == ',';
		}

		static object Read(string s, ref int i)
		{
			Skip(s, ref i);
			char c = s[i];
			if (c == '{')
			{
				Dictionary<string, object> d = new Dictionary<string, object>();
				i++;
				Skip(s, ref i);
				if (s[i] == '}')
				{
					i++;
					return d;
				}
				do
				{
					Skip(s, ref i);
					string key = ReadString(s, ref i);
					Expect(s, ref i, ':');
					d[key] = Read(s, ref i);
				}
				while (Next(s, ref i, '}'));
				return d;
			}
			if (c == '[')
			{
				List<object> l = new List<object>();
				i++;
				Skip(s, ref i);
				if (s[i] == ']')
				{
					i++;
					return l;
				}
				do
				{
					l.Add(Read(s, ref i));
				}
				while (Next(s, ref i, ']'));
				return l;
			}
			if (c == '"')
			{
				return ReadString(s, ref i);
			}
			foreach (KeyValuePair<string, object> word in _words)
			{
				if (string.CompareOrdinal(s, i, word.Key, 0, word.Key.Length) == 0)
				{
					i += word.Key.Length;
					return word.Value;
				}
			}
			int start = i;
			while (i < s.Length && "+-.eE0123456789".IndexOf(s[i]) >= 0)
			{
				i++;
			}
			string n = s.Substring(start, i - start);
			long l64;
			if (long.TryParse(n, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l64))
			{
				return l64;
			}
			return double.Parse(n, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static readonly Dictionary<string, object> _words = new Dictionary<string, object> { { "true", true }, { "false", false }, { "null", null } };

		static string ReadString(string s, ref int i)
		{
			if (s[i++] != '"')
			{
				throw new FormatException();
			}
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				char c = s[i++];
				if (c == '"')
				{
					return sb.ToString();
				}
				if (c == '\\')
				{
					c = s[i++];
					int k = "bfnrt".IndexOf(c);
					if (c == 'u')
					{
						c = (char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber);
						i += 4;
					}
					else if (k >= 0)
					{
						c = "\b\f\n\r\t"[k];
					}
				}
				sb.Append(c);
			}
		}

		static void Write(StringBuilder sb, object o)
		{
			if (o == null)
			{
				sb.Append("null");
			}
			else if (o is bool)
			{
				sb.Append((bool)o ? "true" : "false");
			}
			else if (o is string || o is char || o is Enum)
			{
				sb.Append('"');
				foreach (char c in o.ToString())
				{
					int k = "\"\\\b\f\n\r\t".IndexOf(c);
					if (k >= 0)
					{
						sb.Append('\\').Append("\"\\bfnrt"[k]);
					}
					else if (c < ' ')
					{
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else
					{
						sb.Append(c);
					}
				}
				sb.Append('"');
			}
			else if (o is IDictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in (IDictionary)o)
				{
					sb.Append(first ? "" : ",");
					first = false;
					Write(sb, e.Key.ToString());
					sb.Append(':');
					Write(sb, e.Value);
				}
				sb.Append('}');
			}
			else if (o is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object e in (IEnumerable)o)
				{
					sb.Append(first ? "" : ",");
					first = false;
					Write(sb, e);
				}
				sb.Append(']');
			}
			else if (o is float || o is double || o is decimal)
			{
				sb.Append(Convert.ToDouble(o).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (o is IConvertible)
			{
				sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
			}
			else
			{
				Write(sb, o.ToString());
			}
		}
	}
}
