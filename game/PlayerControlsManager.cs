/*
 * The fields are plain strings in three groups: a primary and a secondary keyboard binding for
 * each of eight actions, and a controller button name for six of them. Every default keyboard name
 * matches a member of the KeyCode enum.
 */
using UnityEngine;

/// <summary>
/// The key bindings, as KeyCode names, and the controller's input button names that
/// UniversalControls reads when a level starts.
/// </summary>
public class PlayerControlsManager : MonoBehaviour
{
	public string leftKeyboardKeyCode = "A";
	public string rightKeyboardKeyCode = "D";
	public string jumpKeyboardKeyCode = "Space";
	public string liquidKeyboardKeyCode = "S";
	public string steamKeyboardKeyCode = "E";
	public string switchKeyboardKeyCode = "Q";
	public string summonKeyboardKeyCode = "R";
	public string pauseKeyboardKeyCode = "Escape";
	
	/// <summary>
	/// The secondary bindings cover the same eight actions, in the same order as the primary ones.
	/// </summary>
	public string leftKeyboardKeyCodeSecondary = "LeftArrow";
	public string rightKeyboardKeyCodeSecondary = "RightArrow";
	public string jumpKeyboardKeyCodeSecondary = "W";
	public string liquidKeyboardKeyCodeSecondary = "DownArrow";
	public string steamKeyboardKeyCodeSecondary = "UpArrow";
	public string switchKeyboardKeyCodeSecondary = "Tab";
	public string summonKeyboardKeyCodeSecondary = "F";
	public string pauseKeyboardKeyCodeSecondary = "P";
	
	/// <summary>
	/// No controller names are given for left or right; only the six button actions are listed.
	/// </summary>
	public string jumpButtonController = "Jump";
	public string liquidButtonController = "Liquid";
	public string steamButtonController = "Steam";
	public string switchButtonController = "Switch";
	public string summonButtonController = "Summon";
	public string pauseButtonController = "Pause";
}
