/*
 * Stores a target transform through SetTarget and clears it through RemoveTarget. Each frame it
 * only checks whether a single touch is over FairyGUI UI and, if so, returns early.
 */
using UnityEngine;

public class CameraInputHelp : MonoBehaviour
{
    public float m_speed = 10;
    private Transform m_targetObj;
    private Transform m_transform;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touches.Length == 1)
        {
            if (FairyGUI.Stage.isTouchOnUI)
                return;
        }
    }

    public void SetTarget(GameObject target)
    {
        // The target must be non-null, since its transform is read right away.
        m_targetObj = target.transform;
    }

    public void RemoveTarget()
    {
        m_targetObj = null;
    }

    public void Move2TargetDis(float dis)
    {
    }

    public void Move2TargetAngle(Vector3 angle)
    {
    }

    public void Move2Back()
    {
    }
}
