/*
 * Registers the logged-in Oculus Go user with the score server when the scene starts, and tries
 * again every 15 seconds while the internet is unreachable.
 */
using UnityEngine;
using DG.Tweening;

public class Register : MonoBehaviour
{
    void Awake()
    {
        TryRegister();

    }

    void TryRegister()
    {
        if (Config.Platform == Config.PLATFORM.OCULUS_GO)
        {
            if (OculusHandlerSingleton.Instance.hasUser && (Application.internetReachability != NetworkReachability.NotReachable))
            {
                OculusHandlerSingleton.Instance.RegisterButton();
                Debug.Log("User is registered on the score server.");
            }
            else if (OculusHandlerSingleton.Instance.hasUser && (Application.internetReachability == NetworkReachability.NotReachable))
            {
                Debug.Log("User is logged in but the internet could not be reached. Trying again in 15 seconds");
                // The retry is tied to this component so OnDestroy can cancel a pending call; with
                // no logged-in user nothing is scheduled.
                DG.Tweening.DOVirtual.DelayedCall(15, TryRegister).SetTarget(this);
            }
        }

    }

    void OnDestroy()
    {
        DG.Tweening.DOTween.Kill(this);
    }
}
