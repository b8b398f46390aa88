/*
 * Wraps a scene GameObject used as a draggable handle bound to one bone, and turns touch callbacks
 * into events. A begin touch raises a record event with the handle's data type; each move raises a
 * drag event carrying the bone name and the move delta. Both event objects are reused across
 * calls, so OnBeginTouch has to run before OnTouchMove to set the name.
 */
using UnityEngine;

namespace AvatarProject
{
    public class GHandlePoint /// unity handlepoint 对象
    {
        public BoneData Bone;
        public BoneHandlePoint CommonData;
        public EModuleDataType DataType;
        bool mIsSelected = false;

        /// <summary>
        /// One event instance is allocated per handle and mutated on every touch, rather than
        /// allocating one per raise.
        /// </summary>
        PF_DragPointerEvent mEventArg = new PF_DragPointerEvent();
        PF_RecordDragEvent mRcdDragArgs = new PF_RecordDragEvent();

        public GHandlePoint(GameObject go)
        {
            gameObject = go;
        }

        public Transform transform
        {
            get {
                return gameObject.transform;
            }
        }
        public GameObject gameObject { get; private set; }

        public void SetActive(bool isActive)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(isActive);
            }
        }

        public void UpdatePos()
        {
            // Snaps the handle to the bone's current world position, so Bone must be assigned
            // first.
            transform.position = Bone.Bone.position;
        }
        public void Destroy()
        {
            GameObject.Destroy(gameObject);
        }

        public void OnBeginTouch(GameObject e)
        {
            mEventArg.Name = Bone.Name;
            mEventArg.EventID = eSimpleEventID.PitchFace_DragPoint;
            mRcdDragArgs.DataType = DataType;
            EventManager.instance.Raise(mRcdDragArgs);
        }
        public void OnTouchMove(Vector2 e)
        {
            // Only Delta changes per move; Name and EventID keep the values set in OnBeginTouch.
            mEventArg.Delta = e;
            EventManager.instance.Raise(mEventArg);
        }
        public void OnEndTouch(GameObject e)
        {

        }
    }
}
