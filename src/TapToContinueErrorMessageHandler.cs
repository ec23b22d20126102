/*
 * Picks the typed prompt on enable from the login and network state. Each later SetText overwrites
 * the earlier one, so the missing-connection text replaces the missing-login text. The plain
 * prompt is set only when both a user and a connection exist.
 */
using UnityEngine;

public class TapToContinueErrorMessageHandler : MonoBehaviour 
{
	void OnEnable()
	{
		if(!OculusHandlerSingleton.Instance.hasUser)
		{
			GetComponent<TypeEffect>().SetText("LOGIN TO OCULUS TO ADD YOUR SCORE TO THE GLOBAL HIGHSCORE_\nTAP TO CONTINUE TO THE GLOBAL HIGHSCORE_");
		}

		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			GetComponent<TypeEffect>().SetText("CONNECT TO THE INTERNET TO ADD YOUR SCORE TO THE GLOBAL HIGHSCORE_\nTAP TO RESTART THE GAME_");
		}
		
		if(OculusHandlerSingleton.Instance.hasUser && Application.internetReachability != NetworkReachability.NotReachable)
		{
			GetComponent<TypeEffect>().SetText("TAP TO CONTINUE TO THE GLOBAL HIGHSCORE_");
		}	

	}
}
