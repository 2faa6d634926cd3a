/*
 * A common read-only view of a player shown among friends: identity, picture, per-level score
 * through the indexer, and highest level. RefreshScores does nothing unless a subclass overrides
 * it.
 */
using UnityEngine;

public abstract class SZ3UserInfo
{
	//Properties ////////////////////////////////////////////////////////
	public abstract string id {get;}
	public abstract string firstName {get;}
	public abstract string lastName {get;}
	public abstract bool initialized {get;}
	public abstract Sprite image {get;}
	public abstract string fullName {get;}
	public abstract float this[LevelInfo l] {get;}
	public abstract int highestLevel {get;}

	//Methods (Public) //////////////////////////////////////////////////
	public virtual void RefreshScores()
	{
		return;
	}
}
