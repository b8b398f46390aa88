/*
 * Turns two Unity transform hierarchies into a HandJsonModel. Each transform becomes a Figure
 * holding its name, its local position and its child Figures, in child order.
 */
using UnityEngine;

public class HandJsonExporter
{
    public static HandJsonModel ExportHands(Transform  left_hand, Transform right_hand)
    {
        var data = new HandJsonModel();
        data.leftHand = ExportHand(left_hand, 1);
        data.rightHand = ExportHand(right_hand, 1);
        return data;

    }

    public static Figure ExportHand(Transform tFigure, int depth)
    {
        // The local rotation of each visited transform is set to identity before it is read, so
        // exporting changes the scene itself.
        tFigure.localRotation = Quaternion.identity;
        Figure data = new Figure();
        data.name = tFigure.name;
        data.position = tFigure.localPosition;

        // Any axis within 0.0001 of zero is stored as exactly 0. For example, x = 0.00005 is
        // written as 0.
        if(Mathf.Abs(data.position.x) < 0.0001f)
        {
            data.position.x = 0;
        }

        if (Mathf.Abs(data.position.y) < 0.0001f)
        {
            data.position.y = 0;
        }

        if (Mathf.Abs(data.position.z) < 0.0001f)
        {
            data.position.z = 0;
        }
   
        if (tFigure.childCount > 0)
        {
            data.children = new Figure[tFigure.childCount];
            for (int i = 0; i < tFigure.childCount; i++)
            {
                data.children[i] = ExportHand(tFigure.GetChild(i), depth + 1);
            }
        }
        else
        {
            data.children = null;
        }

        return data;
    }
}
