/*
 * Wraps a SZ3FacebookUser as a SZ3UserInfo, and every profile property except fullName falls back
 * to null or false when no user is set. Scores are read from the SZ3Dynamo.scores table, keyed by
 * the user's id. The cached highest level is recomputed by RefreshScores on construction with a
 * user, on UpdateUser, and whenever an owner calls it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SZ3FacebookUserInfo : SZ3UserInfo
{
	//Fields ////////////////////////////////////////////////////////////
	protected int _highestLevel;
	protected SZ3FacebookUser _facebookUser;

	//Constructors //////////////////////////////////////////////////////
	public SZ3FacebookUserInfo()
	{
		_facebookUser = null;
	}

	public SZ3FacebookUserInfo(SZ3FacebookUser user)
	{
		_facebookUser = user;
		RefreshScores();
	}

	//Properties ////////////////////////////////////////////////////////
	public override string id {get {return (_facebookUser == null) ? null : _facebookUser.id;}}
	public override string firstName {get {return (_facebookUser == null) ? null : _facebookUser.firstName;}}
	public override string lastName {get {return (_facebookUser == null) ? null : _facebookUser.lastName;}}
	public override bool initialized {get {return _facebookUser == null ? false : _facebookUser.initialized;}}
	public override Sprite image {get {return (_facebookUser == null) ? null : _facebookUser.image;}}
	public override string fullName {get {return _facebookUser.fullName;}}
	public override float this[LevelInfo l]
	{
		get
		{
			// Each lookup that can miss (no user, no table, no entry for this id, no score for the
			// level id) gives 0 instead of throwing.
			if (_facebookUser == null) return 0f;
			if (SZ3Dynamo.scores == null) return 0f;
			if (!SZ3Dynamo.scores.ContainsKey(id)) return 0f;
			if (!SZ3Dynamo.scores[id].levelScores.ContainsKey(l.levelId)) return 0f;
			return SZ3Dynamo.scores[id].levelScores[l.levelId];
		}
	}
	public override int highestLevel {get {return _highestLevel;}}
	public SZ3FacebookUser facebookUser {get {return _facebookUser;}}

	//Methods (Public) //////////////////////////////////////////////////
	public void UpdateUser(SZ3FacebookUser user)
	{
		_facebookUser = user;
		RefreshScores();
	}

	public override void RefreshScores()
	{
		if (!SZ3Dynamo.scores.ContainsKey(id))
		{
			_highestLevel = -1;
			return;
		}
		Dictionary<int, float> playerScores = SZ3Dynamo.scores[id].levelScores;
		if (playerScores.Count == 0)
		{
			_highestLevel = -1;
			return;
		}
		// The result is an index into levelsDirectory.levels, not a level id: the last position
		// whose level has a nonzero score. For levels with ids 10, 11 and 12 and scores {10: 5,
		// 12: 0}, it ends as 0; with no nonzero entries it stays -1.
		int highest = -1;
		LevelInfo[] levels = _TEMP_Progress.levelsDirectory.levels;
		for (int i=0; i<levels.Length; i++)
		{
			if (!playerScores.ContainsKey(levels[i].levelId)) continue;
			if (playerScores[levels[i].levelId] == 0f) continue;
			highest = i;
		}
		_highestLevel = highest;
	}
}
