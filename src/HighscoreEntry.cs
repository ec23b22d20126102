/// <summary>
/// One line of the local top ten, stored through JsonUtility. A class, so WriteScore finds a new
/// entry by reference.
/// </summary>
[System.Serializable]
public class HighscoreEntry {
	public int score;
	public string playerName;
}
