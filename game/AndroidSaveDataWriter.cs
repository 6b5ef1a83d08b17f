using GooglePlayGames;
using UnityEngine;

public static class AndroidSaveDataWriter
{
    private const string savedGameName = "Progress";
    public static bool loadedData = false;
    private static bool loading = false;

    /// <summary>
    /// Writes the "Save Progress" object's levelUnlock to the local save and, while signed in, to
    /// the cloud save.
    /// </summary>
    public static void SaveProgress()
    {
        int levelUnlock = GameObject.Find("Save Progress").GetComponent<SaveProgress>().levelUnlock;
        PlayerPrefs.SetInt("LevelUnlock", levelUnlock);
        PlayerPrefs.Save();
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.WriteSavedGame(savedGameName, levelUnlock.ToString());
        }
    }

    /// <summary>
    /// Called every frame until loadedData is true, so a call while a load is pending starts no
    /// second one. Without a cloud save yet the local progress stays.
    /// </summary>
    public static void LoadCloud()
    {
        if (loading)
        {
            return;
        }

        loading = true;
        PlayGamesPlatform.Instance.ReadSavedGame(savedGameName, data =>
        {
            if (data != null)
            {
                int levelUnlock = int.Parse(data);
                GameObject.Find("Save Progress").GetComponent<SaveProgress>().levelUnlock = levelUnlock;
                PlayerPrefs.SetInt("LevelUnlock", levelUnlock);
                PlayerPrefs.Save();
            }

            loading = false;
            loadedData = true;
        });
    }
}
