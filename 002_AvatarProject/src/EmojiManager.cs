using System.Collections.Generic;
using FairyGUI;

/// <summary>
/// One shared table of emoji (code point to image) that text fields and inputs draw from:
/// InputField and TextField hand the table to the field.
/// </summary>
public class EmojiManager
{
    public static EmojiManager emojiManagers = new EmojiManager();

    public Dictionary<uint, Emoji> _emojis = new Dictionary<uint, Emoji>();

    public void InputField(GTextInput input)
    {
        if (input != null)
        {
            input.emojies = _emojis;
        }
    }

    public void TextField(GTextField field)
    {
        GRichTextField rich = field as GRichTextField;
        if (rich != null)
        {
            rich.emojies = _emojis;
        }
    }
}
