/*
 * Keeps named state machines in one dictionary and drives them. CreateFSM builds and initialises
 * an FSMSystem under a unique name, Update forwards each tick to every registered machine, and
 * DestroyFSM, Clear or Reset tear machines down. The generic overloads turn a type into its full
 * name and reuse the string-keyed lookup, so a machine created under GetType().FullName can later
 * be found by type. Clear and Reset behave identically: both destroy every machine and empty the
 * registry.
 */
using System.Collections.Generic;

namespace AvatarProject
{
    /// <summary>
    /// 有限状态机管理器
    /// </summary>
    public sealed class FSMManager : IManager
    {
        /// <summary>
        /// Maps a machine name to its FSMSystem; names are unique because CreateFSM refuses
        /// duplicates.
        /// </summary>
        private readonly Dictionary<string, FSMSystem> mFsmsDict;

        public FSMManager()
        {
            mFsmsDict = new Dictionary<string, FSMSystem>();
        }

        /// <summary>
        /// 有限状态机数量
        /// </summary>
        public int Count
        {
            get
            {
                return mFsmsDict.Count;
            }
        }
        
        public void Update()
        {
            // Each machine's Update only calls OnUpdate on its current state, so machines that
            // have not been started do nothing here.
            if (mFsmsDict.Count > 0)
            {
                var fsms = mFsmsDict.GetEnumerator();
                while (fsms.MoveNext())
                {
                    fsms.Current.Value.Update();
                }
            }
        }
        
        public void Clear()
        {
            SelfStop();
        }
        
        public void Reset()
        {
            SelfStop();
        }

        public void Init()
        {
            
        }

        public void LatedUpdate()
        {
            
        }
        
        /// <summary>
        /// 是否存在有限状态机
        /// </summary>
        /// <typeparam name="T">泛型</typeparam>
        /// <returns>是否存在有限状态机</returns>
        public bool IsExist<T>() where T : class
        {
            return IsExist(typeof(T).FullName);
        }

        /// <summary>
        /// 是否存在有限状态机
        /// </summary>
        /// <param name="name">有限状态机名字</param>
        /// <returns>是否存在有限状态机</returns>
        public bool IsExist(string name)
        {
            return mFsmsDict.ContainsKey(name);
        }

        /// <summary>
        /// 是否存在有限状态机
        /// </summary>
        /// <param name="fsm">有限状态机</param>
        /// <returns>是否存在有限状态机</returns>
        public bool IsExist(FSMSystem fsm)
        {
            // Matches by name only, so a different FSMSystem instance with the same Name also
            // counts as existing.
            return IsExist(fsm.Name);
        }

        /// <summary>
        /// 获取有限状态机
        /// </summary>
        /// <typeparam name="T">泛型</typeparam>
        /// <returns>要获取的有限状态机</returns>
        public FSMSystem GetFSM<T>()
        {
            return GetFSM(typeof(T).FullName);
        }
        
        /// <summary>
        /// 获取有限状态机
        /// </summary>
        /// <param name="name">有限状态机名字</param>
        /// <returns>要获取的有限状态机</returns>
        public FSMSystem GetFSM(string name)
        {
            FSMSystem fsm = null;
            // Returns null rather than throwing when no machine has this name.
            if (mFsmsDict.TryGetValue(name, out fsm))
            {
                return fsm;
            }
            return null;
        }
        
        /// <summary>
        /// 创建有限状态机
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="states">状态</param>
        /// <returns>有限状态机</returns>
        public FSMSystem CreateFSM(string name, params FSMState[] states)
        {
            // A duplicate name is rejected with an error log and a null result, and the existing
            // machine is left untouched, so callers must handle null.
            if (mFsmsDict.ContainsKey(name))
            {
                DebugHelper.LogError($"Already exist FSM '{name}'.");
                return null;
            }
            
            FSMSystem fsm = new FSMSystem();
            // Init runs each state's OnInit before the machine is registered; the machine is not
            // started here.
            fsm.Init(name, states);
            mFsmsDict.Add(name, fsm);
            return fsm;
        }
        
        /// <summary>
        /// 销毁有限状态机
        /// </summary>
        /// <typeparam name="T">泛型</typeparam>
        /// <returns>是否销毁成功</returns>
        public bool DestroyFSM<T>() where T : class
        {
            return DestroyFSM(typeof(T).FullName);
        }
        
        /// <summary>
        /// 销毁有限状态机
        /// </summary>
        /// <param name="name">有限状态机名字</param>
        /// <returns>是否销毁成功</returns>
        public bool DestroyFSM(string name)
        {
            FSMSystem fsm = null;
            if (mFsmsDict.TryGetValue(name, out fsm))
            {
                // Destroy exits the current state and calls OnDestroy on every state before the
                // entry is removed, so Remove here returns true.
                fsm.Destroy();
                return mFsmsDict.Remove(name);
            }
            return false;
        }

       
        
        private void SelfStop()
        {
            // Destroys every machine first and clears the dictionary only after enumeration ends,
            // because removing entries mid-enumeration would invalidate the enumerator.
            var fsms = mFsmsDict.GetEnumerator();
            while (fsms.MoveNext())
            {
                fsms.Current.Value.Destroy();
            }
            mFsmsDict.Clear();
        }
       
    }
}
