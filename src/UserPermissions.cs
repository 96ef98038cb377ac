/*
UserPermissions - a unity encapsulation of facebook user permissions.
     1. installed : whether the user has installed the FB app
     2. basicInfo : whether the user has provided basic info permission - the only permission you don't need to explicitly ask for
     3. email : whether the user has provided email permissions
     4. publishActions : whether the user has provided publishAction permissions
     5. userFriends : whether the user has provided userFriends permissions
*/
using UnityEngine;

/// <summary>
/// A value type whose flags all start false, so a default instance reports no permissions at all.
/// Because it is copied on assignment, setting a flag on a copy does not reach the stored value.
/// </summary>
public struct UserPermissions{

	bool _installed;
	bool _basicInfo;
	bool _email;
	bool _publishActions;
	bool _userFriends;

	/// <summary>
	/// Gets or sets a value indicating whether the app is installed or not.
	/// </summary>
	/// <value><c>true</c> if installed; otherwise, <c>false</c>.</value>
	public bool installed{
		get{return _installed;}
		set{ _installed = value;}
	}

	/// <summary>
	/// Gets or sets a value indicating whether the user has provided basic info permission or not.
	/// </summary>
	/// <value><c>true</c> if the user has provided basic info; otherwise, <c>false</c>.</value>
	public bool basicInfo{
		get{return _basicInfo;}
		set{ _basicInfo = value;}
	}

	/// <summary>
	/// Gets or sets a value indicating whether the user has provided email permission or not.
	/// </summary>
	/// <value><c>true</c> if the user has provided email; otherwise, <c>false</c>.</value>
	public bool email{
		get{return _email;}
		set{ _email = value;}
	}

	/// <summary>
	/// Gets or sets a value indicating whether the user has provided publish action permission or not.
	/// </summary>
	/// <value><c>true</c> if the user has provided publish action; otherwise, <c>false</c>.</value>
	public bool publishActions{
		get{return _publishActions;}
		set{ _publishActions = value;}
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether the user has provided user friends permission or not.
	/// </summary>
	/// <value><c>true</c> if the user has provided user friends; otherwise, <c>false</c>.</value>
	public bool userFriends{
		get{return _userFriends;}
		set{ _userFriends = value;}
	}
}
