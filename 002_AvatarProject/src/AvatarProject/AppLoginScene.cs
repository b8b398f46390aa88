/*
 * Declares a login scene parameter that carries the TT string, and an empty login scene.
 */
using UnityEngine;


namespace AvatarProject
{
	public class AppLoginParam : SceneParam
	{
		public string TT;
	}
	
	public class AppLoginScene : BaseScene
	{

	}
}
