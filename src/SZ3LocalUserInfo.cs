/*
 * The local player as a SZ3UserInfo. It always shows as "Me", uses the level's own score and the
 * saved current level, and takes its id and image from the linked Facebook user when there is one,
 * falling back to the directory's default image. Logout only unlinks that user, so id becomes null
 * and initialized becomes false.
 */
using UnityEngine;

public class SZ3LocalUserInfo : SZ3FacebookUserInfo
{
	//Constructors //////////////////////////////////////////////////////
	public SZ3LocalUserInfo()
	{
	}

	public SZ3LocalUserInfo(SZ3FacebookUser user)
	: base(user)
	{
	}

	//Properties ////////////////////////////////////////////////////////
	public override string firstName {get {return "Me";}}
	public override string lastName {get {return string.Empty;}}
	public override Sprite image {get {return (_facebookUser == null) ? _TEMP_Progress.levelsDirectory.defaultUserImage : base.image;}}
	public override string fullName {get {return "Me";}}
	public override float this[LevelInfo l] {get {return l.score;}}
	public override int highestLevel {get {return _TEMP_Progress.progress.currentLevel;}}

	//Methods (Public) //////////////////////////////////////////////////
	public void Logout()
	{
		_facebookUser = null;
	}
}
