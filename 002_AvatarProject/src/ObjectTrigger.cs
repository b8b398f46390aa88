/*
 * Forwards Unity trigger enter and exit messages for this object's collider to assignable
 * callbacks, passing the other collider's transform. Callbacks that are unassigned are skipped.
 */
using UnityEngine;
using System;

public class ObjectTrigger : MonoBehaviour {

    public Action<Transform> OnEnter;
    public Action<Transform> OnExit;

    void OnTriggerEnter(Collider other)
    {
        if (OnEnter != null)
        {
            OnEnter(other.transform);
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        if (OnExit != null)
        {
            OnExit(other.transform);
        }
    }
}
