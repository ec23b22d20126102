/*
 * Lazily created, scene-persistent singleton that starts the Oculus Platform SDK, checks
 * entitlement and asks for the logged-in user asynchronously. SetData is the callback that stores
 * the user. Until it runs, each getter returns null and asks again, so callers must retry later.
 * RegisterButton sends the user's id, Oculus id and image URL to PostRequests once a user is
 * known.
 */
using UnityEngine;
using System.Collections.Generic;
using Oculus.Platform;
using Oculus.Platform.Models;

public class OculusHandlerSingleton : MonoBehaviour {
    private static OculusHandlerSingleton _instance;
    private User _user;
    private bool _hasUser;

    public static OculusHandlerSingleton Instance
    {
        get
        {
            if (_instance == null)
            {
                // AddComponent runs Awake at once, which sets _instance and calls Init before this
                // getter assigns the same object.
                var singletonObject = new GameObject("[Singleton]OculusHandler");
                _instance = singletonObject.AddComponent<OculusHandlerSingleton>();
                DontDestroyOnLoad(singletonObject);
            }
            return _instance;
        }
    }

    public bool hasUser
    {
        get { return _hasUser; }
        set { _hasUser = value; }
    }

	void Awake () 
	{
        // Any later copy destroys its own GameObject, so only the first instance and its Init
        // stay.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        Init();
	}

    public void Init()
    {
		// Initialise
		Core.Initialize("YOUR_OCULUS_APP_ID");

		// Check free app
		Entitlements.IsUserEntitledToApplication().OnComplete( (Message msg) => {
			if(msg.IsError){
				Debug.Log("Not sure how the user got this application but, it is free anyway. So we'll allow it for now...");
			}
		});
		Users.GetLoggedInUser().OnComplete(SetData);
    }
    
    private static Object _lock = new Object();
	public void RegisterButton()
	{
		// Without a user, this call only starts a fetch; the registration itself needs a later
		// call.
		if (_user == null) {
			Users.GetLoggedInUser().OnComplete(SetData);
			return;
		}
		PostRequests.Instance.registerUser(_user.ID.ToString(), _user.OculusID, _user.ImageURL);
	}

	public User GetUser()
    {
        if (_user == null && Users.GetLoggedInUser() != null)
        {
			Users.GetLoggedInUser().OnComplete(SetData);
        }
        return _user;
    }

    public Dictionary<string, string> GetUserData()
    {
        // GetUser can still return null here; until SetData has run there is no data to give.
        if(_user == null)
        {
            _user = this.GetUser();
        }
        if(_user == null)
            return null;

        Dictionary<string, string> userData = new Dictionary<string, string>();
        // The keys are id, name (the Oculus id) and imageurl.
        userData.Add("id", _user.ID.ToString());
		userData.Add ("name", _user.OculusID);
        userData.Add("imageurl", _user.ImageURL.ToString());

        return userData;
    }

    public string GetUserName()
    {
        if (_user == null)
        {
            _user = this.GetUser();
        }
		return _user?.OculusID;
    }

    public string GetUserID()
    {
        if (_user == null)
        {
            _user = this.GetUser();
        }

        return _user?.ID.ToString();
    }

    public string GetUserProfilePictureURL()
    {
        if (_user == null)
        {
            _user = this.GetUser();
        }
        return _user?.ImageURL.ToString();
    }

    public void SetData(Message msg)
	{
		_user = msg.GetUser();
        // hasUser turns true only for a non-null user and is never reset here.
        if(_user != null)
        {
            hasUser = true;
        }
        Debug.Log("Oculus user found.");
	}

}
