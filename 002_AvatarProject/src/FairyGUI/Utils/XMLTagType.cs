/*
 * XML tag kinds from Start (0) to Instruction (5).
 */
namespace FairyGUI.Utils
{
    using System;

    public enum XMLTagType
    {
        Start,
        End,
        Void,
        CDATA,
        Comment,
        Instruction
    }
}
