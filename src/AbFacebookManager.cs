/*
 * Wraps the Facebook SDK in a frame-driven state machine that serves caller requests through one
 * shared set of fields. A public request method records the caller GameObject and its complete and
 * fail method names, raises a pending flag and resets the state to NONE. Update then steps through
 * NONE, INIT, LOGIN and GET_PERMISSIONS to WAITING_FOR_REQUEST, which hands the first raised flag
 * to its own state. Each state runs its entry work once, guarded by isEnter, which ChangeState
 * clears; SDK callbacks report back by setting result flags that Update polls or by messaging the
 * caller directly. Results reach the caller through SendMessage, with the fetched data object as
 * the argument where there is one, and a new request replaces the target used by any callback
 * still pending.
 */
using UnityEngine;
using System.Collections.Generic;
using OBNONO.Utility;
using Facebook;

public class AbFacebookManager : MonoSingleton<AbFacebookManager>
{
    public FacebookMe fbMe;
    public FacebookFriends fbFriends;
    public InviteFriends fbInviteFriends;
    public PermissionsContainer permissionsContainer;
    /// <summary>
    /// Starts at NONE so the first Update begins initialisation without any request. DISABLED, set
    /// when permissions fail to parse, does nothing until a public request resets the state to
    /// NONE.
    /// </summary>
    public FACEBOOK_STATE currentState = FACEBOOK_STATE.NONE;
    /// <summary>
    /// Used as the limit in the invitable-friends query; RequestInviteFriends overwrites it, and 50
    /// applies until then.
    /// </summary>
    private int _requestInviteFriendsCount = 50;
    /// <summary>
    /// True once the current state has run its entry block; ChangeState clears it so the next
    /// Update runs the new state's entry work exactly once.
    /// </summary>
    bool isEnter;
    /// <summary>
    /// Set by OnInitComplete and never cleared.
    /// </summary>
    bool isInit;
    /// <summary>
    /// Once true, LOGIN skips straight to WAITING_FOR_REQUEST, so permissions are fetched once
    /// unless EXTEND_PERMISSIONS clears this to force a refetch.
    /// </summary>
    bool isGetPermissions;
    bool hasUserDataPermissions;
    /// <summary>
    /// Shared by every request: the object that receives SendMessage calls and the names of its
    /// success and failure methods.
    /// </summary>
    GameObject _requestGameObject;
    string _requestCompleteFunctionName;
    string _requestFailFunctionName;
    //requests====================================
    bool isLogin;
    /// <summary>
    /// Each isRequest/isPay/isPostScore/isRead flag is raised by a public method and cleared on
    /// entry to its state; each isGet flag is raised by an SDK callback and polled by Update.
    /// </summary>
    bool isRequestMe;
    bool isGetMe;
    bool isRequestFriends;
    bool isGetFriends;
    bool isRequestInviteFriends;
    bool isGetInviteFriends;
    bool isPay;
    string payProductUrl;
    bool isPostScore;
    int score;
    bool isReadAppScore;
    bool isReadMeScore;
    bool isExtendPermission;


