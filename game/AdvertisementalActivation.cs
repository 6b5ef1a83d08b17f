/*
 * Initializes Unity Ads on platforms that support it and logs the result. In either branch, Awake
 * destroys the hosting GameObject, so nothing remains after this step.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertisementalActivation : MonoBehaviour
{
    void Awake()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_GAME_ID", false);
            Debug.Log("Ad activation activated and destroyed!");
            Destroy(gameObject);
        }
        else
        {
            Debug.Log("The computer didn't meet the requirements ");
            Destroy(gameObject);
        }
    }
}
