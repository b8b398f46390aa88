using System.Text;

/// <summary>
/// Text helpers for labels.
/// </summary>
public static class StringUtility
{
    /// <summary>
    /// Breaks str into lines of at most lineLength characters (keeping its own line breaks) and
    /// keeps at most maxLines of them; a cut text ends with "...".
    /// </summary>
    public static string LimitStrLenByNewLine(string str, int maxLines, int lineLength)
    {
        if (string.IsNullOrEmpty(str) || maxLines <= 0 || lineLength <= 0)
        {
            return str;
        }
        var sb = new StringBuilder();
        int lines = 1;
        int col = 0;
        for (int i = 0; i < str.Length; i++)
        {
            char c = str[i];
            if (c == '\n' || col >= lineLength)
            {
                if (lines >= maxLines)
                {
                    sb.Append("...");
                    return sb.ToString();
                }
                sb.Append('\n');
                lines++;
                col = 0;
                if (c == '\n')
                {
                    continue;
                }
            }
            sb.Append(c);
            col++;
        }
        return sb.ToString();
    }
}