    void Start()
    {
        // Keeps the manager and its session state alive across scene loads.
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        switch (currentState)
        {
            case FACEBOOK_STATE.DISABLED:
                break;

            // NONE lasts one frame and only exists so every request restarts from initialisation.
            case FACEBOOK_STATE.NONE:
                if (!isEnter)
                {
                    isEnter = true;
                    ChangeState(FACEBOOK_STATE.INIT);
                }
                break;

            case FACEBOOK_STATE.INIT:
                if (!isEnter)
                {
                    isEnter = true;
                    // After a reset to NONE the SDK is usually already initialised, so Init is not
                    // called again.
                    if (FB.IsInitialized)
                    {
                        ChangeState(FACEBOOK_STATE.LOGIN);
                    }
                    else {
                        FB.Init(OnInitComplete);
                    }
                    
                }
                // Polled each frame because OnInitComplete arrives asynchronously.
                if(isInit)
                {
                    ChangeState(FACEBOOK_STATE.LOGIN);
                }
                break;

            case FACEBOOK_STATE.LOGIN:
                if (!isEnter)
                {
                    isEnter = true;

                    // When already logged in, OnLoginComplete is called directly so a Login
                    // request still gets its complete message.
                    if (!FB.IsLoggedIn)
                    {
                        FB.Login("email, user_friends, publish_actions", OnLoginComplete);
                    }
                    else
                    {
                        OnLoginComplete(null);
                    }
                }
                    // Checked every frame; if login is cancelled the state stays in LOGIN with its
                    // entry done, and nothing further happens until a public request resets to
                    // NONE.
                    if (FB.IsLoggedIn)
                    {
                        if(isGetPermissions)
                        {
                            ChangeState(FACEBOOK_STATE.WAITING_FOR_REQUEST);
                        }
                        else
                        {
                            ChangeState(FACEBOOK_STATE.GET_PERMISSIONS);
                        }
                    }
                break;
            case FACEBOOK_STATE.GET_PERMISSIONS:
                if (!isEnter)
                {
                    isEnter = true;
                    GetPermissions();
                }
                // GetPermissionCallBack sets the flag on success; on a parse failure it moves the
                // state to DISABLED instead.
                if (isGetPermissions)
                {
                    ChangeState(FACEBOOK_STATE.WAITING_FOR_REQUEST);
                }
                break;

			// Computes hasUserDataPermissions on entry; this case has no exit, so only a public
			// request's reset leaves it.
			case FACEBOOK_STATE.CHECK_USER_DATA_PERMISSIONS:
                if (!isEnter)
                {
                    isEnter = true;
                    hasUserDataPermissions = HasUserDataPermissions();
                }
                break;
            // Re-runs login for the permission list, then clears isGetPermissions and refetches
            // permissions; GET_PERMISSIONS then returns to WAITING_FOR_REQUEST.
            case FACEBOOK_STATE.EXTEND_PERMISSIONS:
                if (!isEnter)
                {
                    isEnter = true;
                    isExtendPermission = false;
                    ExtendPermission();
                }
                if(isExtendPermission)
                {
                    isGetPermissions = false;
                    ChangeState(FACEBOOK_STATE.GET_PERMISSIONS);
                }
                break;
            case FACEBOOK_STATE.WAITING_FOR_REQUEST:
                // Flags are served in this fixed order: me, friends, invitable friends, pay, post
                // score, app scores, my score. Flags stay raised across resets, so several pending
                // requests are served one after another, all reporting to the last stored target.
                if (isRequestMe)
                {
                    ChangeState(FACEBOOK_STATE.REQUEST_ME);
                }
                else if (isRequestFriends)
                {
                    ChangeState(FACEBOOK_STATE.REQUEST_FRIENDS);
                }
                else if (isRequestInviteFriends)
                {
                    ChangeState(FACEBOOK_STATE.REQUEST_INVITE_FRIENDS);
                }
                else if (isPay)
                {
                    ChangeState(FACEBOOK_STATE.PAY);
                }
                else if (isPostScore)
                {
                    // Uses the permissions fetched in GET_PERMISSIONS; without a granted
                    // publish_actions the request fails and the state resets to NONE, rerunning
                    // the chain back to waiting.
                    if(HasPublicActionPermission())
                    {
                        ChangeState(FACEBOOK_STATE.POST_SCORE);
                    }
                    else {
                        isPostScore = false;
                        _requestGameObject.SendMessage(_requestFailFunctionName);
                        ChangeState(FACEBOOK_STATE.NONE);
                    }
                    
                } 
                else if (isReadAppScore)
                {
                    ChangeState(FACEBOOK_STATE.READ_APP_SCORES);
                }
                else if (isReadMeScore)
                {
                    ChangeState(FACEBOOK_STATE.READ_ME_SCORE);
                }
                break;
            case FACEBOOK_STATE.REQUEST_ME:
                if (!isEnter)
                {
                    isEnter = true;
                    isRequestMe = false;
                    GetMe();
                }
                // OnCompleteGetMe raises this; fbMe is sent as the argument and the machine
                // returns to waiting so another pending flag can be served.
                if(isGetMe)
                {
                    isGetMe = false;
                    _requestGameObject.SendMessage(_requestCompleteFunctionName, fbMe);
                    ChangeState(FACEBOOK_STATE.WAITING_FOR_REQUEST);
                }
                break;
            case FACEBOOK_STATE.REQUEST_FRIENDS:
                if (!isEnter)
                {
                    isEnter = true;
                    isRequestFriends = false;
                    GetFriends();
                }
                if (isGetFriends)
                {
                    isGetFriends = false;
                    _requestGameObject.SendMessage(_requestCompleteFunctionName, fbFriends);
                    ChangeState(FACEBOOK_STATE.WAITING_FOR_REQUEST);
                }
                break;
            case FACEBOOK_STATE.REQUEST_INVITE_FRIENDS:
                if (!isEnter)
                {
                    isEnter = true;
                    isRequestInviteFriends = false;
                    GetInviteFriends();
                }
				if (isGetInviteFriends)
                {
                    isGetInviteFriends = false;
                    _requestGameObject.SendMessage(_requestCompleteFunctionName, fbInviteFriends);
                    ChangeState(FACEBOOK_STATE.WAITING_FOR_REQUEST);
                }
				break;
            // Leaves this state only through OnPayCallback, which returns to WAITING_FOR_REQUEST.
            case FACEBOOK_STATE.PAY:
                if (!isEnter)
                {
                    isEnter = true;
                    isPay = false;
                    StartPay();
                }
                break;
            // This state and the two score-reading states have no exit in Update, and their
            // callbacks do not change state, so they stay until the next public request resets to
            // NONE.
            case FACEBOOK_STATE.POST_SCORE:
                if (!isEnter)
                {
                    isEnter = true;
                    isPostScore = false;
                    StartPostScore();
                }
                break;
            case FACEBOOK_STATE.READ_APP_SCORES:
                if (!isEnter)
                {
                    isEnter = true;
                    isReadAppScore = false;
                    StartReadAppScores();
                }
                break;
            case FACEBOOK_STATE.READ_ME_SCORE:
                if (!isEnter)
                {
                    isEnter = true;
                    isReadMeScore = false;
                    StartReadMeScore();
                }
                break;
        }
    }

