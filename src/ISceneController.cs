/// <summary>
/// A level's part that LevelPoint resets, starts and stops with the level.
/// </summary>
public interface ISceneController {
	void Init();
	void Play();
	void Stop();
}
