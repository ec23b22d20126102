/*
 * Initializes the platform core, then checks whether the logged-in user is entitled to the
 * application and shows the result on the attached TextMesh. When entitled, it appends the user's
 * ID, Oculus ID and image URL once that lookup returns.
 */
using UnityEngine;
using Oculus.Platform;
using Oculus.Platform.Models;
using Google.ProtocolBuffers;


public class OculusUserHandler : MonoBehaviour {

	private TextMesh tMesh;

	void Start() {
		tMesh = GetComponent<TextMesh> ();
		Core.Initialize ("YOUR_OCULUS_APP_ID");
		Oculus.Platform.Users.GetLoggedInUser().OnComplete((Message msg) => {
			if(!msg.IsError){
				User user = msg.GetUser();	
			}
		});

		Entitlements.IsUserEntitledToApplication().OnComplete((Message msg) => { 
			if(msg.IsError){
				tMesh.text = "You do not own this game";
			}
			else{
				tMesh.text = "Searching for friends";
				string userText = "You are: \n";
				Users.GetLoggedInUser().OnComplete((Message m) => {
					// A failed lookup leaves the "Searching for friends" text in place.
					if(m.IsError) return;
					userText += m.GetUser().ID + "\n" + m.GetUser().OculusID + "\n" + m.GetUser().ImageURL;
					tMesh.text = userText;
				});
			}

		});


	}


}
