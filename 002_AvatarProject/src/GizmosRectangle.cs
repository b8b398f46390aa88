/*
 * Draws a hollow rectangle gizmo in the editor on the XZ plane, centred on currentTransform's
 * position and raised 0.5 on Y. OnDrawGizmos builds the four corners from length and width, turns
 * each by angle degrees around that centre through Rotate, then joins them with lines.
 */
using Google.Protobuf.WellKnownTypes;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 可视化工具，可以绘画出一个空心矩形，有大小，和旋转角度的属性
/// 这个工具用于 战吼区域的可视化，对军官的战斗预判体来说，是有一种挑战的
/// 因为 战吼区域不是简单的矩形
/// </summary>
class GizmosRectangle : MonoBehaviour
{
    public float length = 7f; //长
    public float width = 5f; // 宽
    public float angle = 26f;//旋转的角度 顺时针
    public Color m_Color = Color.green;

    public Transform currentTransform;
    void OnDrawGizmos()
    {
        // Falls back to this object's own transform, because Rotate reads currentTransform and it
        // must be set before the corners are built.
        if (currentTransform == null)
        {
            currentTransform = transform;
        }
        Color c = Gizmos.color;
        Gizmos.color = m_Color;
        // Corner X is offset by half the length and Z by half the width; the transform's own
        // rotation is not used, only angle.
        var up = Rotate(new Vector3(currentTransform.position.x + 0.5f * length, currentTransform.position.y + 0.5f, currentTransform.position.z + 0.5f * width));
        var down = Rotate(new Vector3(currentTransform.position.x + 0.5f * length, currentTransform.position.y + 0.5f, currentTransform.position.z - 0.5f * width));
        var left = Rotate(new Vector3(currentTransform.position.x - 0.5f * length, currentTransform.position.y + 0.5f, currentTransform.position.z + 0.5f * width));
        var right = Rotate(new Vector3(currentTransform.position.x - 0.5f * length, currentTransform.position.y + 0.5f, currentTransform.position.z - 0.5f * width));

        Gizmos.DrawLine(up, down);
        // Drawing up, down, right, left in this order traces the perimeter, so no line crosses the
        // inside.
        Gizmos.DrawLine(down, right);
        Gizmos.DrawLine(right, left);
        Gizmos.DrawLine(left, up);
        Gizmos.color = c;
    }

    /// <summary>
    /// 旋转
    /// 旋转公式如下
    /// x1=(x-x0)*cos(a) -(y-y0)*sin(a) + x0;
    /// y1=(x-x0)*sin(a) +(y-y0)*cos(a) + y0;
    /// a是角度，是弧度，需要把 传进来的 angle 转成 弧度
    /// x1,x0 都是 x 属性
    /// y1，y0 都是 z 属性
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    private Vector3 Rotate(Vector3 vector)
    {
        float a = Mathf.PI * angle / 180.0f;
        float cosa = Mathf.Cos(a);
        float sina = Mathf.Sin(a);
        // With angle 90, a corner one unit along +X from the centre gets cos 0 and sin 1 and lands
        // one unit along +Z.
        var y = (vector.x - currentTransform.position.x) * cosa - (vector.z - currentTransform.position.z) * sina + currentTransform.position.x;
        var c = (vector.x - currentTransform.position.x) * sina + (vector.z - currentTransform.position.z) * cosa + currentTransform.position.z;
        return new Vector3(y, vector.y, c);
    }
}
