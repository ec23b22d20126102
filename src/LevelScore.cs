/// <summary>
/// One level's tally; oldHighscore is the best score stored before this run.
/// </summary>
public class LevelScore {
	public int score;
	public int monsters;
	public int doritos;
	public int oldHighscore;
}
