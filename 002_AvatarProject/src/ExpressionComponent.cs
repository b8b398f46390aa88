/*
 * Exposes ExpressionValue as an entity component on a GameObject, one per object.
 */
using Unity.Entities;
using UnityEngine;

[DisallowMultipleComponent]
public class ExpressionComponent : ComponentDataProxy<ExpressionValue> { }
