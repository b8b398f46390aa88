/*
 * Draws an enum field marked with EnumLabelAttribute as a popup whose label has each percent sign
 * replaced by the current entry's name. Non-enum fields get a message instead, and fields without
 * a usable label fall back to the default field.
 */
using System;
using System.Reflection;
using UnityEditor;
using UnityEngine;

[CustomPropertyDrawer(typeof(EnumLabelAttribute))]
public class EnumLabelDrawer : PropertyDrawer {
    public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {
        if (property.propertyType != SerializedPropertyType.Enum) {
            EditorGUI.LabelField(position, label.text, "EnumLabelAttribute must use on Enum");
            return;
        }

        int index = property.enumValueIndex;
        var names = property.enumNames;
        // GetField with only a name finds public fields, so a non-public field returns early and
        // draws nothing.
        var fieldInfo = property.serializedObject.targetObject.GetType().GetField(property.name);
        if (null == fieldInfo) {
            return;
        }
        var attr = fieldInfo.GetCustomAttribute<EnumLabelAttribute>();
        var displayLabel = null == attr ? label.text : attr.label;
        if (string.IsNullOrEmpty(displayLabel)) {
            EditorGUI.PropertyField(position, property);
            return;
        }

        int tmpIdx;
        string name;
        if (index >=0 && names.Length > index) {
            tmpIdx = index;
            name = names[index] + " [" + Enum.ToObject(fieldInfo.FieldType, property.enumValueIndex) +"]";
        } else if (index + 1 >= 0 && names.Length > (index + 1)) {
            tmpIdx = index + 1;
            name = "Invalid Value[" + Enum.ToObject(fieldInfo.FieldType, property.enumValueIndex) + "]";
        } else {
            tmpIdx = 0;
            name = "None [" + Enum.ToObject(fieldInfo.FieldType, property.enumValueIndex) + "]";
        }
        displayLabel = displayLabel.Replace("%", name);
        index = EditorGUI.Popup(position, displayLabel, tmpIdx, property.enumDisplayNames);
        // Writes back only when the user picks a different entry, so an out-of-range stored value
        // stays untouched until changed.
        if (index != tmpIdx) {
            property.enumValueIndex = index;
        }
    }
}
