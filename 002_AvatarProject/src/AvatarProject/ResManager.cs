/*
 * Resource load states, the load types Sync (1) and Async (2) with no zero member, and a change
 * handler callback.
 */
namespace AvatarProject
{
    using UnityEngine;

    public enum ELoadState { None, Waiting, Loading, Loaded, AllLoaded, LoadingAsset, Unload, Error }
    public enum ELoadType { Sync = 1, Async = 2 }
    
    public interface IChangeHandler
    {
        void OnChange(int type, int index, string itemName);
    }
}
