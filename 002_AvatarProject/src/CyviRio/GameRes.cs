/*
 * Wraps loaded resources and pools them by type and name for reuse. GameResCatagory maps a
 * resource name to a GameResList. ReleaseRes resets a wrapper and appends it to that list,
 * creating the list on first release. GetResFromPool hands entries back oldest first. The player,
 * CollepseRes and effect wrappers reset by parenting their object under the cache node for its
 * type and hiding it. Dispose destroys object-type resources and unloads the bundle when abName is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
using AvatarProject;

namespace CyviRio
{
	public class GameRes
	{
		public string abName;
		public string ResName { get; private set; }
		public EGameResType ResType { get; private set; }

		public Object Res { get; private set; }

		protected Transform GetCacheNode()
		{
			return GameResourcesManager.GetResCacleRoot(ResType);
		}

		public virtual void Init(EGameResType resType, string resName, Object res)
		{
			ResName = resName;
			ResType = resType;
			Res = res;
		}

		public virtual void ResetRes()
		{
		}

		public void Dispose()
		{
			// Only effect, player show and player resources are destroyed. Other types only get
			// their bundle unloaded.
			if (isObj())
			{
				Object.Destroy(Res);
			}
			if (!string.IsNullOrEmpty(abName))
			{
				AvatarManager.Manager<ResourcesManager>().UnloadBundle(abName, false);
			}
		}

		private bool isObj()
		{
			return ResType == EGameResType.E_Effect
				   || ResType == EGameResType.E_PlayerShow
				   || ResType == EGameResType.E_Player;
		}
	}

	public class PlayerRes : GameRes
	{
		public override void ResetRes()
		{
			base.ResetRes();
			var resObj = (Res as GameObject);
			resObj.transform.SetParent(GetCacheNode());
			resObj.SetActive(false);
		}
	}

	public class CollepseRes : GameRes
	{
		public override void ResetRes()
		{
			base.ResetRes();
			var resObj = (Res as GameObject);
			resObj.transform.SetParent(GetCacheNode());
			resObj.SetActive(false);
		}
	}


	public class EffectRes : GameRes
	{
		public EffectLifeController LifeController;
		/// <summary>
		/// The object starts hidden. When it has an EffectLifeController, OnStop is hooked so the
		/// effect returns itself once playback ends.
		/// </summary>
		public override void Init(EGameResType resType, string resName, Object res)
		{
			base.Init(resType, resName, res);
			var prefab = res as GameObject;
			prefab.gameObject.SetActive(false);
			LifeController = prefab.GetComponent<EffectLifeController>();
			if(LifeController == null)
			{
				return;
			}
			LifeController.OnStop = OnStop;
		}

		/// <summary>
		/// 特效播放完成
		/// </summary>
		private void OnStop()
		{
			// Without a resources manager there is no pool to return to, so the effect is
			// destroyed instead.
			if (GameManager.ResourcesMgr != null)
			{
				GameManager.ResourcesMgr.Release(this);
			}
			else
			{
				Dispose();
			}
		}

		public override void ResetRes()
		{
			base.ResetRes();
			var resObj = (Res as GameObject);
			resObj.transform.SetParent(GetCacheNode());
			resObj.SetActive(false);

		}

	}

	public class GameResList
	{
		public List<GameRes> mGameResPool = new List<GameRes>();
		public GameRes GetResFromPool()
		{
			// A null return means nothing is pooled under this name, and the caller must load a
			// fresh copy.
			if (mGameResPool.Count > 0)
			{
				GameRes gameRes = mGameResPool[0];
				mGameResPool.RemoveAt(0);
				return gameRes;
			}
			return null;
		}
		public void Dispose()
		{
			var count = mGameResPool.Count;
			// Every pooled wrapper is disposed before the list is emptied.
			for (int i = 0; i < count; i++)
			{
				mGameResPool[i].Dispose();
			}
			mGameResPool.Clear();
		}
	}
	public class GameResCatagory
	{
		public Dictionary<string, GameResList> mResCatagory = new Dictionary<string, GameResList>();

		public EGameResType ResType;

		public GameResList GetResList(string resName)
		{
			GameResList outResList;
			if (mResCatagory.TryGetValue(resName, out outResList))
			{
				return outResList;
			}
			return null;
		}

		public void ReleaseRes(GameRes res)
		{
			GameResList resList;
			// A list is created the first time a name is released, so GetResList returns null for
			// names never released.
			if (!mResCatagory.TryGetValue(res.ResName, out resList))
			{
				resList = new GameResList();
				mResCatagory.Add(res.ResName, resList);
			}

			res.ResetRes();
			resList.mGameResPool.Add(res);
		}

		public void Dispose()
		{
			foreach (var pair in mResCatagory)
			{
				pair.Value.Dispose();
			}
			mResCatagory.Clear();
		}
	}
}