    /// <summary>
    /// Because isEnter is cleared here, the new state's entry block runs on the next Update, even
    /// when the change comes from an SDK callback.
    /// </summary>
    void ChangeState(FACEBOOK_STATE state)
    {
        isEnter = false;
        currentState = state;
    }



    /// <summary>
    /// Resets to NONE so the whole init, login and permissions chain runs again; steps already done
    /// pass in a frame or two.
    /// </summary>
    public void Login(GameObject requestGameObject, string requestCompleteFunctionName, string requestFailFunctionName) {
        ChangeState(FACEBOOK_STATE.NONE);

        isLogin = true;

        _requestGameObject = requestGameObject;
        _requestCompleteFunctionName = requestCompleteFunctionName;
        _requestFailFunctionName = requestFailFunctionName;
    }

    public void RequestMe(GameObject requestGameObject, string requestCompleteFunctionName, string requestFailFunctionName) {
        ChangeState(FACEBOOK_STATE.NONE);

        isRequestMe = true;

        _requestGameObject = requestGameObject;
        _requestCompleteFunctionName = requestCompleteFunctionName;
        _requestFailFunctionName = requestFailFunctionName;
    }

    public void RequestFriends(GameObject requestGameObject, string requestCompleteFunctionName, string requestFailFunctionName)
    {
        ChangeState(FACEBOOK_STATE.NONE);

        isRequestFriends = true;

        _requestGameObject = requestGameObject;
        _requestCompleteFunctionName = requestCompleteFunctionName;
        _requestFailFunctionName = requestFailFunctionName;
    }

