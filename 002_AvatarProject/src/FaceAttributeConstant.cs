/*
 * Holds one constant setting 32 as the maximum attribute string length.
 */
using System;
using UnityEngine;

public class FaceAttributeConstant
{
    public const Int32 ST_MOBILE_MAX_ATTR_STRING_LEN = 32;
}
