/*
 * Stores the high score, play count and character count in Unity's PlayerPrefs through one lazily
 * created shared instance. Each getter returns 0 for a key never saved, and each setter saves at
 * once.
 */
using UnityEngine;

public class DataManager
{
	public DataManager ()
	{
	}

    private static DataManager _instance = null;

    public static DataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DataManager();
        }
        return _instance;
    }

    public int GetHiscore()
    {
        return PlayerPrefs.GetInt("hiscore",0);
    }

    public void SetHiscore(int score)
    {
        // Stores the score as given, with no comparison against the saved high score.
        PlayerPrefs.SetInt("hiscore", score);
        PlayerPrefs.Save();
    }

    public int GetPlayCount()
    {
        return PlayerPrefs.GetInt("playcount", 0);
    }

    public void SetPlayCount(int count)
    {
        PlayerPrefs.SetInt("playcount", count);
        PlayerPrefs.Save();
    }
    public int GetCharacterCount()
    {
        return PlayerPrefs.GetInt("charactercount", 0);
    }

    public void SetCharacterCount(int count)
    {
        PlayerPrefs.SetInt("charactercount", count);
        PlayerPrefs.Save();
    }


}
