/*
 * Applies expression and pose data received for other players. OtherExp asks the expression scene
 * for up to three queued entries per call and stores the latest weights and angles per player id.
 * It then applies them to that player's avatar through SetBs and, in rotation mode, BodyMove.
 */
using System.Collections.Generic;
using System.Timers;
using AvatarProject;
using UnityEngine;

public class OtherPlayerAvatarExpression : BaseAvatarExpression {
	private Dictionary<string, Dictionary<int, int>> mOtherPlayerExpressions = new Dictionary<string, Dictionary<int, int>>();

	private Dictionary<string, float> allpitchs = new Dictionary<string, float>();

	private Dictionary<string, float> allyaws = new Dictionary<string, float>();

	private Dictionary<string, float> allrolls = new Dictionary<string, float>();

	public void OtherExp() {
		if (!AvatarManager.Manager<SceneManager>().GetPanel<ExpressionScene>().IsNeedOtherUserToMove) {
			return;
		}
		int count = 0;
		int maxCount = 3;
		// Always makes three attempts. A false return only skips that attempt, so at most three
		// entries are handled per call.
		while (count < maxCount) {
			count++;
			string playerId = string.Empty;
			float pitch = 0f;
			float yaw = 0f;
			float roll = 0f;
			Dictionary<int, int> expressions = new Dictionary<int, int>();
			if (AvatarManager.Manager<SceneManager>().GetPanel<ExpressionScene>().GetExpressionData(ref playerId, ref expressions, ref pitch, ref yaw, ref roll)) {
				AddToDictionary(allpitchs, playerId, pitch);
				AddToDictionary(allyaws, playerId, yaw);
				AddToDictionary(allrolls, playerId, roll);
				AddExpressions(playerId, expressions);
				ProcessPlayerAvatar(playerId);
			}
		}
	}

	/// <summary>
	/// Keeps only the most recent value per player.
	/// </summary>
	private void AddToDictionary(Dictionary<string, float> dic, string key, float value) {
		if (dic.ContainsKey(key)) {
			dic[key] = value;
		} else {
			dic.Add(key, value);
		}
	}

	/// <summary>
	/// The newest set replaces any earlier one for that id rather than merging with it.
	/// </summary>
	public void AddExpressions(string id, Dictionary<int, int> expressions) {
		if (mOtherPlayerExpressions.ContainsKey(id)) {
			mOtherPlayerExpressions[id] = expressions;
		} else {
			mOtherPlayerExpressions.Add(id, expressions);
		}
	}

	public override void ProcessPlayerAvatar(string uid) {
		HasWeightChangeNums[uid] = 0;
		OtherPlayerChangeHandle(uid);
	}

	private void OtherPlayerChangeHandle(string uid) {
		if (mOtherPlayerExpressions.ContainsKey(uid)) {
			HasWeightChangeNums[uid] = 0;
			Dictionary<int, int>.Enumerator enumerator = mOtherPlayerExpressions[uid].GetEnumerator();
			while (enumerator.MoveNext()) {
				SetBs(uid, enumerator.Current.Key, enumerator.Current.Value);
			}
		}
		// Bones move only once all three angles have been stored for this player.
		if (AvatarManager.Manager<AvatarCreater>().MProxyContext.IsAvatarExpRotation && allpitchs.ContainsKey(uid) && allyaws.ContainsKey(uid) && allrolls.ContainsKey(uid)) {
			BodyMove(allpitchs[uid], allyaws[uid], allrolls[uid], uid);
		}
	}
}
