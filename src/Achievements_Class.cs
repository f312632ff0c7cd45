/*
 * One achievement as GameDataManager.GetAchievement_List reads it from the achievements data
 * (<achievement id idgoogle status totalcount limitcount>): status 1 = unlocked, totalcount =
 * objects counted so far, limitcount = count that unlocks it, MarketPlaceId = the store's id.
 */
public class Achievements_Class
{
	public int Id;
	public int Status;
	public int TotalCount;
	public int LimitCount;
	public string MarketPlaceId;
	public int LastStatus;
	public bool IsReported;

	public Achievements_Class(int id, int status, int totalCount, int limitCount, string marketPlaceId, int lastStatus, bool isReported)
	{
		Id = id;
		Status = status;
		TotalCount = totalCount;
		LimitCount = limitCount;
		MarketPlaceId = marketPlaceId;
		LastStatus = lastStatus;
		IsReported = isReported;
	}
}
