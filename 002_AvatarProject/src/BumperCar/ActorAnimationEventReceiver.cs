/*
 * Turns animation-event callbacks for one bound actor into sound effects through the AudioManager
 * game system. Bind must run before any event fires, because every handler reads mActor. Each
 * handler returns early unless the actor's Id equals the local user's uid, so other actors stay
 * silent.
 */
using UnityEngine;
namespace BumperCar
{
    public class ActorAnimationEventReceiver : MonoBehaviour
    {
        Actor mActor;
        public void Bind(Actor actor)
        {
            mActor = actor;
        }

        public void PlayAttack()
        {
            if (mActor.Id != MonoSingleton<AvatarManager>.instance.UserInfo.uid) return;

            // Attacks play at 0.8 volume and footsteps at 0.05, so steps stay quiet under the
            // attack sounds.
            CyviRio.GameManager.GetGameSystem<AudioManager>()
                .PlayEffect(E_AudioEffect.Attack,.8f);
        }

        public void PlayLeftRun()
        {
            if (mActor.Id != MonoSingleton<AvatarManager>.instance.UserInfo.uid) return;
            
            CyviRio.GameManager.GetGameSystem<AudioManager>()
                .PlayEffect(E_AudioEffect.LeftFoot, .05f);
        }

        public void PlayRightRun()
        {
            if (mActor.Id != MonoSingleton<AvatarManager>.instance.UserInfo.uid) return;
            
            CyviRio.GameManager.GetGameSystem<AudioManager>()
                .PlayEffect(E_AudioEffect.RightFoot, .05f);
        }

        public void PlayPushEffect()
        {
        }
    }
}