    /// <summary>
    /// The count becomes the limit of the invitable-friends query sent on entry to
    /// REQUEST_INVITE_FRIENDS.
    /// </summary>
    public void RequestInviteFriends(GameObject requestGameObject, int requestInviteFriendsCount, string requestCompleteFunctionName, string requestFailFunctionName)
    {
        ChangeState(FACEBOOK_STATE.NONE);

        isRequestInviteFriends = true;

        _requestInviteFriendsCount = requestInviteFriendsCount;

        _requestGameObject = requestGameObject;
        _requestCompleteFunctionName = requestCompleteFunctionName;
        _requestFailFunctionName = requestFailFunctionName;
    }
    
	/// <summary>
	/// Bypasses the state machine: it stores the target and opens the app request dialog at once
	/// for the given invite tokens, with no login check here.
	/// </summary>
	public void InviteFriends(GameObject requestGameObject, string[] inviteTokens, string requestCompleteFunctionName, string requestFailFunctionName)
    {
        _requestGameObject = requestGameObject;
        _requestCompleteFunctionName = requestCompleteFunctionName;
        _requestFailFunctionName = requestFailFunctionName;

        FB.AppRequest("Evbelio Rumble now available on iOS and Android", inviteTokens, null, null, null, string.Empty, "Play Evbelio Rumble with me!", OnInviteFriends);
	}

    /// <summary>
    /// Checks in order: a cancelled dialog fails, then a reply carrying an error_code fails, then
    /// the SDK's own Error decides. Parse exceptions are swallowed, so text that is not JSON falls
    /// through to the Error check.
    /// </summary>
    private void OnInviteFriends(FBResult result)
    {
        Debug.LogError("INVITE RESULT : " + result.Text);

        try
        {
            var cancelResult = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookCancelResult>(result.Text);
            if (cancelResult != null && cancelResult.cancelled)
            {
                _requestGameObject.SendMessage(_requestFailFunctionName);
                return;
            }
        }
        catch { }

        try
        {
            var error = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookError>(result.Text);
            if (error != null && !string.IsNullOrEmpty(error.error_code))
            {
                _requestGameObject.SendMessage(_requestFailFunctionName);
                return ;
            }
        }
        catch { }

        if(result.Error==null)
        {
            _requestGameObject.SendMessage(_requestCompleteFunctionName);
        }
        else
        {
            _requestGameObject.SendMessage(_requestFailFunctionName);
        }
        
    }


    /// <summary>
    /// The product URL is kept for StartPay, which runs on entry to PAY.
    /// </summary>
    public void Pay(GameObject requestGameObject, string productUrl, string requestCompleteFunctionName, string requestFailFunctionName)
    {
        ChangeState(FACEBOOK_STATE.NONE);

        isPay = true;
        payProductUrl = productUrl;

        _requestGameObject = requestGameObject;
        _requestCompleteFunctionName = requestCompleteFunctionName;
        _requestFailFunctionName = requestFailFunctionName;
    }

    void StartPay()
    {
        // Opens the canvas payment dialog for the stored product with the purchaseitem action,
        // passing 1 for the three count arguments.
        FB.Canvas.Pay(payProductUrl, "purchaseitem", 1, 1, 1, null, null, null, OnPayCallback);
        
    }

    /// <summary>
    /// The score is kept until POST_SCORE's entry, where StartPostScore sends it.
    /// </summary>
    public void PostScore(GameObject requestGameObject, int scoreVal, string requestCompleteFunctionName, string requestFailFunctionName)
    {
        ChangeState(FACEBOOK_STATE.NONE);

        isPostScore = true;
        score = scoreVal;

        _requestGameObject = requestGameObject;
        _requestCompleteFunctionName = requestCompleteFunctionName;
        _requestFailFunctionName = requestFailFunctionName;
    }

