/*
 * Drives a Google Play Games sign-in button. Start finds the button's image and text and both
 * loading screens, hides the screens, and shows the current sign-in state. LogInGoogleGames shows
 * a loading screen while it signs in. On success it starts a coroutine that keeps asking
 * AndroidSaveDataWriter to load the cloud save, then creates the achievementCheck prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GooglePlayLogInButton : MonoBehaviour
{
    public GameObject achievementCheck;
    public GameObject GPGSloadingScreen;
    /// <summary>
    /// Static, so every instance shares this reference, and each Start call replaces it.
    /// </summary>
    public static GameObject GPGScloudLoadingScreen;

    private Image logInButton;
    private Text logInText;
    // Start is called before the first frame update
    public void Start()
    {
        logInButton = GameObject.Find("Sign In Google Play Logo").GetComponent<Image>();
        logInText = GameObject.Find("Sign In Google Play Text").GetComponent<Text>();
        logInText.text = "Log in";
        // Find only returns active objects, so both loading screens must be active in the scene
        // when Start runs. They are hidden right after being found.
        GPGSloadingScreen = GameObject.Find("GPGS Loading Screen");
        GPGScloudLoadingScreen = GameObject.Find("GPGS Cloud Loading Screen");
        GPGSloadingScreen.SetActive(false);
        GPGScloudLoadingScreen.SetActive(false);
        // If no Play Games instance is available, the button shows an error text instead of a
        // sign-in state.
        if (GooglePlayGames.PlayGamesPlatform.Instance != null)
        {
            if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
            {
                logInButton.color = Color.white;
                logInText.text = "Log in";
            }
            else
            {
                logInButton.color = Color.green;
                logInText.text = Social.localUser.userName;
            }
        }
        else
        {
            logInButton.color = Color.white;
            logInText.text = "Could not activate Google Play Game Services";
        }
    }
    public void LogInGoogleGames()
    {
        // When the user is already signed in, this only refreshes the button. No loading screen,
        // cloud load or achievement check runs.
        if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            GPGSloadingScreen.SetActive(true);
            GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                // handle success or failure
                if (success)
                {
                    GPGSloadingScreen.SetActive(false);
                    // The coroutine is started before the button text changes, so the cloud
                    // loading screen appears straight after the sign-in loading screen is hidden.
                    StartCoroutine(LoadCloudCoroutine());
                    logInButton.color = Color.green;
                    logInText.text = Social.localUser.userName;
                    Instantiate(achievementCheck);
                }
                else
                {
                    GPGSloadingScreen.SetActive(false);
                    // Red marks a failed attempt, while white in Start means not yet signed in.
                    logInButton.color = Color.red;
                    logInText.text = "Login failed";
                }
            });
        }
        else
        {
            logInButton.color = Color.green;
            logInText.text = Social.localUser.userName;
        }
    }

    /// <summary>
    /// Shows the cloud loading screen until the cloud save is loaded. LoadCloud is called every
    /// frame until loadedData becomes true.
    /// </summary>
    IEnumerator LoadCloudCoroutine()
    {
        GPGScloudLoadingScreen.SetActive(true);
        while (!AndroidSaveDataWriter.loadedData)
        {
            AndroidSaveDataWriter.LoadCloud();
            yield return new WaitForEndOfFrame();
        }
        // Reached only once AndroidSaveDataWriter.loadedData is true.
        GPGScloudLoadingScreen.SetActive(false);
    }
}
