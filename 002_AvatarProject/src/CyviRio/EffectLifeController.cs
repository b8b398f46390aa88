using System;
using UnityEngine;

namespace CyviRio
{
    /// <summary>
    /// Sits on an effect prefab: Play puts the effect at a place and runs it for lifeTime seconds,
    /// then hides it and calls OnStop (EffectRes returns it to the pool).
    /// </summary>
    public class EffectLifeController : MonoBehaviour
    {
        public float lifeTime = 1f;
        public Action OnStop;

        private float mLeftTime = -1f;

        public void Play(Vector3 pos, Vector3 forward)
        {
            transform.position = pos;
            if (forward != Vector3.zero)
            {
                transform.forward = forward;
            }
            gameObject.SetActive(true);
            mLeftTime = lifeTime;
        }

        private void Update()
        {
            if (mLeftTime < 0)
            {
                return;
            }
            mLeftTime -= Time.deltaTime;
            if (mLeftTime < 0)
            {
                gameObject.SetActive(false);
                OnStop?.Invoke();
            }
        }
    }
}