    public void ReadAppScores(GameObject requestGameObject, string requestCompleteFunctionName, string requestFailFunctionName)
    {
        ChangeState(FACEBOOK_STATE.NONE);

        isReadAppScore = true;

        _requestGameObject = requestGameObject;
        _requestCompleteFunctionName = requestCompleteFunctionName;
        _requestFailFunctionName = requestFailFunctionName;
    }

    public void ReadMeScores(GameObject requestGameObject, string requestCompleteFunctionName, string requestFailFunctionName)
    {
        ChangeState(FACEBOOK_STATE.NONE);

        isReadMeScore = true;

        _requestGameObject = requestGameObject;
        _requestCompleteFunctionName = requestCompleteFunctionName;
        _requestFailFunctionName = requestFailFunctionName;
    }



    

    void OnInitComplete()
    {
        Debug.Log("FB INIT COMPLETED!");
        isInit = true;
    }

    /// <summary>
    /// Called by the SDK after login, or directly with null when already logged in. Not being
    /// logged in sends the fail message whether or not Login was the request; isLogin is cleared
    /// afterwards so later passes through LOGIN do not repeat the complete message.
    /// </summary>
    void OnLoginComplete(FBResult result)
    {
        Debug.Log("FB LOGIN COMPLETED!");
        

        if (!FB.IsLoggedIn)
        {
            Debug.Log("FB CANCEL LOGIN!");
            _requestGameObject.SendMessage(_requestFailFunctionName);
        }
        else {
            if (isLogin)
            {
                _requestGameObject.SendMessage(_requestCompleteFunctionName);
            }
        }
        isLogin = false;
    }

    void GetPermissions()
	{
        if (FB.IsLoggedIn)
        {
            FB.API("me?fields=permissions", HttpMethod.GET, GetPermissionCallBack);
        }
	}

    /// <summary>
    /// Any exception while parsing disables the manager. The null check matters because the chain
    /// also runs at startup before any request has stored a target.
    /// </summary>
    void GetPermissionCallBack(FBResult result)
    {
        Debug.Log("RESULT : " + result.Text);
        try
        {
            permissionsContainer = Newtonsoft.Json.JsonConvert.DeserializeObject<PermissionsContainer>(result.Text);
            isGetPermissions = true;
        }
        catch
        {
            isGetPermissions = false;
            ChangeState(FACEBOOK_STATE.DISABLED);
            if (_requestGameObject != null)
                _requestGameObject.SendMessage(_requestFailFunctionName);
        }
    }

    /// <summary>
    /// Scans the whole list and returns true when any entry is email with status granted; an empty
    /// list gives false.
    /// </summary>
    bool HasUserDataPermissions()
    {
        bool HasUserDataPermissionsCheck = false;
        foreach (var permission in permissionsContainer.permissions.data)
        {
            if (permission.permission == "email" && permission.status == "granted")
            {
                HasUserDataPermissionsCheck = true;
            }
        }

        return HasUserDataPermissionsCheck;
    }

    /// <summary>
    /// Same scan as HasUserDataPermissions, but for publish_actions.
    /// </summary>
    bool HasPublicActionPermission()
    {
        bool HasPublicActionPermissionCheck = false;
        foreach (var permission in permissionsContainer.permissions.data)
        {
            if (permission.permission == "publish_actions" && permission.status == "granted")
            {
                HasPublicActionPermissionCheck = true;
            }
        }

        return HasPublicActionPermissionCheck;
    }

    void CheckUserDataPermissions()
	{
		
	}



