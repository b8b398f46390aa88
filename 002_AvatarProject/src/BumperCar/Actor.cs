/*
 * Gives each bumper-car actor a proxy GameObject named after its id, with an ActorRigidbody and a
 * state controller on it, and parents the asynchronously loaded model, shadow and cloud effect
 * under that proxy. The position and Forward setters keep cached values and write them to the
 * proxy while it exists. Active and InActive switch movement, the cloud effect, the shadow
 * animation and the head label together. Die moves the state machine into DieState and fires
 * onDying, which starts dieEvent. Dispose fires onDie, and Release then returns every loaded
 * resource and destroys the proxy. Input commands are kept one per command type, and replaced or
 * cleared ones go back to ObjectPool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CyviRio;
using System;
using BumperCar;
using Google.Protobuf.WellKnownTypes;
using FairyGUI;
namespace BumperCar{
    public class Actor{
        /// <summary>
        /// Assigned in Init, which also uses it as the proxy GameObject's name and as the key for
        /// loading the player model.
        /// </summary>
        public int Id  { get; protected set; }
        protected GameRes mGameRes;
        protected Transform mProxyTransform;    
        protected Vector3 mPosition;    
        protected Vector3 mForward;      
        /// <summary>
        /// Stays -1 until GetKiller finds a killer on the rigidbody. An earlier value is kept if a
        /// later call finds none.
        /// </summary>
        public int KillerID = -1;    
        public Action<Actor> onDie;    
        /// <summary>
        /// Fired by Die when the actor enters DieState. Init subscribes a handler that runs
        /// dieEvent as a coroutine.
        /// </summary>
        public Action<Actor> onDying;

        /// <summary>
        /// Started through onDying and stopped in Release if set. The handler reads the field when
        /// the actor dies, so it can be assigned any time before that.
        /// </summary>
        public IEnumerator dieEvent;

        private ActorRigidbody mTestRigidbody;
        protected ActorStateController mStateController;
        // params
        private Dictionary<int, InputCommandData> mInputDataMap = new Dictionary<int, InputCommandData>();
        protected List<ActorComponent> mComponents;

        /// <summary>
        /// Only usable after OnActorLoadDone has stored mGameRes.
        /// </summary>
        public Transform modelTransform
        {
            get
            {
                return (mGameRes.Res as GameObject).transform;
            }
        }

        protected ActorAnimationComponent	 mAnimationComponent;

        protected ActorEffectPos mActorEffectPos;

        public ActorType actorType { get; private set; }

        public ActorRigidbody RigidBody
        {
            get { return mTestRigidbody; }
        }
        public ActorStateController StateController
        {
            get { return mStateController;}
        }

        public ActorAnimationComponent AnimationComponent
        {
            get { return mAnimationComponent; }
        }
        public Transform labelPoint;  //物体头顶的位置点，血条等UI会绑定这个节点
        /// <summary>
        /// Set by Active and cleared by InActive. ActorLabelMgr.Update skips repositioning while it
        /// is false.
        /// </summary>
        public bool isUpdateLabel; //是否需要刷新Label
        //
        public string name;
        protected bool mIsDie;
        /// <summary>
        /// Die does nothing while this is true.
        /// </summary>
        public bool IsDie {get { return mIsDie; } set { mIsDie = value; } }
        public Dictionary<int, InputCommandData> InputDataMap
        {
            get { return mInputDataMap; }
        }
	
        /// <summary>
        /// These pass straight through to the rigidbody that Init creates, so Init must have run
        /// first.
        /// </summary>
        public float strong { get { return mTestRigidbody.strong; } }
        public Vector3 Velocity { get { return mTestRigidbody.velocity; } }
        public bool CanMove { get { return mTestRigidbody.canMove; } set { mTestRigidbody.canMove = value; } }
        public bool BePushed { get { return mTestRigidbody.bPushed; } }

        public bool CanChangeForward {get;set;} //是否能旋转朝向


        protected GameRes mActorShadowRes;
        private Animation carAni;
        protected GameRes mCarCloudRes;
        private GameObject cloudEffect;

        /// <summary>
        /// Null after Release.
        /// </summary>
        public Transform transform { get { return mProxyTransform; } }
        /// <summary>
        /// The setter skips unchanged values. It writes to the proxy only while the proxy exists,
        /// so the cached value still updates after Release.
        /// </summary>
        public Vector3 position { get { return mPosition; }
            set {
                if (position != value) {
                    mPosition = value;
                    if (mProxyTransform != null) {
                        mProxyTransform.position = value;
                    }
                }
            }
        }
        /// <summary>
        /// Besides moving the proxy, a change notifies the rigidbody through OnForwardChange, but
        /// only while the proxy exists.
        /// </summary>
        public Vector3 Forward { get { return mForward; } 
            set {
                if (mForward != value) {
                    mForward = value;
                    if (mProxyTransform != null) {
                        mProxyTransform.forward = value;
                        mTestRigidbody.OnForwardChange();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the state machine directly, so it can be true while IsDie is still false.
        /// </summary>
        public bool IsDying() {
            return mStateController.IsInState(EActorStateID.DieState);
        }

        /// <summary>
        /// The transition and onDying happen only on entering DieState. The rigidbody's OnDie still
        /// runs on every call made while IsDie is false, even if the actor is already dying.
        /// </summary>
        public virtual void Die() {
            if (!mIsDie) {
                if (!mStateController.IsInState(EActorStateID.DieState)) {
                    mStateController.PerformTransition(EActorStateTransition.ToDie);
                    onDying?.Invoke(this);
                }
                mTestRigidbody.OnDie();
            }
        }

        public void ChangeStateTransition(EActorStateTransition eActorState)
        {
            mStateController.PerformTransition(eActorState);
        }
        public virtual void ReBirth(){
        }

        /// <summary>
        /// The proxy and rigidbody are created before any load request because every load callback
        /// parents its object under mProxyTransform. InActive runs before the shadow and cloud
        /// loads are started, so at that point only CanMove and isUpdateLabel take effect.
        /// </summary>
        public virtual void Init(int _Id,ActorType _actorType,string name = null,float _radius = 0.5f, float _Mass = 2f,float _AcceleratedSpeed = 2f)
        {
            Id = _Id;
            actorType = _actorType;
            this.name = name;
            GameObject gameObject = new GameObject(Id.ToString());
            // The proxy survives scene loads and is destroyed only by Release.
            UnityEngine.GameObject.DontDestroyOnLoad(gameObject);
            mForward = Vector3.forward;
            mProxyTransform = gameObject.transform;
            mTestRigidbody = gameObject.AddComponent<ActorRigidbody>();
            mTestRigidbody.SetActor(this);
            mStateController = new ActorStateController();
            // The model arrives later in OnActorLoadDone, which sets up the animation component
            // and the state controller.
            GameManager.GetGameSystem<GameResourcesManager>().LoadResAsync(EGameResType.E_Player, Id.ToString(),OnActorLoadDone);
            InActive();
            LoadActorShadow();
            LoadCarCloud();

            InitFollowLabel(Id);

            onDying += (Actor actor) =>
            {
                Coroutines.Run(dieEvent);
            };
        }
        
        /// <summary>
        /// The local user's actor (its id equals the user's uid) gets no labelPoint. Because of
        /// that, Active never binds a head bar for it. Other actors get a child point 1.5 units
        /// above the proxy origin in local space.
        /// </summary>
        void InitFollowLabel(int id)
        {
            if(id == AvatarManager.instance.UserInfo.uid)
                return;

            GameObject labelTarget = new GameObject("label Target");
            labelTarget.transform.SetParent(mProxyTransform);
            labelTarget.transform.localPosition = new Vector3(0,1.5f,0);
            labelPoint = labelTarget.transform;
        }

        public Transform actorShadowTransform
        {
            get
            {
                return (mActorShadowRes.Res as GameObject).transform;
            }
        }

        

        /// <summary>
        /// The guard tests mActorShadowRes, which is assigned only inside the load callback.
        /// </summary>
        public void LoadActorShadow ()
        {
            if (mActorShadowRes != null)
                return;
            GameManager.GetGameSystem<GameResourcesManager>().LoadResAsync(EGameResType.E_Effect, "Car", (GameRes res) => {
                if (res != null)
                {
                    mActorShadowRes = res;
                    GameObject go = res.Res as GameObject;
                    go.transform.SetParent(mProxyTransform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localEulerAngles = Vector3.zero;
                    go.SetActive(true);
                    // The shadow's Animation is kept so that InActive can freeze it and Active can
                    // play it.
                    carAni = go.GetComponent<Animation>();
                    ResetAni(carAni);
                }
            });
        }

        /// <summary>
        /// Plays "drive", rewinds it to time 0 and samples it to apply the first-frame pose, then
        /// disables the state. The model stays frozen at that pose until Active re-enables and
        /// plays the animation.
        /// </summary>
        void ResetAni(Animation ani){
            AnimationState state = ani["drive"];
            ani.Play("drive");
            state.time = 0;
            ani.Sample();
            state.enabled = false;
        }

        /// <summary>
        /// The effect is parented and left hidden. Active shows it and InActive hides it.
        /// </summary>
        public void LoadCarCloud()
        {
            if (mCarCloudRes != null)
                return;
            GameManager.GetGameSystem<GameResourcesManager>().LoadResAsync(EGameResType.E_Effect, "CloudBurst", (GameRes res) => {
                if (res != null)
                {
                    mCarCloudRes = res;
                    cloudEffect = res.Res as GameObject;
                    cloudEffect.transform.SetParent(mProxyTransform);
                    cloudEffect.transform.localScale = Vector3.one;
                    cloudEffect.transform.localPosition = Vector3.zero;
                    cloudEffect.transform.localEulerAngles = Vector3.zero;
                    cloudEffect.SetActive(false);
                }
            });
        }

        public void KeepNormal()
        {
            mStateController.PerformTransition(EActorStateTransition.Born);

        }

        public void KeepFight()
        {
            mStateController.PerformTransition(EActorStateTransition.ToRun);
        }

        /// <summary>
        /// The null checks cover a shadow or cloud effect that has not loaded yet.
        /// </summary>
        public void InActive()
        {
            CanMove = false;
            cloudEffect?.SetActive(false);
            isUpdateLabel = false;
            if(carAni != null)
                ResetAni(carAni);
        }

        /// <summary>
        /// Enters the run state through KeepFight, resumes the shadow animation and enables
        /// movement. A head bar is bound only when labelPoint exists.
        /// </summary>
        public void Active()
        {
            KeepFight();
            if(carAni != null)
            {
                carAni.enabled = true;
                carAni.Play();
            }
            CanMove = true;
            cloudEffect?.SetActive(true);
            isUpdateLabel = true;
            if(labelPoint != null)
                GameManager.ActorMgr.labelMgr.BindHeadBar(this);
        }

        public void IncreaseStronger(int value)
        {
            mTestRigidbody.IncreaseStronge(value);
        }
        
        /// <summary>
        /// mGameRes is stored even when Res is not a GameObject. In that case the animation
        /// component and the state controller are left uninitialised. Only the local user's actor
        /// gets the extra Born transition here.
        /// </summary>
        private void OnActorLoadDone(GameRes _res){
            
            mGameRes = _res;	
            GameObject go = _res.Res as GameObject;
            if(go!=null){
                go.SetActive(true);
                Transform tf = go.transform;
                tf.SetParent(mProxyTransform);
                tf.localPosition = Vector3.zero;
                tf.localScale = Vector3.one;
                tf.localEulerAngles = Vector3.zero;
                mAnimationComponent = new ActorAnimationComponent();
                mAnimationComponent.Init(this,go);
                mStateController.Init(this);
                mActorEffectPos = go.GetComponent<ActorEffectPos>();
                if (mActorEffectPos == null)
                {
                    mActorEffectPos = go.AddComponent<ActorEffectPos>();

                }
            }
            if(Id == AvatarManager.instance.UserInfo.uid)
                this.mStateController.PerformTransition(EActorStateTransition.Born);
        }
        
        protected void UpdateComponents(){
            // The animation component is null until the model has loaded.
            mAnimationComponent?.Update(Time.deltaTime);
        }

        /// <summary>
        /// Runs the components first, then the state controller, then the subclass hook.
        /// </summary>
        public void Update()
        {
            UpdateComponents();
            mStateController.Update();
            OnUpdate();
        }

        public void UpdateCollision(float fDeltaTime)
        {
        }
        public void UpdatePosition(float fDeltaTime)
        {
        }
        /// <summary>
        /// Runs in LateUpdate, so bone limiting acts on the pose after Unity's animation update.
        /// </summary>
        public void LateUpdate()
        {
            mAnimationComponent?.UpdateBones();
        }
        
        protected virtual void OnUpdate(){
            
        }
        
        /// <summary>
        /// A command replaces the pending one of the same type, and the older one is returned to
        /// ObjectPool. For example, two commands of one type in a frame leave only the second in
        /// the map.
        /// </summary>
        public void AddInputCommand(InputCommandData data)
        {
            InputCommandData preCmd = null;
            if (mInputDataMap.TryGetValue((int)(data.CommandType), out preCmd))
            {
                ObjectPool.Return(preCmd);
                mInputDataMap[(int)(data.CommandType)] = data;
                return;
            }
            mInputDataMap.Add((int)(data.CommandType), data);
        }

        /// <summary>
        /// Listeners on onDie run first, while the proxy and resources still exist. Velocity is
        /// then zeroed, and Release tears everything down.
        /// </summary>
        public void Dispose()
        {
            if(onDie!=null){
                onDie(this);
            }

            mTestRigidbody.mRigidBody.velocity = Vector3.zero;
            Release();
        }
        
        /// <summary>
        /// Each resource is released and nulled, so a repeated call skips it. HideBar moves the
        /// actor's head bar into the label manager's reuse pool.
        /// </summary>
        public virtual void Release(){
            if (mActorShadowRes != null)
            {
                GameManager.GetGameSystem<GameResourcesManager>().Release(mActorShadowRes);
                mActorShadowRes = null;
            }
            if (mCarCloudRes != null)
            {
                GameManager.GetGameSystem<GameResourcesManager>().Release(mCarCloudRes);
                mCarCloudRes = null;
            }
            if (mGameRes != null)
            {
                GameManager.GetGameSystem<GameResourcesManager>().Release(mGameRes);
                mGameRes = null;
            }
            GameObject.Destroy(mProxyTransform.gameObject);
            mProxyTransform = null;

            if(dieEvent != null){
                Coroutines.Stop(dieEvent);
            }
            GameManager.ActorMgr.labelMgr.HideBar(this);
        }

        public void Stop(){
            mTestRigidbody.Stop();
        }

        /// <summary>
        /// Every pending command goes back to the pool before the map is emptied.
        /// </summary>
        public void ResetInputCommands()
        {
            //借助对象池回收
            foreach (var data in mInputDataMap)
            {
                ObjectPool.Return(data.Value);
            }
            mInputDataMap.Clear();
        }

        /// <summary>
        /// Returns null when no rigidbody exists.
        /// </summary>
        public Actor GetKiller()
        {
            if (mTestRigidbody != null)
            {
                Actor killer = mTestRigidbody.GetKiller();
                if (killer != null)
                    KillerID = killer.Id;
                return killer;
            }

            return null;
        }


        /// <summary>
        /// The effect point is looked up when the load completes, not at call time. When no named
        /// point is found, the proxy is used.
        /// </summary>
        public void PlayEffect(string effectName, string pos)
        {

            GameManager.ResourcesMgr.LoadResAsync(EGameResType.E_Effect, effectName, (GameRes res) => {
                if (res == null)
                {
                    return;
                }
                GameObject targetPos = GetEffectPos(pos);
                (res as EffectRes).LifeController.Play(targetPos.transform.position, targetPos.transform.forward);
            });
        }

        /// <summary>
        /// Unlike PlayEffect, the position and direction are fixed at call time.
        /// </summary>
        public void PlayEffectAtPos(string effectName, Vector3 pos, Vector3 forward)
        {
            GameManager.ResourcesMgr.LoadResAsync(EGameResType.E_Effect, effectName, (GameRes res) =>
            {
                if (res == null)
                {
                    return;
                }
                (res as EffectRes).LifeController.Play(pos, forward);
            });
        }
        
        /// <summary>
        /// Falls back to the proxy GameObject when there is no ActorEffectPos or no point with that
        /// name.
        /// </summary>
        public GameObject GetEffectPos(string posName)
        {
            GameObject target =null;
            if (mActorEffectPos != null)
            {
                target = mActorEffectPos.GetPos(posName);
            }
            if (target == null)
                return mProxyTransform.gameObject;

            return target;
        }
    }
}
