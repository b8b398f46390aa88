/*
 * List item provider and renderer delegates, selection modes, child render orders and layout
 * types.
 */
namespace FairyGUI
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Maps an item index to a string for that item.
    /// </summary>
    public delegate string ListItemProvider(int index);
    public delegate void ListItemRenderer(int index, GObject item);

    public enum ListSelectionMode
    {
        Single,
        Multiple,
        Multiple_SingleClick,
        None
    }

    public enum ChildrenRenderOrder
    {
        Ascent,
        Descent,
        Arch
    }

    public enum ListLayoutType
    {
        SingleColumn,
        SingleRow,
        FlowHorizontal,
        FlowVertical,
        Pagination
    }
}