    public void GetMe()
    {
        // Requests the fields FacebookMe holds; picture.type(normal) returns the nested
        // picture.data.url shape.
        FB.API("me?fields=id,name,first_name,email,picture.type(normal)", HttpMethod.GET, OnCompleteGetMe);
    }
    /// <summary>
    /// Success is decided only by whether deserialization throws; on success Update sends fbMe, on
    /// failure the fail message is sent here and the state returns to waiting.
    /// </summary>
    void OnCompleteGetMe(FBResult result)
    {
        Debug.Log("RESULT : " + result.Text);
        try
        {
            fbMe = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookMe>(result.Text);
            isGetMe = true;
        }
        catch
        {
            isGetMe = false;
            _requestGameObject.SendMessage(_requestFailFunctionName);
            ChangeState(FACEBOOK_STATE.WAITING_FOR_REQUEST);
        }
    }

    public void GetFriends()
    {
        FB.API("me/friends?fields=name,picture", HttpMethod.GET, OnCompleteGetFriends);
    }
    /// <summary>
    /// Same pattern as OnCompleteGetMe, filling fbFriends for Update to send.
    /// </summary>
    void OnCompleteGetFriends(FBResult result)
    {
        Debug.Log("RESULT : " + result.Text);
        try
        {
            fbFriends = Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookFriends>(result.Text);
            isGetFriends = true;
        }
        catch
        {
            isGetFriends = false;
            _requestGameObject.SendMessage(_requestFailFunctionName);
            ChangeState(FACEBOOK_STATE.WAITING_FOR_REQUEST);
        }
    }

    public void GetInviteFriends()
    {
        // InvariantCulture keeps the number free of locale-specific characters, so a count of 50
        // gives me/invitable_friends?limit=50.
        FB.API("me/invitable_friends?limit=" + _requestInviteFriendsCount.ToString(System.Globalization.CultureInfo.InvariantCulture), HttpMethod.GET, OnCompleteGetInviteFriends);
    }
    /// <summary>
    /// Logs any SDK error but, like the other fetches, decides success only by whether
    /// deserialization throws.
    /// </summary>
    void OnCompleteGetInviteFriends(FBResult result)
    {
        if (result.Error != null)
            Debug.Log("RESULT ERROR : " + result.Error);

        Debug.Log("RESULT : " + result.Text);
        try
        {
            fbInviteFriends = Newtonsoft.Json.JsonConvert.DeserializeObject<InviteFriends>(result.Text);
            isGetInviteFriends = true;
        }
        catch
        {
            isGetInviteFriends = false;
            _requestGameObject.SendMessage(_requestFailFunctionName);
            ChangeState(FACEBOOK_STATE.WAITING_FOR_REQUEST);
        }
    }

    /// <summary>
    /// A status of completed sends the complete message; any other status, a null status that
    /// throws on Equals, or a parse failure sends the fail message. The state always returns to
    /// WAITING_FOR_REQUEST afterwards.
    /// </summary>
    void OnPayCallback(FBResult result)
    {
        Debug.Log("RESULT : " + result.Text);
        if (result != null)
        {
            try
            {
                PayCallbackData payCallback = Newtonsoft.Json.JsonConvert.DeserializeObject<PayCallbackData>(result.Text);
                if (payCallback.status.Equals("completed"))
                {
                    _requestGameObject.SendMessage(_requestCompleteFunctionName);
                }
                else
                {
                    _requestGameObject.SendMessage(_requestFailFunctionName);
                }
            }
            catch
            {
                _requestGameObject.SendMessage(_requestFailFunctionName);
            }
        }
        else
        {
            _requestGameObject.SendMessage(_requestFailFunctionName);
        }

        ChangeState( FACEBOOK_STATE.WAITING_FOR_REQUEST);
    }

    /// <summary>
    /// Asks for the same permission list again through login; does nothing when not logged in, so
    /// EXTEND_PERMISSIONS would then wait indefinitely.
    /// </summary>
    public void ExtendPermission()
    {
        if (FB.IsLoggedIn)
        {
            FB.Login("email, user_friends, publish_actions", OnExtendPermission);
        }
    }

