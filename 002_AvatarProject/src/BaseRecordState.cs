/*
 * Base recorder state that keeps the RecorderStruct passed at construction and the REC_STATE it
 * was last started with, while its update and Stop hooks are empty virtuals for subclasses.
 * BlendShapCache pairs a uid with a blend shape index and weight.
 */
using UnityEngine;


public struct BlendShapCache {
    public string uid;
    public int index;//索引下标
    public int weight;//强度
    public BlendShapCache(string _uid, int _index, int _weight) {
        uid    = _uid;
        index  = _index;
        weight = _weight;
    }
}


public class BaseRecordState : IRecorderState {

    protected RecorderStruct mRecorderStruct;

    public BaseRecordState(RecorderStruct recorderStruct) {
        mRecorderStruct = recorderStruct;
    }

    /// <summary>
    /// Remains State_NONE until Start runs, and the base Stop leaves it unchanged.
    /// </summary>
    private REC_STATE mCurrentStateType = REC_STATE.State_NONE;

    public REC_STATE Global_REC_STATE {
        get {
            return mCurrentStateType;
        }
    }

    public virtual void FrameUpdate() {

    }

    public virtual void MonoUpdate() {

    }

    public virtual void MonoFrameUpdate() {

    }

    public virtual void MonoLatedUpdate() {

    }

    public virtual void Start(REC_STATE sta) {
        mCurrentStateType = sta;
    }

    public virtual void Stop() {

    }
}
