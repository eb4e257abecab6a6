// Stand-in for the JSONObject add-on: a JSON value (string, object with keys, array) that prints itself as JSON.
using System.Collections;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public ArrayList list;
	public ArrayList keys;
	public string str;

	public static JSONObject StringType(string val) { return new JSONObject { type = Type.STRING, str = val }; }

	public string print()
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	public override string ToString() { return print(); }

	void Print(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING: Quote(sb, str); break;
			case Type.OBJECT:
			case Type.ARRAY:
				bool obj = type == Type.OBJECT;
				sb.Append(obj ? '{' : '[');
				for (int i = 0; list != null && i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					if (obj) { Quote(sb, (string)keys[i]); sb.Append(':'); }
					if (list[i] is JSONObject j) j.Print(sb); else sb.Append("null");
				}
				sb.Append(obj ? '}' : ']');
				break;
			// NUMBER and BOOL values print as null in this stub, unlike the JSONObject add-on,
			// which writes the number or true/false.
			default: sb.Append("null"); break;
		}
	}

	static void Quote(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s ?? "")
		{
			if (c == '"' || c == '\\') sb.Append('\\').Append(c);
			else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
			else sb.Append(c);
		}
		sb.Append('"');
	}
}