    /// <summary>
    /// A reply without an SDK error raises isExtendPermission, which EXTEND_PERMISSIONS polls to
    /// trigger a permissions refetch.
    /// </summary>
    void OnExtendPermission(FBResult result)
    {
        Debug.Log(result.Text);
        if (result.Error != null)
            Debug.Log("RESULT ERROR : " + result.Error);
        else
            isExtendPermission = true;
    }

    /// <summary>
    /// Fire-and-forget app request dialog; the callback only logs the response and no caller is
    /// notified.
    /// </summary>
    public void Request()
    {
        if (FB.IsLoggedIn)
        {
            FacebookDelegate callback = RequestCallback;
            string message = "Come play this great game!";
            FB.AppRequest(message, null, null, null, null, string.Empty, string.Empty, callback);
        }
    }

    void RequestCallback(FBResult response)
    {
        Debug.Log(response.Text);
    }

    /// <summary>
    /// Posts a feed story only when logged in; unused arguments are passed as empty strings and the
    /// result is only logged.
    /// </summary>
    public void Feed(string link, string linkName, string linkCaption, string linkDescription, string picture)
    {
        if (FB.IsLoggedIn)
        {
            FB.Feed(string.Empty, link, linkName, linkCaption, linkDescription, picture, string.Empty, string.Empty, string.Empty, string.Empty, null, FeedCallback);
        }
    }

    void FeedCallback(FBResult result)
    {
        Debug.Log(result.Text);
    }

    /// <summary>
    /// Only logs out of the SDK; fbMe, isGetPermissions and the other cached fields are kept, so a
    /// later pass through LOGIN skips refetching permissions.
    /// </summary>
    public void LogoutFacebook()
    {
        FB.Logout();
    }


    //Score==========================================

    void StartPostScore()
    {
        // Sends the stored score as the score form field of a POST to the user's scores.
        var scoreDict = new Dictionary<string, string>();
        scoreDict["score"] = score.ToString();
        FB.API("/me/scores", HttpMethod.POST, OnPostScore, scoreDict);
    }

    /// <summary>
    /// The SDK's Error alone decides the message; the state is not changed here.
    /// </summary>
    void OnPostScore(FBResult result)
    {
        if (result.Error == null)
            _requestGameObject.SendMessage(_requestCompleteFunctionName);
        else
            _requestGameObject.SendMessage(_requestFailFunctionName);
    }

    void StartReadAppScores()
    {
        // Reads the app's score list limited to five entries.
        FB.API(FB.AppId+"/scores?limit=5", HttpMethod.GET, OnReadAppScores);
    }

    /// <summary>
    /// Deserializes before checking Error, so unparsable text fails through the catch; on success
    /// the FbScores object is the message argument.
    /// </summary>
    void OnReadAppScores(FBResult result)
    {
       
        try
        {
            FbScores appScores = Newtonsoft.Json.JsonConvert.DeserializeObject<FbScores>(result.Text);
            if (result.Error == null)
                _requestGameObject.SendMessage(_requestCompleteFunctionName,appScores);
            else
                _requestGameObject.SendMessage(_requestFailFunctionName);
        }
        catch
        {
            _requestGameObject.SendMessage(_requestFailFunctionName);
        }
    }

    void StartReadMeScore()
    {
        // Reads the current user's own scores; OnReadMeScore reports them the same way as
        // OnReadAppScores.
        FB.API("/me/scores", HttpMethod.GET, OnReadMeScore);
    }

    void OnReadMeScore(FBResult result)
    {
        
        try {
            FbScores meScores = Newtonsoft.Json.JsonConvert.DeserializeObject<FbScores>(result.Text);
            if (result.Error == null)
                _requestGameObject.SendMessage(_requestCompleteFunctionName,meScores);
            else
                _requestGameObject.SendMessage(_requestFailFunctionName);
        } catch {
            _requestGameObject.SendMessage(_requestFailFunctionName);
        }
    }
}
