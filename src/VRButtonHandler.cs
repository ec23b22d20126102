/*
 * Drives the end-of-level screens from a count of mouse-button presses and uploads or fetches
 * scores through PostRequests. Each press in Update advances TransitionScreen and then acts on
 * whatever the reticle hits. On the first press, OCULUS_GO shows the online highscore view,
 * CARDBOARD goes to ContinueFacebook, and an offline device reloads the scene. The second press
 * leaves that view. The highscore view waits on PostRequests events: handlers subscribe before a
 * request is fired and unsubscribe themselves when called, so each subscription fires once. The
 * repeating internet check is tied to this object and killed in OnDestroy.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class VRButtonHandler : MonoBehaviour 
    {
    [SerializeField]
    private Reticle reticle;
    [SerializeField]
    string nextScene;

    public GameObject Obj_localHighscore;
    public GameObject Obj_facebookHighscore;
    public GameObject Obj_loadingMessage;
    public GameObject Obj_sharingScreen;

    public TextMesh txt_internetstatus;

    /// <summary>
    /// Counts every press, including ones that hit nothing; TransitionScreen picks the screen from
    /// it, so 1 and 2 step screens and any higher count only logs.
    /// </summary>
    int int_timesClicked = 0;
    /// <summary>
    /// Set by the upload-complete event; f_DelayedScoreRequest reads it to decide whether the score
    /// can be fetched at once or must wait for the upload.
    /// </summary>
    bool b_uploadcomplete = false;

    void Update() 
        {
        if (Input.GetMouseButtonDown(0))
            {
            int_timesClicked++;
            // The screen advances before the reticle is checked, so a press that hits a button
            // also moves the screen sequence on.
            TransitionScreen();
            if (reticle.hit.transform == null) {return;}
            if(reticle.hit.transform.tag == "vrButton")
                {
                ResetScene();
                }
            else if (reticle.hit.transform.tag == "facebookButton")
                {
                NextScene();
                }

            }
        }

    void TransitionScreen()
        {
        switch (int_timesClicked)
            {
            case 1:
                // On the first press an offline device skips the online highscore view and reloads
                // the current scene.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                    ResetScene();
                    }
                else
                    {
                    if (Config.Platform == Config.PLATFORM.OCULUS_GO)
                        {
                        ContinueOculus();
                        }
                    if (Config.Platform == Config.PLATFORM.CARDBOARD)
                        {
                        ContinueFacebook();
                        }
                    }
                break;
            case 2:
                Continue2();
                break;
            default:
                Debug.Log("No more screens to show. Player has to click button");
                break;
            }
        }

    void Start()
        {
        OculusHandlerSingleton.Instance.Init();

        CheckInternetStatus();
        }

    /// <summary>
    /// Reschedules itself every 2 seconds; the status text is only changed on OCULUS_GO, but the
    /// loop runs on every platform.
    /// </summary>
    void CheckInternetStatus()
        {
        if (Config.Platform == Config.PLATFORM.OCULUS_GO)
            {
            if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                txt_internetstatus.text = "CONNECT TO THE INTERNET TO VIEW THE GLOBAL HIGHSCORE_";
                }
            if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                txt_internetstatus.text = " ";
                }
            }
        // SetTarget(this) lets the DOKill in OnDestroy stop this loop; without it the delayed call
        // would outlive the object.
        DOVirtual.DelayedCall(2, CheckInternetStatus).SetTarget(this);
        }

    void OnDestroy()
        {
        this.DOKill();
        }

    void ResetScene()
        {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

    void NextScene()
        {
        SceneManager.LoadScene(nextScene);
        }

    void LoginWithFacebook()
        {
        }

    public void ContinueFacebook()
        {
        }

    public void ContinueOculus()
        {
        Obj_facebookHighscore.SetActive(true);
        Obj_localHighscore.transform.DOScale(Vector3.zero, 1f);
        // Reached with no user or no connection; inside it, being online means only the user is
        // missing, so the score is ranked by its value instead of by user ID.
        if (OculusHandlerSingleton.Instance.hasUser == false || Application.internetReachability == NetworkReachability.NotReachable)
            {
            if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                Obj_loadingMessage.SetActive(true);
                Obj_loadingMessage.transform.DOScale(Vector3.one, 1.5f);
                DOVirtual.DelayedCall(1.0f, RequestNonLoginScore);
                // ScaleFaceBookCanvasUp removes itself on its first call, so this subscription
                // fires once.
                PostRequests.Instance.d_OnDownloadComplete += this.ScaleFaceBookCanvasUp;
                }
            else
                {
                DOVirtual.DelayedCall(1.0f, ResetScene);
                }
            return;
            }
        if (Config.Platform == Config.PLATFORM.OCULUS_GO)
            {
            OculusHandlerSingleton.Instance.RegisterButton();
            }
        else if (Config.Platform == Config.PLATFORM.CARDBOARD)
            {
            }

        Obj_loadingMessage.SetActive(true);
        Obj_loadingMessage.transform.DOScale(Vector3.one, 1f);

        // A new highscore is uploaded first and fetched afterwards; otherwise the stored score is
        // fetched after 3 seconds. Example: oldHighscore 120 and score 150 give an upload at 1 s
        // and a fetch check at 3 s.
        if (LevelController.instance.GetCurrentLevelScore().oldHighscore < LevelController.instance.GetCurrentLevelScore().score)
            {
            DOVirtual.DelayedCall(1.0f, SendScore);
            // Cleared before the upload at 1 s can finish, so a flag left true by an earlier
            // upload cannot let the fetch skip the wait.
            b_uploadcomplete = false;
            DOVirtual.DelayedCall(3.0f, f_DelayedScoreRequest);

            
            // Subscribed now, before SendScore runs, so the completion of this upload is not
            // missed.
            PostRequests.Instance.d_OnUploadComplete += this.f_UploadComplete;
            }
        else
            {
            DOVirtual.DelayedCall(3.0f, RequestScore);
            PostRequests.Instance.d_OnDownloadComplete += this.ScaleFaceBookCanvasUp;
            }
        }

    void f_UploadComplete()
    {
        b_uploadcomplete = true;
        PostRequests.Instance.d_OnUploadComplete -= this.f_UploadComplete;
    }

    /// <summary>
    /// Runs 3 seconds in: if the upload has completed, the fetch starts now; otherwise RequestScore
    /// is hooked to the upload event and removes itself when it fires.
    /// </summary>
    void f_DelayedScoreRequest()
    {
        if (b_uploadcomplete)
        {
            RequestScore();
        }
        else
        {
            PostRequests.Instance.d_OnUploadComplete += this.RequestScore;
        }

        PostRequests.Instance.d_OnDownloadComplete += this.ScaleFaceBookCanvasUp;
    }

    void ScaleFaceBookCanvasUp()
        {
        // Unsubscribes first so a later download event does not replay the transition.
        PostRequests.Instance.d_OnDownloadComplete -= this.ScaleFaceBookCanvasUp;
        Obj_facebookHighscore.transform.DOScale(Vector3.one, 1f);
        Obj_loadingMessage.transform.DOScale(Vector3.zero, 0.8f);
        }

    void SendScore()
        {
        if (Config.Platform == Config.PLATFORM.CARDBOARD)
            {
            // CARDBOARD uploads the stored best score under FacebookController's ID, while
            // OCULUS_GO uploads the current level score under the Oculus user ID.
            PostRequests.Instance.uploadScore(FacebookController.Instance.str_FbID, PlayerPrefs.GetInt("bestScore"));
            }
        else if (Config.Platform == Config.PLATFORM.OCULUS_GO)
            {
            PostRequests.Instance.uploadScore(OculusHandlerSingleton.Instance.GetUserID(), LevelController.instance.GetCurrentLevelScore().score);
            }
        }

    void RequestScore()
        {
        // Removing a handler that was never added has no effect in C#, so the same method serves
        // both the direct call and the event path.
        PostRequests.Instance.d_OnUploadComplete -= this.RequestScore;
        // On other platforms no request is sent here.
        if (Config.Platform == Config.PLATFORM.OCULUS_GO)
            {
            PostRequests.Instance.getHighscore(OculusHandlerSingleton.Instance.GetUserID());
            }
        }

    void RequestNonLoginScore()
        {
        PostRequests.Instance.getHighscoreByScore(LevelController.instance.GetCurrentLevelScore().score);
        }

    /// <summary>
    /// Second screen step: shrinks the highscore view, then CARDBOARD shows the sharing screen and
    /// scales it to full size after 1 second, while OCULUS_GO reloads the scene after 1 second.
    /// </summary>
    public void Continue2()
        {
        Obj_facebookHighscore.transform.DOScale(Vector3.zero, 1f);
        if (Config.Platform == Config.PLATFORM.CARDBOARD)
            {
            Obj_sharingScreen.SetActive(true);
            DOVirtual.DelayedCall(1.0f, Continue2_ScaleUp);
            }
        else if (Config.Platform == Config.PLATFORM.OCULUS_GO)
            {
            DOVirtual.DelayedCall(1.0f, ResetScene);
            }
        }

    void Continue2_ScaleUp()
        {
        Obj_sharingScreen.transform.DOScale(Vector3.one, 1f);
        }
    }
