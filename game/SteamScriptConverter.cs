using Steamworks;
using UnityEngine;

public class SteamScriptConverter : MonoBehaviour
{
	public bool overlayActive = false; // True while the Steam overlay is open.
	
	public virtual void Awake () {
		SteamOverlay.Changed += OnOverlayChanged;
	}
	
	private void OnOverlayChanged (bool active) {
		overlayActive = active;
	}
}
