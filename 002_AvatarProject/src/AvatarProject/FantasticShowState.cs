/*
 * Game state whose hooks only call the FSMState base versions, so entering, updating or leaving it
 * switches no scene and adds nothing to the base behaviour.
 */
using UnityEngine;

namespace AvatarProject
{
    public class FantasticShowState : FSMState
    {


        public override void OnInit(FSMSystem owner)
        {
            base.OnInit(owner);
            
        }

        public override void OnEnter(FSMSystem owner)
        {
            base.OnEnter(owner);

        }

        public override void OnUpdate(FSMSystem owner)
        {
            base.OnUpdate(owner);

          
        }

        public override void OnExit(FSMSystem owner)
        {
            base.OnExit(owner);

        }


    }
}
