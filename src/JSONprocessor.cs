using UnityEngine;
using SimpleJSON;

/// <summary>
/// Fills the online highscore rows from the score server's answer: an array with one entry a rank
/// (social_id, name, score, rank, image_url).
/// </summary>
public class JSONprocessor : MonoBehaviour {

	public RankElement[] rankElements;

	void Awake() {
		// PostRequests makes itself on first use, so it learns its processor from here.
		PostRequests.Instance.processorJSON = this;
	}

	public void processJSONarray(JSONNode ranks) {
		// The player's own row is found by the signed-in user's id; without a user none is marked.
		string ownId = OculusHandlerSingleton.Instance.hasUser ? OculusHandlerSingleton.Instance.GetUserID() : null;
		for (int i = 0; i < rankElements.Length; i++) {
			RankElement row = rankElements[i];
			// Rows past the end of the answer are hidden; a row is shown before filling, as filling
			// starts its picture download.
			row.gameObject.SetActive(i < ranks.Count);
			if (i >= ranks.Count) continue;

			JSONNode rank = ranks[i];
			string imageUrl = rank["image_url"].Value;
			row.FillElement(rank["social_id"].Value, rank["name"].Value, rank["score"].Value, rank["rank"].Value, imageUrl);
			if (imageUrl != "")
				row.EnableProfilePicture();
			if (rank["social_id"].Value == ownId)
				row.EnableRankBackground();
		}
	}
}
