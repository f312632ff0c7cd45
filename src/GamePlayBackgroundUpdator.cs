/*
 * Picks the gameplay background for the current level, where every 15 levels form one episode. In
 * UpdateBackground mode, SetBGImages fills every Episode_bg renderer. Otherwise one Backgrounds
 * sprite is loaded onto this object's SpriteRenderer. Nothing changes when Constants.LevelNo is
 * not an integer.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class GamePlayBackgroundUpdator : MonoBehaviour
{
	int BackgroundID;
	string ImagesPath="EpisodeImages/";
	public SpriteRenderer[] Episode_bg;
	public bool UpdateBackground;
	public string BG_name=string.Empty;
	// Use this for initialization
	void Awake ()
	{
		int NumValue=1;
		 bool isInt=int.TryParse(Constants.LevelNo,out NumValue);
		if(isInt){
			// The episode is ceil(level/15), capped at TotalEpisodes: level 31 gives 3.
			BackgroundID=Mathf.CeilToInt(float.Parse(Constants.LevelNo) / 15);
			BackgroundID=(BackgroundID>Constants.TotalEpisodes)?Constants.TotalEpisodes:BackgroundID;
			if(UpdateBackground){
				SetBGImages();
			}
			else{
				// Episodes 10 to 14 reuse earlier backgrounds, so episode 13 loads background 8.
				switch (BackgroundID) {
				case 10:
					BackgroundID=2;
					break;
				case 11:
					BackgroundID=3;
					break;
				case 12:
					BackgroundID=5;
					break;
				case 13:
					BackgroundID=8;
					break;
				case 14:
					BackgroundID=4;
					break;
				}
				Sprite sp = Resources.Load<Sprite>("Backgrounds/"+BG_name+BackgroundID.ToString());
				GetComponent<SpriteRenderer> ().sprite = sp;
			}
		}
	}

	void SetBGImages(){

		BackgroundID=Mathf.CeilToInt(float.Parse(Constants.LevelNo) / 15);
		// Wraps episodes onto 8 images, with 0 mapped to 8: level 120 is episode 8, which becomes
		// 0 and then 8, and level 135 is episode 9, which becomes 1.
		BackgroundID = BackgroundID %8;
		if (BackgroundID > 8 || BackgroundID == 0){
			BackgroundID=8;
		}
		if (s_episodeScreen.IsSpecialMode) {
            foreach ( var data in Episode_bg)
            {
				data.sprite = Resources.Load<Sprite> (ImagesPath + "episode_bg_1_new_special_1");
            }
		} else {
            foreach (var data in Episode_bg)
            {
                data.sprite = Resources.Load<Sprite>(ImagesPath + "episode_bg_" + BackgroundID +"_new");
            }
		}
	}
}
