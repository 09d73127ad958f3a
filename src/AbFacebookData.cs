/*
 * Plain data classes that Newtonsoft.Json fills from Graph API replies in the manager: the
 * signed-in user, friend and invitable-friend lists, granted permissions, payment callbacks,
 * dialog cancel or error results, and score lists. Field names keep the reply's snake_case so the
 * deserializer matches them directly, and the picture is nested as picture.data.url to mirror the
 * reply shape.
 */
using UnityEngine;
using System.Collections.Generic;
public class FriendData {
    public string id;
    public string name;
    public FacebookPicture picture;
}
public class FacebookFriends {
    public List<FriendData> data;
}
public class InviteFriendData {
    public string id;
    public string name;
    public FacebookPicture picture;
}

//permission
public class PermissionData {
    public string permission;
    public string status;
}
public class Permissions {
    public List<PermissionData> data;
}
public class PermissionsContainer {
    public Permissions permissions;
    public string id;
}

//payment
public class PayCallbackData {
    public long payment_id;
    public string amount;
    public string currency;
    public string quantity;
    public string status;
    public string signed_request;
}

//cancel
public class FacebookCancelResult {
    public bool cancelled;
}

//error
public class FacebookError
{
    public string error_code;
    public string error_message;
}

//score
public class FbScores
{
    public List<FbScoreData> data;
    
}
public class FbScoreData
{
    public FbScoreUserData user;    public int score;
    public FbScoreAppData application;
}
public class FbScoreUserData
{
    public string id;
    public string name;
}
public class FbScoreAppData
{
    public string id;
    public string name;
    /// <summary>
    /// Capitalised because namespace is a C# keyword; Newtonsoft.Json matches member names
    /// case-insensitively, so a reply's namespace key still fills this field.
    /// </summary>
    public string Namespace;
}

//me
public class FacebookPictureData {
    public string url;
}
public class FacebookPicture {
    public FacebookPictureData data;
}
public class FacebookMe {
    public string id;
    public string name;
    public string first_name;
    public string email;
    public FacebookPicture picture;
}
public class InviteFriends {
    public List<InviteFriendData> data;
}
