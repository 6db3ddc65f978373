using System.Text;

/// <summary> String helpers. </summary>
public static class Stringx
{
	/// <summary> Turns the escapes \n, \t and \\ typed in a text field into the characters they stand for. </summary>
	public static string InterpretEscapeStrings(string s)
	{
		StringBuilder sb = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length)
			{
				char n = s[i + 1];
				if (n == 'n') { sb.Append('\n'); i++; continue; }
				if (n == 't') { sb.Append('\t'); i++; continue; }
				if (n == '\\') { sb.Append('\\'); i++; continue; }
			}
			sb.Append(c);
		}
		return sb.ToString();
	}
}
