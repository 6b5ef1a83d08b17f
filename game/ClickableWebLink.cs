/*
 * Opens the address stored in webAddress through Application.OpenURL whenever OpenWebLink is
 * called.
 */
using UnityEngine;

public class ClickableWebLink : MonoBehaviour
{
    public string webAddress;

    public void OpenWebLink()
    {
        Application.OpenURL(webAddress);
    }
}
