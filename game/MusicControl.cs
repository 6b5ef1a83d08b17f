/*
 * Holds one audio clip field, titleScreen, and has no behaviour of its own.
 */
using UnityEngine;

public class MusicControl : MonoBehaviour
{
	public AudioClip titleScreen;
}
