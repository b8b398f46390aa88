/*
 * Marks an enum field with a label string for the custom enum drawer.
 */
using System;

[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field)]
public class EnumLabelAttribute : UnityEngine.PropertyAttribute {
    public string label = "";
    public EnumLabelAttribute(string label) {
        this.label = label;
    }
}
