/*
 * Checks a remote news version number when the scene starts and shows a news panel only when that
 * number differs from the one saved in PlayerPrefs. Start chooses the version and news URLs by
 * runtime platform, compares versions and saves the new one. It then calls
 * ShowNewsNotification(true), which starts the GetNews coroutine. GetNews downloads JSON into News
 * and fills the panel's named children. DestroyNewsNotification hides the panel again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NewsNotification : MonoBehaviour
{
    /// <summary>
    /// Field names must match the keys in the downloaded JSON, because JsonUtility maps fields by
    /// name.
    /// </summary>
    public struct News
    {
        public string title;
        public string text;
        public string link;
        public string linkText;
    }

    [SerializeField]
    GameObject newsParent;
    private string newsVersionURL = "https://news.game.example/news/newsVersion.txt";
    private string newsURL = "https://news.game.example/news/news.txt";

    /// <summary>
    /// Hidden first so no panel shows until there is news; a new version is recorded and its
    /// news shown.
    /// </summary>
    private IEnumerator Start()
    {
        newsParent.SetActive(false);

        // Platforms not listed here, such as the editor, keep the default URLs from the field
        // initializers.
        switch (Application.platform)
        {
            case RuntimePlatform.WebGLPlayer:
                Destroy(this);
                break;
            case RuntimePlatform.WindowsPlayer:
                // GameObject.Find returns null when no active object has this name, so the else
                // branch is used in that case.
                if (GameObject.Find("This is not Steam"))
                {
                    newsVersionURL = "https://news.game.example/news/Windows/Steam/newsVersion.txt";
                    newsURL = "https://news.game.example/news/Windows/Steam/news.txt";
                }
                else
                {
                    newsVersionURL = "https://news.game.example/news/Windows/itch/newsVersion.txt";
                    newsURL = "https://news.game.example/news/Windows/itch/news.txt";
                }
                break;
            case RuntimePlatform.OSXPlayer:
                if (GameObject.Find("This is not Steam"))
                {
                    newsVersionURL = "https://news.game.example/news/MacOS/Steam/newsVersion.txt";
                    newsURL = "https://news.game.example/news/MacOS/Steam/news.txt";
                }
                else
                {
                    newsVersionURL = "https://news.game.example/news/MacOS/itch/newsVersion.txt";
                    newsURL = "https://news.game.example/news/MacOS/itch/news.txt";
                }
                break;
            case RuntimePlatform.LinuxPlayer:
                if (GameObject.Find("This is not Steam"))
                {
                    newsVersionURL = "https://news.game.example/news/Linux/Steam/newsVersion.txt";
                    newsURL = "https://news.game.example/news/Linux/Steam/news.txt";
                }
                else
                {
                    newsVersionURL = "https://news.game.example/news/Linux/itch/newsVersion.txt";
                    newsURL = "https://news.game.example/news/Linux/itch/news.txt";
                }
                break;
            case RuntimePlatform.Android:
                newsVersionURL = "https://news.game.example/news/Android/newsVersion.txt";
                newsURL = "https://news.game.example/news/Android/news.txt";
                break;
        }

        // On first launch the stored version is 0, so any server version other than 0 counts as
        // new.
        if (!PlayerPrefs.HasKey("NewsVersion"))
        {
            PlayerPrefs.SetInt("NewsVersion", 0);
        }

        int newNewsVersion = PlayerPrefs.GetInt("NewsVersion");

        using (WWW www = new WWW(newsVersionURL))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                yield break;
            }

            // Example: stored 3 and the server returns 3 gives an early exit. A server value of 4
            // stores 4 and shows the news.
            newNewsVersion = int.Parse(www.text);

            if (PlayerPrefs.GetInt("NewsVersion") == newNewsVersion)
            {
                yield break;
            }

            // The version is saved before the news itself is fetched, so a later failure in
            // GetNews does not cause the same version to be shown again on the next start.
            PlayerPrefs.SetInt("NewsVersion", newNewsVersion);
            PlayerPrefs.Save();
            ShowNewsNotification(true);
        }
    }

    private IEnumerator GetNews()
    {
        using (WWW www = new WWW(newsURL))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                yield break;
            }

            // Catches failures from malformed JSON or from a missing Title, Text or Link child or
            // component, logs them, and leaves the panel's text as it was.
            try
            {
                newsParent.SetActive(true);
                News news = JsonUtility.FromJson<News>(www.text);

                newsParent.transform.Find("Title").GetComponent<Text>().text = news.title;
                newsParent.transform.Find("Text").GetComponent<Text>().text = news.text;
                newsParent.transform.Find("Link").GetComponent<Text>().text = news.linkText;
                newsParent.transform.Find("Link").GetComponent<ClickableWebLink>().webAddress = news.link;

                ShowNewsNotification();
            }
            catch (System.Exception exception)
            {
                Debug.LogError("Couldn't update news. More info below.");
                Debug.LogError(exception);
                yield break;
            }
        }
    }

    /// <summary>
    /// With getNews false the panel is only reopened with its current contents. With true the
    /// download also starts, and the panel appears before the text arrives.
    /// </summary>
    public void ShowNewsNotification(bool getNews = false)
    {
        if (getNews)
        {
            StartCoroutine(GetNews());
        }

        newsParent.SetActive(true);
        // Gives keyboard or controller focus to the done button, so the panel can be closed
        // without a pointer.
        GameObject.Find("News Notification Done Button").GetComponent<Button>().Select();
    }

    public void DestroyNewsNotification()
    {
        // Focus moves back to the start button only when a joystick is connected on a non-mobile
        // platform, so controller navigation keeps a selected target after the panel closes.
        if (Input.GetJoystickNames().Length > 0 && !Application.isMobilePlatform)
        {
            GameObject.Find("Start Button").GetComponent<Button>().Select();
        }
        
        newsParent.SetActive(false);
    }
}
