/*
 * Counts the objects that achievements are earned with (balloons, on-fire, gifts, safes,
 * stones: GamePlay passes the achievement id and how many were collected). The count is kept in
 * GameDataManager's achievements data; an achievement whose count reaches its limit is unlocked.
 */
public class Achievements_Manager
{
	public static void UpdateAchievementObjectCounter(int achievementId, int count)
	{
		if (GameDataManager.instance == null || GameDataManager.xdoc_Achivements == null)
			return;

		foreach (Achievements_Class achievement in GameDataManager.instance.GetAchievement_List())
		{
			if (achievement.Id != achievementId || achievement.Status == 1)
				continue;

			int total = achievement.TotalCount + count;
			int status = (achievement.LimitCount > 0 && total >= achievement.LimitCount) ? 1 : 0;
			GameDataManager.instance.Update_Achievements_TotalCount(achievement.Id, status, total);
		}
	}
}
