using UnityEngine;

public class SaveProgress : MonoBehaviour
{
    /// <summary>
    /// The highest world unlocked, as the world number times ten.
    /// </summary>
    public int levelUnlock;

    void Awake()
    {
        levelUnlock = PlayerPrefs.GetInt("LevelUnlock");
    }
}
