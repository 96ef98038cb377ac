/*
FacebookUser - Facebook user struct for stronger typing
Stores facebook user info, mainly
     1. user id
     2. email (need user permission approval)
     3. user's full name
     4. user's first name
     5. user's last name
     6. profile picture's Url
     7. profile picture local path
*/
using UnityEngine;

/// <summary>
/// A value type, so assigning or passing it copies all seven fields; changing a copy leaves the
/// original as it was.
/// </summary>
public struct FacebookUser
{
	string _id;
	string _email;
	string _name;
	string _firstName;
	string _lastName;
	string _profilePictureLink;
	string _profilePictureOfflinePath;
	
	/// <summary>
	/// Creats a new Facebook user struct
	/// </summary>
	/// <param name="id">Id.</param>
	/// <param name="email">Email.</param>
	/// <param name="name">Name.</param>
	/// <param name="firstName">First name.</param>
	/// <param name="lastName">Last name.</param>
	/// <param name="profilePictureLink">Profile picture link.</param>
	/// <param name="profilePictureOfflinePath">Profile picture offline path.</param>
	public FacebookUser (string id="",string email="",string name="",string firstName="",string lastName="",string profilePictureLink="",string profilePictureOfflinePath="")
	{
		_id = id;
		_email = email;
		_name = name;
		_firstName = firstName;
		_lastName = lastName;
		_profilePictureLink = profilePictureLink;
		_profilePictureOfflinePath = profilePictureOfflinePath;
	}
	
	/// <summary>
	/// Gets or sets the user's id.
	/// </summary>
	/// <value>The user's id.</value>
	public string id{get{return _id;} set{_id = value;}}

	/// <summary>
	/// Gets or sets the user's email (can be used only if you got email permission).
	/// </summary>
	/// <value>The user's email.</value>
	public string email{get{return _email;} set{_email = value;}}

	/// <summary>
	/// Gets or sets the user's full name.
	/// </summary>
	/// <value>The user's full name.</value>
	public string name{get{return _name;} set{_name = value;}}

	/// <summary>
	/// Gets or sets the user's first name.
	/// </summary>
	/// <value>The user's first name.</value>
	public string firstName{get{return _firstName;} set{_firstName = value;}}

	/// <summary>
	/// Gets or sets the user's last name.
	/// </summary>
	/// <value>The user's last name.</value>
	public string lastName{get{return _lastName;} set{_lastName = value;}}

	/// <summary>
	/// Gets or sets the profile picture link.
	/// </summary>
	/// <value>The profile picture link.</value>
	public string profilePictureLink{get{return _profilePictureLink;} set{_profilePictureLink = value;}}
	
	/// <summary>
	/// Gets or sets the profile picture's offline path.
	/// </summary>
	/// <value>The profile picture offline path.</value>
	public string profilePictureOfflinePath{get{return _profilePictureOfflinePath;} set{_profilePictureOfflinePath = value;}}
}
