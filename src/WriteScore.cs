/*
 * Keeps a ten-entry local highscore table as one JSON line per entry in a file under
 * persistentDataPath. Start creates the file with ten placeholder entries if it is missing.
 * ProcessScores reads the ten lines and puts the new score in an eleventh slot, sorting when it
 * beats last place. It rewrites the first ten entries only if the new one made the table. Pressing
 * Y feeds in a random score.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

public class WriteScore : MonoBehaviour {

	int placeholderScore;
	string filepath;
	string placeholderName = "CAPITOLA_";
	List<string> fileLines = new List<string>();
	/// <summary>
	/// Ten entries from the file plus one slot for the new score.
	/// </summary>
	HighscoreEntry[] scores = new HighscoreEntry[11];

	// Use this for initialization
	void Start () {

		filepath = Application.persistentDataPath + "/EltedexVRLocalHighscores.txt";

		if (!File.Exists(filepath))
		{
			File.Create(filepath).Dispose();

            FillEmptyList();
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown (KeyCode.Y)) {
			ProcessScores(Random.Range (100, 100000));
		}
	}

	void FillEmptyList()
	{

		File.WriteAllText (filepath, string.Empty);

		HighscoreEntry entry = new HighscoreEntry ();
		// placeholderScore is never assigned, so placeholders score 0.
		entry.score = placeholderScore;
		entry.playerName = placeholderName;

		for (int k = 0; k < 10; k++) {

			File.AppendAllText (filepath, JsonUtility.ToJson(entry) + "\r\n");
		}

	}

	public void ProcessScores(int score)
	{
		StreamReader reader = File.OpenText(filepath);
		fileLines = reader.ReadToEnd().Split('\n').ToList();
		reader.Close();

		for (int i = 0; i < 10; i++) {

			scores [i] = JsonUtility.FromJson<HighscoreEntry> (fileLines [i]);
		}

		HighscoreEntry entry = new HighscoreEntry ();
		entry.score = score;
		entry.playerName = "_____";

		scores [10] = entry;

		// Only a score strictly above tenth place is sorted in; a tie with tenth place leaves the
		// table unchanged.
		if (scores [10].score > scores [9].score) {
			ManualSort ();
		}

		// IndexOf matches by reference, so it finds this new entry even if a stored one has the
		// same score; index 10 means it sorted to last and is dropped.
		if (System.Array.IndexOf (scores, entry) < 10) {
			print ("Player: " + entry.playerName + " has got place: " + (System.Array.IndexOf (scores, entry) + 1) + " in the highscores with a score of: " + entry.score);
			WriteScoresToFile ();
		} else {
			print ("No highscore!");
		}

	}

	void WriteScoresToFile()
	{
		File.WriteAllText (filepath, string.Empty);

		for (int i = 0; i < 10; i++) {
			File.AppendAllText (filepath, JsonUtility.ToJson (scores [i]) + "\r\n");
		}
	}

	void ManualSort()
	{	
		bool swapped;

		int n = scores.Length;
		do
		{
			swapped = false;
			n = n - 1;
			for (int i = 0; i < n; i++)
			{   
				// Descending bubble sort with strict <, so entries with equal scores keep their
				// order and the new entry stays below older equal scores.
				if (scores[i].score < scores[i + 1].score)
				{
					HighscoreEntry temp = scores[i + 1];
					scores[i + 1] = scores[i];
					scores[i] = temp;
					swapped = true;

				}
			}
		} while (swapped == true);
	}
}
