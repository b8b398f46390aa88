/*
 * Base for per-actor components: Init stores the owning Actor; Update and Clean are empty hooks
 * for subclasses.
 */
using UnityEngine;
using CyviRio;
using System.Runtime.CompilerServices;

namespace BumperCar{
	public abstract class ActorComponent
	{
		protected Actor mHoster;
		
		public virtual void Init (Actor _host)
		{
			mHoster = _host;
		}
		
		public virtual void Update (float fDeltaTime)
		{
		}
		
		public virtual void Clean ()
		{
		}


    }
}
