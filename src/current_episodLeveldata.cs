/// <summary>
/// Plain record holding one level's id, ratings, status and score, each set once by its
/// constructor.
/// </summary>
public class current_episodLeveldata
{
	public int level_id;
	
	public int ratings;
	
	public int status;
	
	public int score;
	
	public current_episodLeveldata(int _level_id, int _ratings, int _status, int _score)
	{
		this.level_id = _level_id;
		this.ratings = _ratings;
		this.status = _status;
		this.score = _score;
	}
}
