/*
 * Reads keyboard, gamepad and touch-button input for a level and turns it into actions on one of
 * three characters: a player built from nine liquid parts that move and change form together, a
 * companion that control can be handed to, or a separate real companion that replaces the player
 * in some scenes. Start finds scene objects by name and stores them in static fields. It then
 * picks the mode and the allowed abilities from the scene name and, on desktop, loads key bindings
 * from the Player Controls Manager. Each frame Update works out whether a controller or the
 * keyboard is in use and calls public press and release methods, each of which applies one change
 * to all nine parts. Pause and resume freeze time, show or hide the pause screen by scale, silence
 * or restore audio, and return control only a frame after resuming. Every method assumes Start has
 * already run, and the static references and ability flags persist across scene loads until Start
 * or AbilitiesCheck assigns them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// Single component that owns all player input for a level; it mixes per-instance settings with
/// public static references and flags that can be read without holding this instance.
/// </summary>
[Serializable]
public class UniversalControls : MonoBehaviour
{
	public bool controlAllowed = true; // This representes any control, including steam control and switching control.
	public bool paused = false;
	/// <summary>
	/// Records across a pause whether control was already off when PauseButton ran, so that
	/// ResumeButton does not switch it back on; being static, it survives scene loads.
	/// </summary>
	[NonSerialized] public static bool controlNotAllowedAtStartOfPause = false;
	public bool runningSteamVersion = false; // If the steam version is not running, then the steam-exclusive stuff will stop running.
	public bool runningOnMobile = false;
	[NonSerialized] public static bool vibrate = false;
	public bool catIsPlayer = true;
	public bool controlPlayer = true; // If the player can control their main character.
	/// <summary>
	/// One entry per liquid part, allocated with nine slots in Start; JumpButton acts when any
	/// entry is true, and this class itself only ever clears entries.
	/// </summary>
	public bool[] takeJumpCommand; // So that the player cannot jump infinitley.
	public bool usingController = false; // This is so that the game toggles to not use a controller. It is used because the game messes up some of its controls when switching back to keyboard/touch control while using controller/steam control.
	/// <summary>
	/// Chooses what the jump input does in Level Pack 1 scenes: 0 boosts the real companion, 1
	/// makes it jump, 2 holds its zeta value at 1 while pressed. Start sets it from the scene name.
	/// </summary>
	public int levelPack1Primary = 0;
	/// <summary>
	/// Size of the one-off horizontal push each liquid part gets when a move starts; LeftButton
	/// applies it as +x and RightButton as -x.
	/// </summary>
	[NonSerialized] public static float startForce = 0.5f;
	[NonSerialized] public static bool steamAllowed = false; // If steam is allowed in this level.
	[NonSerialized] public static bool switchAllowed = false; // If switch is allowed in this level.
	[NonSerialized] public static bool summonAllowed = false; // If Player Bomb is allowed in this level.
	public bool useMetaballs = true;
	
	/// <summary>
	/// Mute button sprites: MuteButton shows sOff after muting and sOn after unmuting.
	/// </summary>
	public Sprite sOn;
	public Sprite sOff;
	
	/// <summary>
	/// The nine parts that together form the player. Every press and release method applies the
	/// same change to all nine, and liquid0 is the part whose flags are read to decide what state
	/// the whole group is in.
	/// </summary>
	[NonSerialized] public static GameObject  liquid0;
	[NonSerialized] public static GameObject  liquid1;
	[NonSerialized] public static GameObject  liquid2;
	[NonSerialized] public static GameObject  liquid3;
	[NonSerialized] public static GameObject  liquid4;
	[NonSerialized] public static GameObject  liquid5;
	[NonSerialized] public static GameObject  liquid6;
	[NonSerialized] public static GameObject  liquid7;
	[NonSerialized] public static GameObject  liquid8;
	
	/// <summary>
	/// Cached PlayerLiquidControl of each part, filled in Start only when Liquid 0 exists.
	/// </summary>
	[NonSerialized] public static PlayerLiquidControl liquid0PLC;
	[NonSerialized] public static PlayerLiquidControl liquid1PLC;
	[NonSerialized] public static PlayerLiquidControl liquid2PLC;
	[NonSerialized] public static PlayerLiquidControl liquid3PLC;
	[NonSerialized] public static PlayerLiquidControl liquid4PLC;
	[NonSerialized] public static PlayerLiquidControl liquid5PLC;
	[NonSerialized] public static PlayerLiquidControl liquid6PLC;
	[NonSerialized] public static PlayerLiquidControl liquid7PLC;
	[NonSerialized] public static PlayerLiquidControl liquid8PLC;
	
	/// <summary>
	/// companion is the character SwitchControl hands control to; realCompanion, when one is found,
	/// replaces the player entirely and makes catIsPlayer false.
	/// </summary>
	[NonSerialized] public static GameObject companion;
	[NonSerialized] public static GameObject realCompanion;
	
	/// <summary>
	/// On-screen control objects; the Enable and Disable methods toggle their Image, Button and
	/// label so an ability can be hidden without deleting the object.
	/// </summary>
	[NonSerialized] public static GameObject leftButton;
	[NonSerialized] public static GameObject rightButton;
	[NonSerialized] public static GameObject jumpButton;
	[NonSerialized] public static GameObject liquidButton;
	[NonSerialized] public static GameObject steamButton;
	[NonSerialized] public static GameObject switchButton;
	[NonSerialized] public static GameObject summonButton;

	// Desktop Controls
	
	public KeyCode leftKeyboardKeyCode;
	/// <summary>
	/// Primary desktop bindings; on desktop, Start overwrites them by parsing names stored on the
	/// Player Controls Manager.
	/// </summary>
	public KeyCode rightKeyboardKeyCode;
	public KeyCode jumpKeyboardKeyCode;
	public KeyCode liquidKeyboardKeyCode;
	public KeyCode steamKeyboardKeyCode;
	public KeyCode switchKeyboardKeyCode;
	public KeyCode summonKeyboardKeyCode;
	public KeyCode pauseKeyboardKeyCode;
	
	/// <summary>
	/// A second binding for each action; every check in Update accepts either the primary key or
	/// this one.
	/// </summary>
	public KeyCode leftKeyboardKeyCodeSecondary;
	public KeyCode rightKeyboardKeyCodeSecondary;
	public KeyCode jumpKeyboardKeyCodeSecondary;
	public KeyCode liquidKeyboardKeyCodeSecondary;
	public KeyCode steamKeyboardKeyCodeSecondary;
	public KeyCode switchKeyboardKeyCodeSecondary;
	public KeyCode summonKeyboardKeyCodeSecondary;
	public KeyCode pauseKeyboardKeyCodeSecondary;
	
	/// <summary>
	/// Input Manager button names for gamepads, copied from the Player Controls Manager on desktop
	/// and passed straight to Input.GetButton, GetButtonDown and GetButtonUp.
	/// </summary>
	public string jumpButtonController;
	public string liquidButtonController;
	public string steamButtonController;
	public string switchButtonController;
	public string summonButtonController;
	public string pauseButtonController;
	
	/// <summary>
	/// Start destroys this button's parent unless the scene is one of the Level Pack 1 scenes that
	/// keep it.
	/// </summary>
	[NonSerialized] public static GameObject lp1MobileButton;
	/// <summary>
	/// Set in Start when the object named This is not Steam exists; Update reads its overlayActive
	/// flag to pause the game.
	/// </summary>
	[NonSerialized] public static SteamScriptConverter steamScriptConverter;
	
	public virtual void Start ()
	{
		// Read first because most of the setup below branches on the platform.
		runningOnMobile = Application.isMobilePlatform;
		// Nine slots, one per liquid part, all false until something marks a part able to jump.
		takeJumpCommand = new bool[9];
		if (!Application.isEditor)
			Cursor.visible = false;
		// PauseButton leaves timeScale at 0, and ActualExitButton loads another scene without
		// restoring it, so each level resets both time settings here; 0.02 s gives 50 physics
		// steps per second.
		Time.fixedDeltaTime = 0.02f;
		Time.timeScale = 1;
		// The coroutine waits about a millisecond of game time and then clears every
		// takeJumpCommand entry, so no part starts the level able to jump.
		StartCoroutine(DisableJump());
		
		// Finding this object by name is what marks the Steam build; from then on Update reads the
		// converter's overlay flag every frame.
		if (GameObject.Find("This is not Steam"))
		{
			steamScriptConverter = GameObject.Find("This is not Steam").GetComponent<SteamScriptConverter>();
			runningSteamVersion = true;
		}
		
		// realCompanion is static. When no Real Companion exists here, it still refers to an
		// object from an earlier scene, which Unity has destroyed and which therefore tests false
		// below.
		if (GameObject.Find("Real Companion"))
		{
			realCompanion = GameObject.Find("Real Companion");
		}
		
		if (realCompanion)
		{
			catIsPlayer = false;
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so metaball colors are off until
		// UseMetaballs is saved as nonzero; LiquidButton and SteamButton then pick the plain
		// colors.
		if (PlayerPrefs.GetInt("UseMetaballs") == 0)
		{
			useMetaballs = false;
		}
		
		// Each lookup needs the exact object name, and GameObject.Find returns null both for a
		// missing name and for an inactive object.
		liquid0 = GameObject.Find("Liquid 0");
		liquid1 = GameObject.Find("Liquid 1");
		liquid2 = GameObject.Find("Liquid 2");
		liquid3 = GameObject.Find("Liquid 3");
		liquid4 = GameObject.Find("Liquid 4");
		liquid5 = GameObject.Find("Liquid 5");
		liquid6 = GameObject.Find("Liquid 6");
		liquid7 = GameObject.Find("Liquid 7");
		liquid8 = GameObject.Find("Liquid 8");
		
		// Only Liquid 0 is tested. When it exists, the other eight must exist too, or the
		// GetComponent call on the missing one throws.
		if (liquid0)
		{
			liquid0PLC = liquid0.GetComponent<PlayerLiquidControl>();
			liquid1PLC = liquid1.GetComponent<PlayerLiquidControl>();
			liquid2PLC = liquid2.GetComponent<PlayerLiquidControl>();
			liquid3PLC = liquid3.GetComponent<PlayerLiquidControl>();
			liquid4PLC = liquid4.GetComponent<PlayerLiquidControl>();
			liquid5PLC = liquid5.GetComponent<PlayerLiquidControl>();
			liquid6PLC = liquid6.GetComponent<PlayerLiquidControl>();
			liquid7PLC = liquid7.GetComponent<PlayerLiquidControl>();
			liquid8PLC = liquid8.GetComponent<PlayerLiquidControl>();
		}
		
		companion = GameObject.Find("Companion");
		
		leftButton = GameObject.Find("Left Button");
		rightButton = GameObject.Find("Right Button");
		jumpButton = GameObject.Find("Jump Button");
		liquidButton = GameObject.Find("Liquid Button");
		steamButton = GameObject.Find("Steam Button");
		switchButton = GameObject.Find("Switch Button");
		summonButton = GameObject.Find("Summon Button");

		// Looked up before the scene checks below, which destroy its parent in most scenes.
		lp1MobileButton = GameObject.Find("Level Pack 1 Primary Button Mobile");
		
		// AbilitiesCheck runs only when the liquid player is in use. With a real companion, the
		// Controls object is removed instead, and the static ability flags keep the values they
		// had before.
		if (catIsPlayer) 
		{
			AbilitiesCheck();
		}
		else
		{
			Destroy(GameObject.Find("Controls"));
		}
		
		// Desktop builds drop the on-screen controls. Destroy takes effect at the end of the
		// frame, so the references taken above still exist for the rest of Start.
		if (!runningOnMobile)
		{
			Destroy(GameObject.Find("Controls"));
			Destroy(GameObject.Find("Companion Controls"));
			Destroy(GameObject.Find("Pause Button"));
		}
		
		
		if (!companion)
			Destroy(GameObject.Find("Companion Time"));
		
		// The text is made fully transparent rather than removed; because Destroy is deferred,
		// Find still returns the object here even if it was queued for destruction above.
		if (SceneManager.GetActiveScene().name == "W4L1") 
		{
			Color c = GameObject.Find("Companion Time").GetComponent<Text>().color;
			c.a = 0;
			GameObject.Find("Companion Time").GetComponent<Text>().color = c;
		}
		
		// The screen is hidden by scaling it to zero instead of deactivating it, because
		// GameObject.Find cannot see inactive objects and PauseButton and ResumeButton find this
		// screen by name each time.
		GameObject.Find("Pause Screen").GetComponent<RectTransform>().localScale = Vector3.zero;
		
		
		// Level Pack 1 scenes replace the player with the real companion and choose what the jump
		// input does: LP1L1–LP1L10 boost (0), LP1L11–LP1L20 jump (1), LP1L21–LP1L30 zeta (2). The
		// Health display is removed in all of them.
		if (SceneManager.GetActiveScene().name == "LP1L1" || SceneManager.GetActiveScene().name == "LP1L2" || SceneManager.GetActiveScene().name == "LP1L3" || SceneManager.GetActiveScene().name == "LP1L4" || SceneManager.GetActiveScene().name == "LP1L5" || SceneManager.GetActiveScene().name == "LP1L6" || SceneManager.GetActiveScene().name == "LP1L7" || SceneManager.GetActiveScene().name == "LP1L8" || SceneManager.GetActiveScene().name == "LP1L9" || SceneManager.GetActiveScene().name == "LP1L10") 
		{
			catIsPlayer = false;
			levelPack1Primary = 0;
			Destroy(GameObject.Find("Health"));
			if (!runningOnMobile)
				Destroy(lp1MobileButton.GetComponent<RectTransform>().parent.gameObject);
		}
		else if (SceneManager.GetActiveScene().name == "LP1L11" || SceneManager.GetActiveScene().name == "LP1L12" || SceneManager.GetActiveScene().name == "LP1L13" || SceneManager.GetActiveScene().name == "LP1L14" || SceneManager.GetActiveScene().name == "LP1L15" || SceneManager.GetActiveScene().name == "LP1L16" || SceneManager.GetActiveScene().name == "LP1L17" || SceneManager.GetActiveScene().name == "LP1L18" || SceneManager.GetActiveScene().name == "LP1L19" || SceneManager.GetActiveScene().name == "LP1L20") 
		{
			catIsPlayer = false;
			levelPack1Primary = 1;
			Destroy(GameObject.Find("Health"));
		}
		else if (SceneManager.GetActiveScene().name == "LP1L21" || SceneManager.GetActiveScene().name == "LP1L22" || SceneManager.GetActiveScene().name == "LP1L23" || SceneManager.GetActiveScene().name == "LP1L24" || SceneManager.GetActiveScene().name == "LP1L25" || SceneManager.GetActiveScene().name == "LP1L26" || SceneManager.GetActiveScene().name == "LP1L27" || SceneManager.GetActiveScene().name == "LP1L28" || SceneManager.GetActiveScene().name == "LP1L29" || SceneManager.GetActiveScene().name == "LP1L30") 
		{
			catIsPlayer = false;
			levelPack1Primary = 2;
			Destroy(GameObject.Find("Health"));
			if (!runningOnMobile)
				Destroy(lp1MobileButton.GetComponent<RectTransform>().parent.gameObject);

		}
		else 
		{
			// lp1MobileButton must have been found above, since this branch and the desktop
			// branches of the packs use it without a null check.
			Destroy(lp1MobileButton.GetComponent<RectTransform>().parent.gameObject);

		}

		// Desktop only. Each binding is stored as a string and converted with Enum.Parse, which
		// throws for any string that does not name a KeyCode member, so every binding string on
		// the Player Controls Manager must hold such a name.
		if (!runningOnMobile) 
		{
			PlayerControlsManager controlsManager = GameObject.Find("Player Controls Manager").GetComponent<PlayerControlsManager>();
			Debug.Log(controlsManager);
			
			leftKeyboardKeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.leftKeyboardKeyCode);
			rightKeyboardKeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.rightKeyboardKeyCode);
			jumpKeyboardKeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.jumpKeyboardKeyCode);
			liquidKeyboardKeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.liquidKeyboardKeyCode);
			steamKeyboardKeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.steamKeyboardKeyCode);
			switchKeyboardKeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.switchKeyboardKeyCode);
			summonKeyboardKeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.summonKeyboardKeyCode);
			pauseKeyboardKeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.pauseKeyboardKeyCode);
			
			leftKeyboardKeyCodeSecondary = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.leftKeyboardKeyCodeSecondary);
			rightKeyboardKeyCodeSecondary = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.rightKeyboardKeyCodeSecondary);
			jumpKeyboardKeyCodeSecondary = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.jumpKeyboardKeyCodeSecondary);
			liquidKeyboardKeyCodeSecondary = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.liquidKeyboardKeyCodeSecondary);
			steamKeyboardKeyCodeSecondary = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.steamKeyboardKeyCodeSecondary);
			switchKeyboardKeyCodeSecondary = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.switchKeyboardKeyCodeSecondary);
			summonKeyboardKeyCodeSecondary = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.summonKeyboardKeyCodeSecondary);
			pauseKeyboardKeyCodeSecondary = (KeyCode)Enum.Parse(typeof(KeyCode), controlsManager.pauseKeyboardKeyCodeSecondary);
			
			// On mobile, these strings and the key codes above keep whatever values were
			// serialized on the component.
			jumpButtonController = controlsManager.jumpButtonController;
			liquidButtonController = controlsManager.liquidButtonController;
			steamButtonController = controlsManager.steamButtonController;
			switchButtonController = controlsManager.switchButtonController;
			summonButtonController = controlsManager.summonButtonController;
			pauseButtonController = controlsManager.pauseButtonController;
		}
	}

	/// <summary>
	/// Resumes without restarting the music tracks and without releasing held inputs. It still sets
	/// timeScale to 1, hides the pause screen, restores the volume, and re-enables control after a
	/// frame unless control was off when the pause began.
	/// </summary>
	public virtual void DelayedAudioStart () { StartCoroutine(ResumeButton(false, false)); }
	
	public virtual void Update () {
		// While the platform overlay is open, PauseButton is called every frame; it does nothing
		// once paused is true, so the game pauses once and resuming is left to the player.
		if (runningSteamVersion && steamScriptConverter.overlayActive)
		{
			PauseButton();
		}
		
		
		// Switching is read before movement, so after a switch the movement code in the same frame
		// already drives the newly selected character.
		if (switchAllowed) 
		{
			if (Input.GetKeyDown(switchKeyboardKeyCode) || Input.GetKeyDown(switchKeyboardKeyCodeSecondary) || Input.GetButtonDown(switchButtonController)) 
			{
				SwitchControl();
			}
		}
		
		// The input mode is decided each frame. A nonzero Move axis selects the controller, and
		// any held key or mouse button other than joystick buttons 0 to 19 selects the keyboard.
		// With neither, the previous mode stays.
		if (Input.GetAxis("Move") != 0)
		{
			usingController = true;
		}
		else if (Input.anyKey && 
			!Input.GetButton("joystick button 0") && 
			!Input.GetButton("joystick button 1") && 
			!Input.GetButton("joystick button 2") && 
			!Input.GetButton("joystick button 3") && 
			!Input.GetButton("joystick button 4") && 
			!Input.GetButton("joystick button 5") && 
			!Input.GetButton("joystick button 6") && 
			!Input.GetButton("joystick button 7") && 
			!Input.GetButton("joystick button 8") && 
			!Input.GetButton("joystick button 9") && 
			!Input.GetButton("joystick button 10") && 
			!Input.GetButton("joystick button 11") && 
			!Input.GetButton("joystick button 12") && 
			!Input.GetButton("joystick button 13") && 
			!Input.GetButton("joystick button 14") && 
			!Input.GetButton("joystick button 15") && 
			!Input.GetButton("joystick button 16") && 
			!Input.GetButton("joystick button 17") && 
			!Input.GetButton("joystick button 18") && 
			!Input.GetButton("joystick button 19"))
		{
			usingController = false;
		}
		
		// Movement input is read here only on desktop; on mobile, nothing in Update moves the
		// character, and only direct calls to the press and release methods do.
		if (!runningOnMobile) 
		{
			
			// With the liquid player, keyboard left is ignored while liquid0 is moving right, but
			// controller left is not. When the liquid is controlled, LeftButton is called only if
			// the group is not already moving left, so its starting push is not repeated each
			// frame. When the companion is controlled (controlPlayer false), it is called every
			// frame the input is held.
			if (catIsPlayer) 
			{
				if ((usingController && Input.GetAxis("Move") < 0) ||
					(!usingController && (Input.GetKey(leftKeyboardKeyCode) || Input.GetKey(leftKeyboardKeyCodeSecondary)) && ((catIsPlayer && !liquid0PLC.goRight)) ||  !catIsPlayer &&
					realCompanion.GetComponent<RealCompanion>().goLeft == true))
				{
					if (!liquid0PLC.goLeft) 
					{
						LeftButton();
						RightButtonUp();
					}
					else if (controlPlayer == false) 
					{
						LeftButton();
						RightButtonUp();
					}
				}
			}
			else if (usingController && Input.GetAxis("Move") < 0 ||
				!usingController && (Input.GetKey(leftKeyboardKeyCode) || Input.GetKey(leftKeyboardKeyCodeSecondary)))
			{
				realCompanion.GetComponent<RealCompanion>().goLeft = true;
				realCompanion.GetComponent<RealCompanion>().goRight = false;
			}
			
			if (catIsPlayer) {
				if ((usingController && Input.GetAxis("Move") > 0) ||
					(!usingController && (Input.GetKey(rightKeyboardKeyCode) || Input.GetKey(rightKeyboardKeyCodeSecondary)) && ((catIsPlayer && !liquid0PLC.goLeft)) ||
					!catIsPlayer && realCompanion.GetComponent<RealCompanion>().goRight == true))
				{
					if (!liquid0PLC.goRight)
					{
						RightButton();
						LeftButtonUp();
					}
					else if (!controlPlayer) 
					{
						RightButton();
						LeftButtonUp();
					}
				}
			} 
			else if (usingController && Input.GetAxis("Move") > 0 ||
				!usingController && (Input.GetKey(rightKeyboardKeyCode) || Input.GetKey(rightKeyboardKeyCodeSecondary))) 
			{
				realCompanion.GetComponent<RealCompanion>().goRight = true;
				realCompanion.GetComponent<RealCompanion>().goLeft = false;
			}
			
			// Release is detected differently per mode. With a controller, a Move axis of 0 counts
			// as a release on every frame the stick rests; with the keyboard, only the frame a
			// direction key goes up counts. For the liquid player, the Up methods are called only
			// for a direction that is actually active, so StopLeft and StopRight are not called on
			// each idle frame.
			if ((usingController && Input.GetAxis("Move") == 0) || (!usingController && (Input.GetKeyUp(leftKeyboardKeyCode) || Input.GetKeyUp(leftKeyboardKeyCodeSecondary) || Input.GetKeyUp(rightKeyboardKeyCode) || Input.GetKeyUp(rightKeyboardKeyCodeSecondary)))) 
			{
			    if (catIsPlayer) 
			    {
					if (controlPlayer) 
					{
					    if (liquid0PLC.goRight) 
					    {
					        RightButtonUp();
					    }
					
					    if (liquid0PLC.goLeft) 
					    {
					        LeftButtonUp();
					    }
					}
					else 
					{
						// When the companion is controlled, both releases are sent, which only
						// clear the companion's goLeft and goRight flags.
						RightButtonUp();
						LeftButtonUp();
					}
			    }
			    else if (!runningOnMobile)
			    {
			        // A real companion stops in both directions on release.
			        realCompanion.GetComponent<RealCompanion>().goLeft = false;
			        realCompanion.GetComponent<RealCompanion>().goRight = false;
			    }
			}
			
		}
		
		// Liquid and steam forms exclude each other: the liquid press and release are ignored
		// while liquid0 is in steam form, and SteamButton refuses to start while liquid form is
		// on.
		if (Input.GetKeyDown(liquidKeyboardKeyCode) || Input.GetKeyDown(liquidKeyboardKeyCodeSecondary) || Input.GetButtonDown(liquidButtonController)) 
		{
			if (!liquid0PLC.isSteam) 
			{
				LiquidButton();
			}
		}
		
		if (Input.GetKeyUp(liquidKeyboardKeyCode) || Input.GetKeyUp(liquidKeyboardKeyCodeSecondary) || Input.GetButtonUp(liquidButtonController)) 
		{
			if (!liquid0PLC.isSteam) 
			{
				LiquidButtonUp();
			}
		}
		
		
		// Jump has no Allowed flag here; JumpButton itself requires control, the liquid player and
		// an unpaused game.
		if (Input.GetKeyDown(jumpKeyboardKeyCode) || Input.GetKeyDown(jumpKeyboardKeyCodeSecondary) || Input.GetButtonDown(jumpButtonController)) 
		{
			JumpButton();
		}
		
		if (Input.GetKeyUp(jumpKeyboardKeyCode) || Input.GetKeyUp(jumpKeyboardKeyCodeSecondary) || Input.GetButtonUp(jumpButtonController)) 
		{
			JumpButtonUp();
		}
		
		// On desktop, the jump input doubles as the Level Pack 1 primary action. The Companion
		// methods reached through it act only when catIsPlayer is false, and JumpButton acts only
		// when it is true, so in any scene just one of the two paths has an effect.
		if (!runningOnMobile) 
		{
			if (Input.GetKey(jumpKeyboardKeyCode) || Input.GetKeyDown(jumpKeyboardKeyCodeSecondary) || Input.GetButton(jumpButtonController)) 
			{
				LevelPack1PrimaryButton();
			}
			if (Input.GetKeyDown(jumpKeyboardKeyCode) || Input.GetKeyDown(jumpKeyboardKeyCodeSecondary) || Input.GetButtonDown(jumpButtonController)) 
			{
				LevelPack1PrimaryButtonDown();
			}
			
			if (Input.GetKeyUp(jumpKeyboardKeyCode) || Input.GetKeyUp(jumpKeyboardKeyCodeSecondary) || Input.GetButtonUp(jumpButtonController)) 
			{
				LevelPack1PrimaryButtonUp();
			}
		}
		
		
		// Steam and summon keys are read only when AbilitiesCheck has allowed them for this scene;
		// liquid and jump have no such flag.
		if (steamAllowed) 
		{
			if (Input.GetKeyDown(steamKeyboardKeyCode) || Input.GetKeyDown(steamKeyboardKeyCodeSecondary) || Input.GetButtonDown(steamButtonController)) 
			{
				SteamButton();
			}
			
			if (Input.GetKeyUp(steamKeyboardKeyCode) || Input.GetKeyUp(steamKeyboardKeyCodeSecondary) || Input.GetButtonUp(steamButtonController)) 
			{
				SteamButtonUp();
			}
		}
		
		if (summonAllowed) 
		{
			if (Input.GetKeyDown(summonKeyboardKeyCode) || Input.GetKeyDown(summonKeyboardKeyCodeSecondary) || Input.GetButtonDown(summonButtonController)) 
			{
				SummonButton();
			}
		}
		
		// The pause input toggles: when paused, it resumes with the music restarted and held input
		// released; otherwise it pauses. It is checked last, so all gameplay input above has
		// already been handled this frame.
		if (Input.GetKeyDown(pauseKeyboardKeyCode) || Input.GetKeyDown(pauseKeyboardKeyCodeSecondary) || Input.GetButtonDown(pauseButtonController)) 
		{
			if (paused)
				StartCoroutine(ResumeButton(true, true));
			else
				PauseButton ();
		}
	}
	
	/// <summary>
	/// Releases every held action; switch and summon are single presses with nothing to release.
	/// PauseButton calls it while controlAllowed is still true, because the liquid player's move
	/// releases act only then.
	/// </summary>
	public virtual void ForceInputEnd () {
		LeftButtonUp();
		RightButtonUp();
		JumpButtonUp();
		LiquidButtonUp();
		SteamButtonUp();
	}
	
	/// <summary>
	/// Hands control between the liquid player and the companion. All nine parts and the companion
	/// first lose their direction and form flags, so no movement, liquid or steam state carries
	/// over to the side losing control. Needs the companion and all nine PlayerLiquidControl
	/// references to exist.
	/// </summary>
	public virtual void SwitchControl () {
		liquid0PLC.goLeft = false;
		liquid1PLC.goLeft = false; 
		liquid2PLC.goLeft = false;
		liquid3PLC.goLeft = false;
		liquid4PLC.goLeft = false;
		liquid5PLC.goLeft = false;
		liquid6PLC.goLeft = false;
		liquid7PLC.goLeft = false;
		liquid8PLC.goLeft = false;
		
		liquid0PLC.goRight = false;
		liquid1PLC.goRight = false; 
		liquid2PLC.goRight = false;
		liquid3PLC.goRight = false;
		liquid4PLC.goRight = false;
		liquid5PLC.goRight = false;
		liquid6PLC.goRight = false;
		liquid7PLC.goRight = false;
		liquid8PLC.goRight = false;
		
		liquid0PLC.isSteam = false;
		liquid1PLC.isSteam = false; 
		liquid2PLC.isSteam = false;
		liquid3PLC.isSteam = false;
		liquid4PLC.isSteam = false;
		liquid5PLC.isSteam = false;
		liquid6PLC.isSteam = false;
		liquid7PLC.isSteam = false;
		liquid8PLC.isSteam = false;
		
		liquid0PLC.isLiquid = false;
		liquid1PLC.isLiquid = false; 
		liquid2PLC.isLiquid = false;
		liquid3PLC.isLiquid = false;
		liquid4PLC.isLiquid = false;
		liquid5PLC.isLiquid = false;
		liquid6PLC.isLiquid = false;
		liquid7PLC.isLiquid = false;
		liquid8PLC.isLiquid = false;

		companion.GetComponent<Companion>().goLeft = false;
		companion.GetComponent<Companion>().goRight = false;
		
		if (controlPlayer) 
		{
			GameObject.Find("Main Camera").GetComponent<FollowPlayer>().player = companion.GetComponent<Transform>();
			companion.GetComponent<Companion>().movementAllowed = true;

			DisableSteamButton();
			DisableJumpButton();
			DisableLiquidButton();
			DisableSummonButton();
			
			controlPlayer = false;
			
			// isSteam and isLiquid were cleared above without changing the color, so this call
			// returns the parts to the default look.
			LerpColors(PlayerLiquidControl.defaultColor, 1);
		}
		else 
		{
			GameObject.Find("Main Camera").GetComponent<FollowPlayer>().player = liquid0.GetComponent<Transform>();
			companion.GetComponent<Companion>().movementAllowed = false;

			// All four buttons are shown first, and AbilitiesCheck then hides steam and summon
			// again, and sets the switch button, for scenes that do not allow them; reversing the
			// order would leave disallowed buttons visible.
			EnableSteamButton();
			EnableJumpButton();
			EnableLiquidButton();
			EnableSummonButton();
			
			AbilitiesCheck();
			
			controlPlayer = true;
		}
	}
	
	/// <summary>
	/// Each Enable and Disable method tests the button with Unity's bool conversion, which is false
	/// for null and for a destroyed object; in that case the label is not looked up either. The
	/// label is found by name, so it must be active.
	/// </summary>
	public virtual void EnableJumpButton () {
		if (jumpButton)
		{
			jumpButton.GetComponent<Image>().enabled = true;
			jumpButton.GetComponent<Button>().enabled = true;
			GameObject.Find("Jump Button Text").GetComponent<Text>().enabled = true; 
		}
	}
	
	/// <summary>
	/// Hiding disables components rather than the object, so EnableJumpButton can still find the
	/// label by name later.
	/// </summary>
	public virtual void DisableJumpButton () {
		if (jumpButton)
		{
			jumpButton.GetComponent<Image>().enabled = false;
			jumpButton.GetComponent<Button>().enabled = false;
			GameObject.Find("Jump Button Text").GetComponent<Text>().enabled = false;
		}
	}
	
	public virtual void EnableLiquidButton () {
		if (liquidButton) 
		{
			liquidButton.GetComponent<Image>().enabled = true;
			liquidButton.GetComponent<Button>().enabled = true;
			GameObject.Find("Liquid Button Text").GetComponent<Text>().enabled = true;
		}
	}
	
	public virtual void DisableLiquidButton () {
		if (liquidButton) 
		{
			liquidButton.GetComponent<Image>().enabled = false;
			liquidButton.GetComponent<Button>().enabled = false;
			GameObject.Find("Liquid Button Text").GetComponent<Text>().enabled = false;
		}
	}
	
	public virtual void EnableSteamButton () {
		if (steamButton) 
		{
			steamButton.GetComponent<Image>().enabled = true;
			steamButton.GetComponent<Button>().enabled = true;
			GameObject.Find("Steam Button Text").GetComponent<Text>().enabled = true;
		}
	}
	
	public virtual void DisableSteamButton () {
		if (steamButton) 
		{
			steamButton.GetComponent<Image>().enabled = false;
			steamButton.GetComponent<Button>().enabled = false;
			GameObject.Find("Steam Button Text").GetComponent<Text>().enabled = false;
		}
	}
	
	public virtual void EnableSwitchButton () {
		if (switchButton) 
		{
			switchButton.GetComponent<Image>().enabled = true;
			switchButton.GetComponent<Button>().enabled = true;
			GameObject.Find("Switch Button Text").GetComponent<Text>().enabled = true;
		}
	}
	
	/// <summary>
	/// Only AbilitiesCheck shows or hides the switch button; SwitchControl leaves it as it is in
	/// both directions, so control can be switched back.
	/// </summary>
	public virtual void DisableSwitchButton () {
		if (switchButton) 
		{
			switchButton.GetComponent<Image>().enabled = false;
			switchButton.GetComponent<Button>().enabled = false;
			GameObject.Find("Switch Button Text").GetComponent<Text>().enabled = false;
		}
	}
	
	public virtual void EnableSummonButton () {
		if (summonButton) 
		{
			summonButton.GetComponent<Image>().enabled = true;
			summonButton.GetComponent<Button>().enabled = true;
			GameObject.Find("Summon Button Text").GetComponent<Text>().enabled = true;
		}
	}
	
	public virtual void DisableSummonButton () {
		if (summonButton) 
		{
			summonButton.GetComponent<Image>().enabled = false;
			summonButton.GetComponent<Button>().enabled = false;
			GameObject.Find("Summon Button Text").GetComponent<Text>().enabled = false;
		}
	}
	
	/// <summary>
	/// Starts movement to the left. For the liquid player with control allowed, the goLeft test on
	/// liquid0 makes the +startForce push on x happen once per press, even though Update calls this
	/// every held frame. With fixedDeltaTime 0.02, a force of 0.5 applied for one physics step
	/// changes each part's momentum by 0.01. When the companion is controlled, it only sets goLeft;
	/// with a real companion, it sets goLeft without checking controlAllowed.
	/// </summary>
	public virtual void LeftButton () {
		if (catIsPlayer) 
		{
			if (controlAllowed == true)
			{
				if (controlPlayer) 
				{
					if (liquid0PLC.goLeft == false) 
					{
						liquid0PLC.goLeft = true;
						liquid1PLC.goLeft = true;
						liquid2PLC.goLeft = true;
						liquid3PLC.goLeft = true;
						liquid4PLC.goLeft = true;
						liquid5PLC.goLeft = true;
						liquid6PLC.goLeft = true;
						liquid7PLC.goLeft = true;
						liquid8PLC.goLeft = true;
						
						liquid0.GetComponent<Rigidbody2D>().AddForce(new Vector2(startForce, 0), ForceMode2D.Force);
						liquid1.GetComponent<Rigidbody2D>().AddForce(new Vector2(startForce, 0), ForceMode2D.Force);
						liquid2.GetComponent<Rigidbody2D>().AddForce(new Vector2(startForce, 0), ForceMode2D.Force);
						liquid3.GetComponent<Rigidbody2D>().AddForce(new Vector2(startForce, 0), ForceMode2D.Force);
						liquid4.GetComponent<Rigidbody2D>().AddForce(new Vector2(startForce, 0), ForceMode2D.Force);
						liquid5.GetComponent<Rigidbody2D>().AddForce(new Vector2(startForce, 0), ForceMode2D.Force);
						liquid6.GetComponent<Rigidbody2D>().AddForce(new Vector2(startForce, 0), ForceMode2D.Force);
						liquid7.GetComponent<Rigidbody2D>().AddForce(new Vector2(startForce, 0), ForceMode2D.Force);
						liquid8.GetComponent<Rigidbody2D>().AddForce(new Vector2(startForce, 0), ForceMode2D.Force);
					}
				}
				else 
				{
					companion.GetComponent<Companion>().goLeft = true;
				}
			}
		} 
		else
		{
			realCompanion.GetComponent<RealCompanion>().goLeft = true;
		}
	}
	
	/// <summary>
	/// StopLeft runs on each part before goLeft is cleared. The liquid release requires
	/// controlAllowed, but the companion and real companion releases do not.
	/// </summary>
	public virtual void LeftButtonUp () {
		if (catIsPlayer) 
		{
			if (controlPlayer) 
			{
				if (controlAllowed == true) 
				{
					liquid0PLC.StopLeft();
					liquid1PLC.StopLeft();
					liquid2PLC.StopLeft();
					liquid3PLC.StopLeft();
					liquid4PLC.StopLeft();
					liquid5PLC.StopLeft();
					liquid6PLC.StopLeft();
					liquid7PLC.StopLeft();
					liquid8PLC.StopLeft();
					
					liquid0PLC.goLeft = false;
					liquid1PLC.goLeft = false;
					liquid2PLC.goLeft = false;
					liquid3PLC.goLeft = false;
					liquid4PLC.goLeft = false;
					liquid5PLC.goLeft = false;
					liquid6PLC.goLeft = false;
					liquid7PLC.goLeft = false;
					liquid8PLC.goLeft = false;
				}
			}
			else 
			{
				companion.GetComponent<Companion>().goLeft = false;
			}
		} 
		else 
		{
			realCompanion.GetComponent<RealCompanion>().goLeft = false;
		}
	}
	
	/// <summary>
	/// Mirror of LeftButton: sets goRight and pushes each part by -startForce on x, once per press
	/// because of the goRight test on liquid0.
	/// </summary>
	public virtual void RightButton () {
		if (catIsPlayer) 
		{
			if (controlAllowed == true) 
			{
				if (controlPlayer) 
				{
					if (liquid0PLC.goRight == false) 
					{
						liquid0PLC.goRight = true;
						liquid1PLC.goRight = true;
						liquid2PLC.goRight = true;
						liquid3PLC.goRight = true;
						liquid4PLC.goRight = true;
						liquid5PLC.goRight = true;
						liquid6PLC.goRight = true;
						liquid7PLC.goRight = true;
						liquid8PLC.goRight = true;

						liquid0.GetComponent<Rigidbody2D>().AddForce(new Vector2(-startForce, 0), ForceMode2D.Force);
						liquid1.GetComponent<Rigidbody2D>().AddForce(new Vector2(-startForce, 0), ForceMode2D.Force);
						liquid2.GetComponent<Rigidbody2D>().AddForce(new Vector2(-startForce, 0), ForceMode2D.Force);
						liquid3.GetComponent<Rigidbody2D>().AddForce(new Vector2(-startForce, 0), ForceMode2D.Force);
						liquid4.GetComponent<Rigidbody2D>().AddForce(new Vector2(-startForce, 0), ForceMode2D.Force);
						liquid5.GetComponent<Rigidbody2D>().AddForce(new Vector2(-startForce, 0), ForceMode2D.Force);
						liquid6.GetComponent<Rigidbody2D>().AddForce(new Vector2(-startForce, 0), ForceMode2D.Force);
						liquid7.GetComponent<Rigidbody2D>().AddForce(new Vector2(-startForce, 0), ForceMode2D.Force);
						liquid8.GetComponent<Rigidbody2D>().AddForce(new Vector2(-startForce, 0), ForceMode2D.Force);

					}
				}
				else 
				{
					companion.GetComponent<Companion>().goRight = true;
				}
			}
		} 
		else 
		{
			realCompanion.GetComponent<RealCompanion>().goRight = true;
		}
	}
	
	/// <summary>
	/// Mirror of LeftButtonUp, calling StopRight before goRight is cleared.
	/// </summary>
	public virtual void RightButtonUp () {
		if (catIsPlayer) 
		{
			if (controlPlayer) 
			{
				if (controlAllowed == true) 
				{
					liquid0PLC.StopRight();
					liquid1PLC.StopRight();
					liquid2PLC.StopRight();
					liquid3PLC.StopRight();
					liquid4PLC.StopRight();
					liquid5PLC.StopRight();
					liquid6PLC.StopRight();
					liquid7PLC.StopRight();
					liquid8PLC.StopRight();
					
					liquid0PLC.goRight = false;
					liquid1PLC.goRight = false;
					liquid2PLC.goRight = false;
					liquid3PLC.goRight = false;
					liquid4PLC.goRight = false;
					liquid5PLC.goRight = false;
					liquid6PLC.goRight = false;
					liquid7PLC.goRight = false;
					liquid8PLC.goRight = false;
				}
			}
			else 
			{
				companion.GetComponent<Companion>().goRight = false;
			}
		} 
		else 
		{
			realCompanion.GetComponent<RealCompanion>().goRight = false;
		}
	}
	
	/// <summary>
	/// Forwards the color change to every part. Callers pass 0 when entering liquid or steam form
	/// and 1 when returning to the default color; what the number does is decided inside
	/// PlayerLiquidControl.
	/// </summary>
	public virtual void LerpColors (Color colorToLerpTo, int scaleFeatures) {
		liquid0PLC.LerpColors(colorToLerpTo, scaleFeatures);
		liquid1PLC.LerpColors(colorToLerpTo, scaleFeatures);
		liquid2PLC.LerpColors(colorToLerpTo, scaleFeatures);
		liquid3PLC.LerpColors(colorToLerpTo, scaleFeatures);
		liquid4PLC.LerpColors(colorToLerpTo, scaleFeatures);
		liquid5PLC.LerpColors(colorToLerpTo, scaleFeatures);
		liquid6PLC.LerpColors(colorToLerpTo, scaleFeatures);
		liquid7PLC.LerpColors(colorToLerpTo, scaleFeatures);
		liquid8PLC.LerpColors(colorToLerpTo, scaleFeatures);
	}
	
	/// <summary>
	/// Enters liquid form only when control is allowed, the liquid player is controlled and it is
	/// not in steam form. The color is read from liquid0 alone and applied to all parts; metaball
	/// mode picks liquidMetaColor over liquidColor.
	/// </summary>
	public virtual void LiquidButton () {
		if (controlAllowed == true && controlPlayer && catIsPlayer && liquid0PLC.isSteam == false) {
			if (useMetaballs)
				LerpColors(liquid0PLC.liquidMetaColor, 0);
			else
				LerpColors(liquid0PLC.liquidColor, 0);
			
			liquid0PLC.isLiquid = true;
			liquid1PLC.isLiquid = true;
			liquid2PLC.isLiquid = true;
			liquid3PLC.isLiquid = true;
			liquid4PLC.isLiquid = true;
			liquid5PLC.isLiquid = true;
			liquid6PLC.isLiquid = true;
			liquid7PLC.isLiquid = true;
			liquid8PLC.isLiquid = true;
		}
	}
	
	public virtual void LiquidButtonUp () {
		if (controlPlayer && catIsPlayer && liquid0PLC.isLiquid) 
		{
			// Testing isLiquid means a release while not in liquid form, for example during steam
			// form, leaves the steam color in place. There is no controlAllowed test, so releases
			// sent while control is withdrawn, as ResumeButton does, still take effect.
			LerpColors(PlayerLiquidControl.defaultColor, 1);
			
			liquid0PLC.isLiquid = false;
			liquid1PLC.isLiquid = false;
			liquid2PLC.isLiquid = false;
			liquid3PLC.isLiquid = false;
			liquid4PLC.isLiquid = false;
			liquid5PLC.isLiquid = false;
			liquid6PLC.isLiquid = false;
			liquid7PLC.isLiquid = false;
			liquid8PLC.isLiquid = false;
		}
	}
	
	/// <summary>
	/// Jumps all nine parts at once if any part has its takeJumpCommand entry set; one true entry
	/// out of nine is enough. It also sets climbing on every part until JumpButtonUp clears it.
	/// </summary>
	public virtual void JumpButton () {
		if (controlAllowed == true && catIsPlayer && controlPlayer) 
		{
			if (takeJumpCommand[0] ||
		    	takeJumpCommand[1] ||
		    	takeJumpCommand[2] ||
		    	takeJumpCommand[3] ||
		    	takeJumpCommand[4] ||
		    	takeJumpCommand[5] ||
		    	takeJumpCommand[6] ||
		    	takeJumpCommand[7] ||
		    	takeJumpCommand[8]) 
			{
				if (!paused) 
				{
					liquid0.GetComponent<PlayerJump>().Jump();
					liquid1.GetComponent<PlayerJump>().Jump();
					liquid2.GetComponent<PlayerJump>().Jump();
					liquid3.GetComponent<PlayerJump>().Jump();
					liquid4.GetComponent<PlayerJump>().Jump();
					liquid5.GetComponent<PlayerJump>().Jump();
					liquid6.GetComponent<PlayerJump>().Jump();
					liquid7.GetComponent<PlayerJump>().Jump();
					liquid8.GetComponent<PlayerJump>().Jump();

					liquid0.GetComponent<PlayerJump>().climbing = true;
					liquid1.GetComponent<PlayerJump>().climbing = true;
					liquid2.GetComponent<PlayerJump>().climbing = true;
					liquid3.GetComponent<PlayerJump>().climbing = true;
					liquid4.GetComponent<PlayerJump>().climbing = true;
					liquid5.GetComponent<PlayerJump>().climbing = true;
					liquid6.GetComponent<PlayerJump>().climbing = true;
					liquid7.GetComponent<PlayerJump>().climbing = true;
					liquid8.GetComponent<PlayerJump>().climbing = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears climbing without a controlAllowed test, so a release during a pause or a resume still
	/// ends it.
	/// </summary>
	public virtual void JumpButtonUp () {
		if (controlPlayer && catIsPlayer) 
		{
			liquid0.GetComponent<PlayerJump>().climbing = false;
			liquid1.GetComponent<PlayerJump>().climbing = false;
			liquid2.GetComponent<PlayerJump>().climbing = false;
			liquid3.GetComponent<PlayerJump>().climbing = false;
			liquid4.GetComponent<PlayerJump>().climbing = false;
			liquid5.GetComponent<PlayerJump>().climbing = false;
			liquid6.GetComponent<PlayerJump>().climbing = false;
			liquid7.GetComponent<PlayerJump>().climbing = false;
			liquid8.GetComponent<PlayerJump>().climbing = false;
		}
	}
	
	/// <summary>
	/// Waits in scaled game time, so it relies on Start having set timeScale to 1 just before; the
	/// loop covers every slot Start allocated.
	/// </summary>
	public virtual IEnumerator DisableJump () {
		yield return new WaitForSeconds(0.001f);
		
		for (int i = 0; i < takeJumpCommand.Length; i++)  
		takeJumpCommand[i] = false;
	}
	
	/// <summary>
	/// Enters steam form under the same conditions as liquid form, plus two more: the game must not
	/// be paused, and liquid form must be off. Steam colors follow the same metaball choice as in
	/// LiquidButton.
	/// </summary>
	public virtual void SteamButton () {
		if (controlAllowed == true && controlPlayer && catIsPlayer && paused == false && liquid0PLC.isLiquid == false) 
		{
			if (useMetaballs)
				LerpColors(liquid0PLC.steamMetaColor, 0);
			else
				LerpColors(liquid0PLC.steamColor, 0);
			
			liquid0PLC.isSteam = true;
			liquid1PLC.isSteam = true;
			liquid2PLC.isSteam = true;
			liquid3PLC.isSteam = true;
			liquid4PLC.isSteam = true;
			liquid5PLC.isSteam = true;
			liquid6PLC.isSteam = true;
			liquid7PLC.isSteam = true;
			liquid8PLC.isSteam = true;
		}
	}
	
	/// <summary>
	/// Like LiquidButtonUp, this acts only when steam form is on and ignores controlAllowed.
	/// </summary>
	public virtual void SteamButtonUp () {
		if (controlPlayer && catIsPlayer && liquid0PLC.isSteam) 
		{
			LerpColors(PlayerLiquidControl.defaultColor, 1);
			
			liquid0PLC.isSteam = false;
			liquid1PLC.isSteam = false;
			liquid2PLC.isSteam = false;
			liquid3PLC.isSteam = false;
			liquid4PLC.isSteam = false;
			liquid5PLC.isSteam = false;
			liquid6PLC.isSteam = false;
			liquid7PLC.isSteam = false;
			liquid8PLC.isSteam = false;
		}
	}

	/// <summary>
	/// Summons through liquid0's PlayerBombSummon only while no object named Player Bomb(Clone)
	/// exists, then ends liquid form. It does not check controlPlayer.
	/// </summary>
	public virtual void SummonButton () {
		if (controlAllowed == true && catIsPlayer) 
		{
			if (GameObject.Find("Player Bomb(Clone)") == null)
			{
				liquid0.GetComponent<PlayerBombSummon>().Summon();
				LiquidButtonUp();
			}
		}
	}
	
	public virtual void LevelPack1PrimaryButton () {}
	
	/// <summary>
	/// Routes the primary press by levelPack1Primary; any value other than 0, 1 or 2 does nothing.
	/// </summary>
	public virtual void LevelPack1PrimaryButtonDown () {
		if (levelPack1Primary == 0) 
		{
			CompanionBoostButton();
		}
		else if (levelPack1Primary == 1) 
		{
			CompanionJumpButton();
		}
		else if (levelPack1Primary == 2) 
		{
			CompanionZetaButton();
		}
	}
	
	/// <summary>
	/// Only the zeta action (2) is held, so only it needs a release.
	/// </summary>
	public virtual void LevelPack1PrimaryButtonUp () {
		if (levelPack1Primary == 2) 
		{
			CompanionZetaButtonUp();
		}
	}
	
	/// <summary>
	/// Each Companion method acts only when control is allowed and a real companion is the player.
	/// Boost and Jump run as coroutines on this component, so they stop if this object is destroyed
	/// or its GameObject is deactivated.
	/// </summary>
	public virtual void CompanionBoostButton () {
		if (controlAllowed && !catIsPlayer)
			StartCoroutine(realCompanion.GetComponent<RealCompanion>().Boost());
	}
	
	public virtual void CompanionJumpButton () {
		if (controlAllowed && !catIsPlayer)
			StartCoroutine(realCompanion.GetComponent<RealCompanion>().Jump());
	}
	
	/// <summary>
	/// zeta is held at 1 while the input is down and set back to 0 by CompanionZetaButtonUp.
	/// </summary>
	public virtual void CompanionZetaButton () {
		if (controlAllowed && !catIsPlayer)
			realCompanion.GetComponent<RealCompanion>().zeta = 1;
	}
	
	public virtual void CompanionZetaButtonUp () {
		if (controlAllowed && !catIsPlayer)
			realCompanion.GetComponent<RealCompanion>().zeta = 0;
	}
	
	/// <summary>
	/// Sets the static steamAllowed, switchAllowed and summonAllowed flags and the matching button
	/// visibility from the active scene name. Each ability is off in its own list of scenes and on
	/// in every scene not in that list. For W2L5, it is not in the steam list, so steam is on, but
	/// it is in the switch and summon lists, so both are off. W7L5 is the reverse: steam off,
	/// switch and summon on.
	/// </summary>
	public virtual void AbilitiesCheck () {
		if (SceneManager.GetActiveScene().name == "W1L1" || SceneManager.GetActiveScene().name == "W1L2" || SceneManager.GetActiveScene().name == "W1L3" || SceneManager.GetActiveScene().name == "W1L4" || SceneManager.GetActiveScene().name == "W1L5" || SceneManager.GetActiveScene().name == "W1L6" || SceneManager.GetActiveScene().name == "W1L7" || SceneManager.GetActiveScene().name == "W1L8" || SceneManager.GetActiveScene().name == "W1L9" || SceneManager.GetActiveScene().name == "W1L10" || SceneManager.GetActiveScene().name == "W2L1" || SceneManager.GetActiveScene().name == "W7L2" || SceneManager.GetActiveScene().name == "W7L3" || SceneManager.GetActiveScene().name == "W7L4" || SceneManager.GetActiveScene().name == "W7L5" || SceneManager.GetActiveScene().name == "W7L6" || SceneManager.GetActiveScene().name == "W7L7" || SceneManager.GetActiveScene().name == "W7L8" || SceneManager.GetActiveScene().name == "W7L9" || SceneManager.GetActiveScene().name == "W7L10" || SceneManager.GetActiveScene().name == "W8L1" || SceneManager.GetActiveScene().name == "W8L2" || SceneManager.GetActiveScene().name == "W8L3" || SceneManager.GetActiveScene().name == "W8L4" || SceneManager.GetActiveScene().name == "W8L5" || SceneManager.GetActiveScene().name == "W8L6" || SceneManager.GetActiveScene().name == "W8L7" || SceneManager.GetActiveScene().name == "W8L8" || SceneManager.GetActiveScene().name == "W8L9" || SceneManager.GetActiveScene().name == "W8L10" || SceneManager.GetActiveScene().name == "W9L1" || SceneManager.GetActiveScene().name == "W9L2" || SceneManager.GetActiveScene().name == "W9L3" || SceneManager.GetActiveScene().name == "W9L4" || SceneManager.GetActiveScene().name == "W9L5" || SceneManager.GetActiveScene().name == "W9L6" || SceneManager.GetActiveScene().name == "W9L7" || SceneManager.GetActiveScene().name == "W9L8" || SceneManager.GetActiveScene().name == "W9L9" || SceneManager.GetActiveScene().name == "W9L10" || SceneManager.GetActiveScene().name == "LP2L1" || SceneManager.GetActiveScene().name == "LP2L7" || SceneManager.GetActiveScene().name == "LP2L8" || SceneManager.GetActiveScene().name == "LP2L9" || SceneManager.GetActiveScene().name == "LP2L10") 
		{
			DisableSteamButton();
			steamAllowed = false;
		}
		else 
		{
			steamAllowed = true;
			EnableSteamButton();
		}

		if (SceneManager.GetActiveScene().name == "W1L1" || SceneManager.GetActiveScene().name == "W1L2" || SceneManager.GetActiveScene().name == "W1L3" || SceneManager.GetActiveScene().name == "W1L4" || SceneManager.GetActiveScene().name == "W1L5" || SceneManager.GetActiveScene().name == "W1L6" || SceneManager.GetActiveScene().name == "W1L7" || SceneManager.GetActiveScene().name == "W1L8" || SceneManager.GetActiveScene().name == "W1L9" || SceneManager.GetActiveScene().name == "W1L10" || SceneManager.GetActiveScene().name == "W2L1" || SceneManager.GetActiveScene().name == "W2L2" || SceneManager.GetActiveScene().name == "W2L3" || SceneManager.GetActiveScene().name == "W2L4" || SceneManager.GetActiveScene().name == "W2L5" || SceneManager.GetActiveScene().name == "W2L6" || SceneManager.GetActiveScene().name == "W2L7" || SceneManager.GetActiveScene().name == "W2L8" || SceneManager.GetActiveScene().name == "W2L9" || SceneManager.GetActiveScene().name == "W2L10" || SceneManager.GetActiveScene().name == "W3L1" || SceneManager.GetActiveScene().name == "W3L2" || SceneManager.GetActiveScene().name == "W3L3" || SceneManager.GetActiveScene().name == "W3L4" || SceneManager.GetActiveScene().name == "W3L5" || SceneManager.GetActiveScene().name == "W3L6" || SceneManager.GetActiveScene().name == "W3L7" || SceneManager.GetActiveScene().name == "W3L8" || SceneManager.GetActiveScene().name == "W3L9" || SceneManager.GetActiveScene().name == "W3L10" || SceneManager.GetActiveScene().name == "W4L1" || SceneManager.GetActiveScene().name == "W8L2" || SceneManager.GetActiveScene().name == "W8L3" || SceneManager.GetActiveScene().name == "W8L4" || SceneManager.GetActiveScene().name == "W8L5" || SceneManager.GetActiveScene().name == "W8L6" || SceneManager.GetActiveScene().name == "W8L7" || SceneManager.GetActiveScene().name == "W8L8" || SceneManager.GetActiveScene().name == "W8L9" || SceneManager.GetActiveScene().name == "W8L10" || SceneManager.GetActiveScene().name == "W9L1" || SceneManager.GetActiveScene().name == "W9L2" || SceneManager.GetActiveScene().name == "W9L3" || SceneManager.GetActiveScene().name == "W9L4" || SceneManager.GetActiveScene().name == "W9L5" || SceneManager.GetActiveScene().name == "W9L6" || SceneManager.GetActiveScene().name == "W9L7" || SceneManager.GetActiveScene().name == "W9L8" || SceneManager.GetActiveScene().name == "W9L9" || SceneManager.GetActiveScene().name == "W9L10" || SceneManager.GetActiveScene().name == "LP2L1" || SceneManager.GetActiveScene().name == "LP2L1" || SceneManager.GetActiveScene().name == "LP2L1" || SceneManager.GetActiveScene().name == "LP2L8" || SceneManager.GetActiveScene().name == "LP2L9" || SceneManager.GetActiveScene().name == "LP2L10") 
		{
			// In W4L1, switching depends on play: it stays off while the Steam Ring object still
			// has a BoxCollider2D and turns on once it has none. The Steam Ring object must exist
			// in that scene, since Find's result is used without a check. The test is repeated
			// each time AbilitiesCheck runs.
			if (SceneManager.GetActiveScene().name == "W4L1") 
			{
				if (GameObject.Find("Steam Ring").GetComponent<BoxCollider2D>()) 
				{
					DisableSwitchButton();
					switchAllowed = false;
				}
				else 
				{
					EnableSwitchButton();
					switchAllowed = true;
				}
			}
			else 
			{
				DisableSwitchButton();
				switchAllowed = false;
			}
		}
		else 
		{
			switchAllowed = true;
			EnableSwitchButton();
		}
		
		if (SceneManager.GetActiveScene().name == "W1L1" || SceneManager.GetActiveScene().name == "W1L2" || SceneManager.GetActiveScene().name == "W1L3" || SceneManager.GetActiveScene().name == "W1L4" || SceneManager.GetActiveScene().name == "W1L5" || SceneManager.GetActiveScene().name == "W1L6" || SceneManager.GetActiveScene().name == "W1L7" || SceneManager.GetActiveScene().name == "W1L8" || SceneManager.GetActiveScene().name == "W1L9" || SceneManager.GetActiveScene().name == "W1L10" || SceneManager.GetActiveScene().name == "W2L1" || SceneManager.GetActiveScene().name == "W2L2" || SceneManager.GetActiveScene().name == "W2L3" || SceneManager.GetActiveScene().name == "W2L4" || SceneManager.GetActiveScene().name == "W2L5" || SceneManager.GetActiveScene().name == "W2L6" || SceneManager.GetActiveScene().name == "W2L7" || SceneManager.GetActiveScene().name == "W2L8" || SceneManager.GetActiveScene().name == "W2L9" || SceneManager.GetActiveScene().name == "W2L10" || SceneManager.GetActiveScene().name == "W3L1" || SceneManager.GetActiveScene().name == "W3L2" || SceneManager.GetActiveScene().name == "W3L3" || SceneManager.GetActiveScene().name == "W3L4" || SceneManager.GetActiveScene().name == "W3L5" || SceneManager.GetActiveScene().name == "W3L6" || SceneManager.GetActiveScene().name == "W3L7" || SceneManager.GetActiveScene().name == "W3L8" || SceneManager.GetActiveScene().name == "W3L9" || SceneManager.GetActiveScene().name == "W3L10" || SceneManager.GetActiveScene().name == "W4L1" || SceneManager.GetActiveScene().name == "W4L2" || SceneManager.GetActiveScene().name == "W4L3" || SceneManager.GetActiveScene().name == "W4L4" || SceneManager.GetActiveScene().name == "W4L5" || SceneManager.GetActiveScene().name == "W4L6" || SceneManager.GetActiveScene().name == "W4L7" || SceneManager.GetActiveScene().name == "W4L8" || SceneManager.GetActiveScene().name == "W4L9" || SceneManager.GetActiveScene().name == "W4L10" || SceneManager.GetActiveScene().name == "W5L1" || SceneManager.GetActiveScene().name == "W5L2" || SceneManager.GetActiveScene().name == "W5L3" || SceneManager.GetActiveScene().name == "W5L4" || SceneManager.GetActiveScene().name == "W5L5" || SceneManager.GetActiveScene().name == "W5L6" || SceneManager.GetActiveScene().name == "W5L7" || SceneManager.GetActiveScene().name == "W5L8" || SceneManager.GetActiveScene().name == "W5L9" || SceneManager.GetActiveScene().name == "W5L10" || SceneManager.GetActiveScene().name == "W6L1" || SceneManager.GetActiveScene().name == "W9L2" || SceneManager.GetActiveScene().name == "W9L3" || SceneManager.GetActiveScene().name == "W9L4" || SceneManager.GetActiveScene().name == "W9L5" || SceneManager.GetActiveScene().name == "W9L6" || SceneManager.GetActiveScene().name == "W9L7" || SceneManager.GetActiveScene().name == "W9L8" || SceneManager.GetActiveScene().name == "W9L9" || SceneManager.GetActiveScene().name == "W9L10" || SceneManager.GetActiveScene().name == "LP2L1" || SceneManager.GetActiveScene().name == "LP2L2" || SceneManager.GetActiveScene().name == "LP2L3" || SceneManager.GetActiveScene().name == "LP2L4" || SceneManager.GetActiveScene().name == "LP2L5" || SceneManager.GetActiveScene().name == "LP2L9" || SceneManager.GetActiveScene().name == "LP2L10") 
		{
			DisableSummonButton();
			summonAllowed = false;
		}
		else 
		{
			summonAllowed = true;
			EnableSummonButton();
		}

	}
	
	/// <summary>
	/// ForceInputEnd runs while controlAllowed is still true, because the liquid player's move
	/// releases act only then. Control is then withdrawn, and the prior state is recorded for
	/// ResumeButton. For example, pausing when control is already off sets
	/// controlNotAllowedAtStartOfPause to true, and control stays off after resume.
	/// </summary>
	public virtual void PauseButton () {
		if (paused == false) 
		{
			paused = true;
			
			ForceInputEnd();
			
			if (controlAllowed == false)
				controlNotAllowedAtStartOfPause = true;
			else 
			{
				controlNotAllowedAtStartOfPause = false;
			    controlAllowed = false;
			}
			
			// timeScale 0 stops scaled time and physics steps; the pause screen is shown by
			// scaling it back to one.
			Time.timeScale = 0;
			GameObject.Find("Pause Screen").GetComponent<RectTransform>().localScale = Vector3.one;
			
			// The music is paused and the whole listener silenced; ResumeButton restores the
			// volume from the saved settings.
			if (GameObject.Find("Music(Clone)")) 
			{
				GameObject.Find("Music(Clone)").GetComponent<AudioSource>().Pause();
				AudioListener.volume = 0;
			}
			
			if (GameObject.Find("Level Pack 1 Audio")) 
			{
				GameObject.Find("Level Pack 1 Audio").GetComponent<AudioSource>().Pause();
				AudioListener.volume = 0;
			}
			
			// When any gamepad is reported, the Resume button gets UI focus so it can be chosen
			// without a mouse.
			if (Input.GetJoystickNames().Length > 0)
				GameObject.Find("Resume Button").GetComponent<Selectable>().Select();
			
			Cursor.visible = true;
		}
	}

	public virtual void CanvasResumeButton() { StartCoroutine(ResumeButton(true, true)); }

	/// <summary>
	/// Runs as a coroutine so that control can be returned one frame late. Everything up to the
	/// yield runs at once inside the caller, including when RestartButton loads a scene right after
	/// starting it.
	/// </summary>
	public virtual IEnumerator ResumeButton (bool playAudio, bool forceInputEnd) {
		Time.timeScale = 1;
		GameObject.Find("Pause Screen").GetComponent<RectTransform>().localScale = Vector3.zero;
		
		if (GameObject.Find("Music(Clone)")) 
		{
			if (playAudio)
				GameObject.Find("Music(Clone)").GetComponent<AudioSource>().Play();
			
			// The volume is restored only when not muted. On desktop, MainVolumeSetting is stored
			// as 0–100 and divided by 100, so a stored 75 gives 0.75, and a missing key reads as 0
			// and gives silence; mobile always uses 1. With MuteSetting at 1, the volume stays at
			// the 0 PauseButton set. The block below repeats this for the Level Pack 1 audio.
			if (PlayerPrefs.GetInt("MuteSetting") == 0) 
			{
				if (!runningOnMobile)
					AudioListener.volume = UnityBuiltins.parseFloat(PlayerPrefs.GetInt("MainVolumeSetting")) / 100;
				else
					AudioListener.volume = 1;
			}
		}
		
		if (GameObject.Find("Level Pack 1 Audio")) 
		{
			if (playAudio)
				GameObject.Find("Level Pack 1 Audio").GetComponent<AudioSource>().Play();
			
			if (PlayerPrefs.GetInt("MuteSetting") == 0) 
			{
				if (!runningOnMobile)
					AudioListener.volume = UnityBuiltins.parseFloat(PlayerPrefs.GetInt("MainVolumeSetting")) / 100;
				else
					AudioListener.volume = 1;
			}
		}
		
		Cursor.visible = false;
		
		// Held inputs are released while controlAllowed is still false. The form, jump, companion
		// and real-companion releases do not test it and take effect, while the liquid player's
		// move releases need it and do nothing here; PauseButton already released those.
		if (forceInputEnd)
			ForceInputEnd();

		paused = false;
		
		if (forceInputEnd)
			ForceInputEnd();
		
		// Selecting the Canvas moves the UI selection off the pause screen's Resume button; the
		// Canvas must carry a Selectable component.
		GameObject.Find("Canvas").GetComponent<Selectable>().Select();

		// Control returns only after this frame ends, so input read later in the same frame is
		// still refused; if control was already off when the pause began, it stays off.
		yield return new WaitForEndOfFrame();
		
		if (!controlNotAllowedAtStartOfPause)
			controlAllowed = true;
	}
	
	/// <summary>
	/// Resets the stored CheckPointGet value to 0 on quit and saves it immediately; RestartButton
	/// and ActualExitButton reset it the same way.
	/// </summary>
	public virtual void OnApplicationQuit () {
		PlayerPrefs.SetInt("CheckPointGet", 0);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// ResumeButton runs up to its yield before LoadScene is called, so timeScale, the pause
	/// screen, audio and paused are all restored before the same scene is loaded again.
	/// </summary>
	public virtual void RestartButton () {
		StartCoroutine(ResumeButton(true, true));

		PlayerPrefs.SetInt("CheckPointGet", 0);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
	
	public virtual void ExitButton () { ActualExitButton (); }
	
	/// <summary>
	/// Points the music at the title track, silences the desktop listener, clears the checkpoint
	/// value and sets the trophy manager's noEnemiesKilled to false, then loads Main Menu.
	/// timeScale is not changed here; the next level's Start resets it.
	/// </summary>
	public virtual void ActualExitButton () {
		if (GameObject.Find("Music(Clone)"))
			GameObject.Find("Music(Clone)").GetComponent<AudioSource>().clip = GameObject.Find("Music(Clone)").GetComponent<MusicControl>().titleScreen;
		
		if (!runningOnMobile)
			AudioListener.volume = 0;

		PlayerPrefs.SetInt("CheckPointGet", 0);
		
		if (GameObject.Find("Music(Clone)")) 
		{
			
		}
		else 
		{
			Debug.LogWarning("There is no music.");
		}
		
		if (GameObject.Find("TrophieManager"))
			GameObject.Find("TrophieManager").GetComponent<TrophieManager>().noEnemiesKilled = false;
		
		SceneManager.LoadScene("Main Menu");
	}
	
	/// <summary>
	/// Toggles the stored "MuteSetting" flag, the key that ResumeButton reads, between 0 and 1 and
	/// shows the matching sprite.
	/// </summary>
	public virtual void MuteButton () 
	{
		// Only the stored flag and the sprite change here, and AudioListener.volume is left as it
		// is. Muting while paused therefore keeps the 0 that PauseButton set, because ResumeButton
		// skips restoring the volume when the flag is 1.
		if (PlayerPrefs.GetInt("MuteSetting") == 0) 
		{
			PlayerPrefs.SetInt("MuteSetting", 1);
			GameObject.Find("Mute Button").GetComponent<Image>().sprite = sOff;
		}
		else 
		{
			PlayerPrefs.SetInt("MuteSetting", 0);
			GameObject.Find("Mute Button").GetComponent<Image>().sprite = sOn;
		}
    }
}
