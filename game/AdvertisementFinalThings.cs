/*
 * Shows a Unity ad when a world's last level ends, then saves the next unlock value and loads the
 * next world's first level. Start starts the ad, and its result callback runs LoadNextLevel. The
 * scene name picks both the unlock value and the next scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdvertisementFinalThings : MonoBehaviour
{
    public SaveProgress saveProgress;
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find only returns an active object, so a "Save Progress" object must exist
        // and be active when Start runs, or the assignments in LoadNextLevel fail.
        saveProgress = GameObject.Find("Save Progress").GetComponent<SaveProgress>();
        // If an ad is already on screen, no new ad is requested, so this object never reaches
        // LoadNextLevel.
        if (!Advertisement.isShowing)
        {
            // The callback ignores the result, so a finished, skipped or failed ad all move on to
            // the next level.
            var options = new ShowOptions { resultCallback = result => { LoadNextLevel(); } };
            Advertisement.Show("defaultZone", options);
        }
    }

    private void LoadNextLevel()
    {
              // Each "WnL10" scene sets levelUnlock to n × 10 and loads "W(n+1)L1". For example,
              // "W3L10" gives 30 and "W4L1". Any other scene name changes neither progress nor
              // scene.
              if (SceneManager.GetActiveScene().name == "W1L10")
              {
                  saveProgress.levelUnlock = 10;
                  AndroidSaveDataWriter.SaveProgress();
                  SceneManager.LoadScene("W2L1");
              }
              else if (SceneManager.GetActiveScene().name == "W2L10")
              {
                  saveProgress.levelUnlock = 20;
                  AndroidSaveDataWriter.SaveProgress();
                  SceneManager.LoadScene("W3L1");
              }
              else if (SceneManager.GetActiveScene().name == "W3L10")
              {
                  saveProgress.levelUnlock = 30;
                  AndroidSaveDataWriter.SaveProgress();
                  SceneManager.LoadScene("W4L1");
              }
              else if (SceneManager.GetActiveScene().name == "W4L10")
              {
                  saveProgress.levelUnlock = 40;
                  AndroidSaveDataWriter.SaveProgress();
                  SceneManager.LoadScene("W5L1");
              }
              else if (SceneManager.GetActiveScene().name == "W5L10")
              {
                  saveProgress.levelUnlock = 50;
                  AndroidSaveDataWriter.SaveProgress();
                  SceneManager.LoadScene("W6L1");
              }
              else if (SceneManager.GetActiveScene().name == "W6L10")
              {
                  saveProgress.levelUnlock = 60;
                  AndroidSaveDataWriter.SaveProgress();
                  SceneManager.LoadScene("W7L1");
              }
              else if (SceneManager.GetActiveScene().name == "W7L10")
              {
                  saveProgress.levelUnlock = 70;
                  AndroidSaveDataWriter.SaveProgress();
                  SceneManager.LoadScene("W8L1");
              }
              else if (SceneManager.GetActiveScene().name == "W8L10")
              {
                  saveProgress.levelUnlock = 80;
                  AndroidSaveDataWriter.SaveProgress();
                  SceneManager.LoadScene("W9L1");
              }

              // This object is destroyed only if an ad still reports as showing once the callback
              // has run.
              if (Advertisement.isShowing)
              {
                  Destroy(this.gameObject);
              }
    }
}
