/*
 * HTML element kinds, with LinkEnd last at 6.
 */
namespace FairyGUI.Utils
{
    using System;
    using UnityEngine;

    public enum HtmlElementType
    {
        Text,
        Link,
        Image,
        Input,
        Select,
        Object,
        LinkEnd
    }
}
