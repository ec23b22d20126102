/*
 * Provides one FacebookController that is created on first use and kept across scenes, and
 * declares the fields and events for initialization, login, sharing and screenshot upload.
 * Instance is the entry point and builds the object the first time it is read.
 */
using UnityEngine;
using System;

public class FacebookController : MonoBehaviour
{
    string str_FBname;
    public string str_FbID;
    public GameObject canvas;

    Uri shareUrl;
    string shareHeaderTitle;
    string shareArticleDescription;
    Uri sharePhotoUrl;
    WWWForm screenshotData;

    public delegate void OnFacebookInitialize();
    public event OnFacebookInitialize onFacebookInitialize;
    public delegate void OnFacebookLogin();
    public event OnFacebookLogin onFacebookLogin;
    public delegate void OnFacebookShare();
    public event OnFacebookShare onFacebookShare;
    public delegate void OnFacebookScreenshotUpload();
    public event OnFacebookScreenshotUpload onFacebookScreenshotUploadDone;

    static FacebookController _instance;
    static UnityEngine.Object _lock = new UnityEngine.Object();

    public static FacebookController Instance
    {
        get
        {
            lock (_lock)
            {
                // On first access a new GameObject is made to carry the component, and
                // DontDestroyOnLoad keeps it, and every handler subscribed to its events, alive
                // across scene loads.
                if (_instance == null)
                {
                    GameObject go = new GameObject("[Singleton] FacebookController");
                    _instance = go.AddComponent<FacebookController>();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }
    }

    /// <summary>
    /// Exposes the GameObject this component sits on.
    /// </summary>
    public GameObject myGob
    {
        get { return gameObject; }
    }
}
