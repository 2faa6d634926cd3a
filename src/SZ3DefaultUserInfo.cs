/*
 * Adapts a DefaultFriend to the SZ3UserInfo shape so built-in friends can sit in the same list as
 * real users. Name and image come from the friend, and the score comes from the level's lookup for
 * that friend. It always reports itself initialized, with an empty last name and a highest level
 * of -1.
 */
using UnityEngine;

public class SZ3DefaultUserInfo : SZ3UserInfo
{
	//Fields ////////////////////////////////////////////////////////////
	protected DefaultFriend _friend;

	//Constructors //////////////////////////////////////////////////////
	public SZ3DefaultUserInfo(DefaultFriend f)
	{
		_friend = f;
	}

	//Properties ////////////////////////////////////////////////////////
	public override string id {get {return _friend.id.ToString();}}
	public override string firstName {get {return _friend.name;}}
	public override string lastName {get {return string.Empty;}}
	public override bool initialized {get {return true;}}
	public override Sprite image {get {return _friend.image;}}
	public override string fullName {get {return _friend.name;}}
	public override float this[LevelInfo l] {get {return l.GetFriendScore(_friend);}}
	public override int highestLevel {get {return -1;}}
}
