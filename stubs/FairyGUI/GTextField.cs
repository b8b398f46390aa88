// Stand-in for FairyGUI (text objects): GTextField, GRichTextField, GTextInput, TextFormat and Emoji. Text is kept, not
// drawn; focus and submit events fire when the code or a test calls them, and an input's focus opens the soft keyboard.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class TextFormat
    {
        public string font;
    }

    public class GTextField : GObject
    {
        TextFormat _textFormat = new TextFormat();

        public override string text
        {
            get { return _text ?? string.Empty; }
            set { _text = value; }
        }

        public Color color { get; set; } = Color.black;

        public AlignType align { get; set; }

        public VertAlignType verticalAlign { get; set; }

        public AutoSizeType autoSize { get; set; } = AutoSizeType.Both;

        public int maxWidth { get; set; }

        /// <summary>
        /// Number of lines of the text (its line breaks; nothing wraps without a font).
        /// </summary>
        public int linesNum
        {
            get { return text.Split('\n').Length; }
        }

        /// <summary>
        /// Applies template variables to the text; the text has none here.
        /// </summary>
        public void FlushVars()
        {
        }

        /// <summary>
        /// This fork's relayout of the shown text (emoji included); nothing to lay out without rendering.
        /// </summary>
        public void AdjustShow(int value)
        {
        }

        /// <summary>
        /// A copy of the format; changes apply when it is assigned back.
        /// </summary>
        public TextFormat textFormat
        {
            get { return new TextFormat { font = _textFormat.font }; }
            set { _textFormat = new TextFormat { font = value.font }; }
        }
    }

    /// <summary>
    /// An image a text shows in place of a character code (the url of its picture).
    /// </summary>
    public class Emoji
    {
        public string url;

        public Emoji(string url)
        {
            this.url = url;
        }
    }

    public class GRichTextField : GTextField
    {
        /// <summary>
        /// Character code to emoji table the text draws from.
        /// </summary>
        public Dictionary<uint, Emoji> emojies { get; set; }
    }

    /// <summary>
    /// The editable text behind a GTextInput; this fork adds an onSend event (the keyboard's send key).
    /// </summary>
    public class InputTextField : Container
    {
        public EventListener onSend { get { return GetListener("onSend"); } }
    }

    public class GTextInput : GTextField
    {
        public GTextInput()
        {
            // focus opens the device's soft keyboard, losing it closes it
            onFocusIn.AddInternal(_ => TouchScreenKeyboard.visible = true);
            onFocusOut.AddInternal(_ => TouchScreenKeyboard.visible = false);
        }

        internal override DisplayObject CreateDisplayObject()
        {
            return new InputTextField();
        }

        public InputTextField inputTextField
        {
            get { return (InputTextField)displayObject; }
        }

        public string promptText { get; set; }

        /// <summary>
        /// Character code to emoji table the input draws from.
        /// </summary>
        public Dictionary<uint, Emoji> emojies { get; set; }

        public EventListener onFocusIn { get { return GetListener("onFocusIn"); } }
        public EventListener onFocusOut { get { return GetListener("onFocusOut"); } }
        public EventListener onChanged { get { return GetListener("onChanged"); } }
    }
}
