/*
 * On any trigger entry, plays the season's music by enum index, runs the land loop only in spring
 * and summer, and swaps the scene sprites.
 */
using UnityEngine;

public class EnterSeason : MonoBehaviour
{
    public FourSeasonsState Season;

    void OnTriggerEnter2D(Collider2D coll)
    {
        AudioManager.PlayBgMusic(GlobalManager.GloSeasonMusicName[(int)Season]);
        if (Season == FourSeasonsState.Spring || Season == FourSeasonsState.Summer)
        {
            AudioManager.PlayLandBGMusic();
        }
        else { 
            AudioManager.StopLandBGMusic();
        }


        UIManager.instance.ChangeSceneSprite(Season);
    }
}
