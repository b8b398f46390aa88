/*
 * Marker attribute with no data, usable as attributeType in ClassEnumerator scans.
 */
using System;

public class AutoRegisterAttribute : Attribute
{
    public AutoRegisterAttribute() {

    }
}
