/*
 * Drives the options panel: Show fills its widgets from GameOption and fades it in, and Hide fades
 * it out and deactivates it. Each button handler writes one setting to GameOption and redraws the
 * widgets that show it. Where needed, it also pushes the setting to the Cardboard controller or
 * AudioManager. Each handler then saves the profile through scene.optionManager. Key rebinding
 * takes two steps: a handler shows a placeholder label, then hands a callback to
 * optionManager.Listen, which stores the key that arrives. Show and Hide share one uiSequence
 * field.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sequence = DG.Tweening.Sequence;
using System;
using TalteBex;

public class GameInterfaceConfiguration : GameInterface
{
	/// <summary>
	/// Scene that owns this panel; its optionManager saves profiles and listens for keys, and
	/// OnButtonExit calls its HideConfiguration.
	/// </summary>
	public GameSceneMainMenu scene;
	/// <summary>
	/// Show and Hide both activate this at their start; it is deactivated only when Hide's fade
	/// ends.
	/// </summary>
	[SerializeField]
	private GameObject root;
	/// <summary>
	/// Awake turns this on and rootGearVR off; nothing else here changes either.
	/// </summary>
	[SerializeField]
	private GameObject rootCardboard;
	[SerializeField]
	private GameObject rootGearVR;
	/// <summary>
	/// Show tweens its alpha from 0 to 1 and Hide from 1 to 0, each over 1 s.
	/// </summary>
	[SerializeField]
	private CanvasGroup group;
	/// <summary>
	/// Labels for the four bindings; they show GameOption.GetButtonString of the bound key, or the
	/// placeholder while a rebind waits for input.
	/// </summary>
	[SerializeField]
	private Text textButtonInteract;
	[SerializeField]
	private Text textButtonShoot;
	[SerializeField]
	private Text textButtonReload;
	[SerializeField]
	private Text textButtonDuck;
	/// <summary>
	/// Seven mode buttons; LoadControllerSettings sets IsActive false on the current mode's button
	/// (two buttons for Joystick) and true on the rest.
	/// </summary>
	[SerializeField]
	private VRUserInterface buttonPhone;
	[SerializeField]
	private VRUserInterface buttonPhoneScreen;
	[SerializeField]
	private VRUserInterface buttonPhoneController;
	[SerializeField]
	private VRUserInterface buttonCardboard;
	[SerializeField]
	private VRUserInterface buttonCardboardJoystick;
	[SerializeField]
	private VRUserInterface buttonGearVR;
	[SerializeField]
	private VRUserInterface buttonGearVRJoystick;
	/// <summary>
	/// On/Off sprite pairs for music and effects, driven by LoadSoundSettings.
	/// </summary>
	[SerializeField]
	private GameObject spriteBGMOn;
	[SerializeField]
	private GameObject spriteBGMOff;
	[SerializeField]
	private GameObject spriteSFXOn;
	[SerializeField]
	private GameObject spriteSFXOff;
	/// <summary>
	/// Backgrounds paired one to one with the mode buttons above; the current mode's gets
	/// ColorSelectedUI, the rest ColorDeselectedUI.
	/// </summary>
	[SerializeField]
	private Image bgButtonPhone;
	[SerializeField]
	private Image bgButtonPhoneScreen;
	[SerializeField]
	private Image bgButtonPhoneController;
	[SerializeField]
	private Image bgButtonCardboard;
	[SerializeField]
	private Image bgButtonCardboardJoystick;
	[SerializeField]
	private Image bgButtonGearVR;
	[SerializeField]
	private Image bgButtonGearVRJoystick;
	/// <summary>
	/// Click sound played at the start of every OnButton handler, and again when a rebind receives
	/// its key.
	/// </summary>
	[SerializeField]
	private AudioSource uiSound;

	/// <summary>
	/// Tween shared by Show and Hide; kept so Show can stop one that is still running.
	/// </summary>
	private Sequence uiSequence;
	/// <summary>
	/// Placeholder shown on a binding label between a rebind click and the arrival of the key.
	/// </summary>
	private readonly string labelPressAnyKey = "<Press any key>";

	private void Awake()
	{
		// Registers this instance as Singleton<GameInterfaceConfiguration>.Instance so other code
		// can reach it.
		Singleton<GameInterfaceConfiguration>.Instance = this;
		rootCardboard.SetActive(true);
		rootGearVR.SetActive(false);
	}

	public void Show(Action _callback = null)
	{
		// Widgets are filled before the panel becomes visible, so the fade shows current labels,
		// highlights and sound sprites.
		LoadButtonSettings();
		LoadControllerSettings();
		LoadSoundSettings();
		// Alpha is zeroed before root is activated, so the panel starts the fade invisible.
		group.alpha = 0f;
		root.SetActive(true);
		// Buttons stay off for the whole 1 s fade and are turned on in the closing callback.
		SetButton(false);
		// An earlier sequence, such as a running Hide, is stopped so it cannot fade this Show out.
		if (uiSequence != null)
			uiSequence.Kill();
		uiSequence = DOTween.Sequence();
		// Fades group from 0 to 1 over 1 s; the callback appended after it runs at the 1 s mark.
		uiSequence.Append(DOTween.To(x =>
		{
			group.alpha = x;
		}, 0f, 1f, 1f));
		uiSequence.AppendCallback(delegate()
		{
			SetButton(true);
			// SetButton(true) turns on every button, the current mode's own one too, so the
			// controller buttons are refreshed again to turn that one off.
			LoadControllerSettings();
			if (_callback != null)
				_callback.Invoke();
		});
		uiSequence.Play();
	}

	public void Hide(Action _callback = null)
	{
		// Hide forces full opacity and an active root before fading, whatever state the panel was
		// in.
		group.alpha = 1f;
		root.SetActive(true);
		// Input is off from the first frame of the fade; only a later Show turns it back on.
		SetButton(false);
		uiSequence = DOTween.Sequence();
		uiSequence.Append(DOTween.To(x =>
		{
			group.alpha = x;
		}, 1f, 0f, 1f));
		uiSequence.AppendCallback(delegate()
		{
			// Deactivation waits for the fade to finish, and the callback runs after root is off.
			root.SetActive(false);
			if (_callback != null)
				_callback.Invoke();
		});
		uiSequence.Play();
	}

	private void LoadButtonSettings()
	{
		// Each label is redrawn from the key stored in GameOption, which replaces any placeholder
		// left by a rebind that never received a key.
		textButtonInteract.text = GameOption.GetButtonString(GameOption.KeyInteract);
		textButtonShoot.text = GameOption.GetButtonString(GameOption.KeyShoot);
		textButtonReload.text = GameOption.GetButtonString(GameOption.KeyReload);
		textButtonDuck.text = GameOption.GetButtonString(GameOption.KeyDuck);
	}

	private void LoadControllerSettings()
	{
		// Each case marks one mode as chosen: that mode's button gets IsActive false and its
		// background ColorSelectedUI, while every other button is active with ColorDeselectedUI.
		// Joystick has two buttons, so both joystick buttons are made inactive and highlighted. A
		// mode with no case leaves every widget as it was.
		switch (GameOption.ControllerMode)
		{
			case GameOption.GameControllerMode.Cardboard:
				buttonPhone.IsActive = true;
				buttonPhoneScreen.IsActive = true;
				buttonPhoneController.IsActive = true;
				buttonCardboard.IsActive = false;
				buttonCardboardJoystick.IsActive = true;
				buttonGearVR.IsActive = true;
				buttonGearVRJoystick.IsActive = true;
				bgButtonPhone.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneScreen.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneController.color = GameOption.ColorDeselectedUI;
				bgButtonCardboard.color = GameOption.ColorSelectedUI;
				bgButtonCardboardJoystick.color = GameOption.ColorDeselectedUI;
				bgButtonGearVR.color = GameOption.ColorDeselectedUI;
				bgButtonGearVRJoystick.color = GameOption.ColorDeselectedUI;
				break;
			case GameOption.GameControllerMode.GearVR:
				buttonPhone.IsActive = true;
				buttonPhoneScreen.IsActive = true;
				buttonPhoneController.IsActive = true;
				buttonCardboard.IsActive = true;
				buttonCardboardJoystick.IsActive = true;
				buttonGearVR.IsActive = false;
				buttonGearVRJoystick.IsActive = true;
				bgButtonPhone.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneScreen.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneController.color = GameOption.ColorDeselectedUI;
				bgButtonCardboard.color = GameOption.ColorDeselectedUI;
				bgButtonCardboardJoystick.color = GameOption.ColorDeselectedUI;
				bgButtonGearVR.color = GameOption.ColorSelectedUI;
				bgButtonGearVRJoystick.color = GameOption.ColorDeselectedUI;
				break;
			case GameOption.GameControllerMode.Joystick:
				buttonPhone.IsActive = true;
				buttonPhoneScreen.IsActive = true;
				buttonPhoneController.IsActive = true;
				buttonCardboard.IsActive = true;
				buttonCardboardJoystick.IsActive = false;
				buttonGearVR.IsActive = true;
				buttonGearVRJoystick.IsActive = false;
				bgButtonPhone.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneScreen.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneController.color = GameOption.ColorDeselectedUI;
				bgButtonCardboard.color = GameOption.ColorDeselectedUI;
				bgButtonCardboardJoystick.color = GameOption.ColorSelectedUI;
				bgButtonGearVR.color = GameOption.ColorDeselectedUI;
				bgButtonGearVRJoystick.color = GameOption.ColorSelectedUI;
				break;
			case GameOption.GameControllerMode.Phone:
				buttonPhone.IsActive = false;
				buttonPhoneScreen.IsActive = true;
				buttonPhoneController.IsActive = true;
				buttonCardboard.IsActive = true;
				buttonCardboardJoystick.IsActive = true;
				buttonGearVR.IsActive = true;
				buttonGearVRJoystick.IsActive = true;
				bgButtonPhone.color = GameOption.ColorSelectedUI;
				bgButtonPhoneScreen.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneController.color = GameOption.ColorDeselectedUI;
				bgButtonCardboard.color = GameOption.ColorDeselectedUI;
				bgButtonCardboardJoystick.color = GameOption.ColorDeselectedUI;
				bgButtonGearVR.color = GameOption.ColorDeselectedUI;
				bgButtonGearVRJoystick.color = GameOption.ColorDeselectedUI;
				break;
			case GameOption.GameControllerMode.PhoneScreen:
				buttonPhone.IsActive = true;
				buttonPhoneScreen.IsActive = false;
				buttonPhoneController.IsActive = true;
				buttonCardboard.IsActive = true;
				buttonCardboardJoystick.IsActive = true;
				buttonGearVR.IsActive = true;
				buttonGearVRJoystick.IsActive = true;
				bgButtonPhone.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneScreen.color = GameOption.ColorSelectedUI;
				bgButtonPhoneController.color = GameOption.ColorDeselectedUI;
				bgButtonCardboard.color = GameOption.ColorDeselectedUI;
				bgButtonCardboardJoystick.color = GameOption.ColorDeselectedUI;
				bgButtonGearVR.color = GameOption.ColorDeselectedUI;
				bgButtonGearVRJoystick.color = GameOption.ColorDeselectedUI;
				break;
			case GameOption.GameControllerMode.PhoneController:
				buttonPhone.IsActive = true;
				buttonPhoneScreen.IsActive = true;
				buttonPhoneController.IsActive = false;
				buttonCardboard.IsActive = true;
				buttonCardboardJoystick.IsActive = true;
				buttonGearVR.IsActive = true;
				buttonGearVRJoystick.IsActive = true;
				bgButtonPhone.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneScreen.color = GameOption.ColorDeselectedUI;
				bgButtonPhoneController.color = GameOption.ColorSelectedUI;
				bgButtonCardboard.color = GameOption.ColorDeselectedUI;
				bgButtonCardboardJoystick.color = GameOption.ColorDeselectedUI;
				bgButtonGearVR.color = GameOption.ColorDeselectedUI;
				bgButtonGearVRJoystick.color = GameOption.ColorDeselectedUI;
				break;
		}
	}

	private void LoadSoundSettings()
	{
		// Each On/Off pair gets opposite SetActive values, so exactly one sprite of a pair is
		// visible.
		spriteBGMOn.SetActive(GameOption.BGM);
		spriteBGMOff.SetActive(!GameOption.BGM);
		spriteSFXOn.SetActive(GameOption.SFX);
		spriteSFXOff.SetActive(!GameOption.SFX);
	}

	public void OnButtonControllerCardboard()
	{
		// Each mode handler stores the mode, sets the viewer's VR flag, calls RefreshSettings,
		// redraws the buttons, then saves. Cardboard, GearVR and Joystick set VRModeEnabled true.
		uiSound.Play();
		GameOption.ControllerMode = GameOption.GameControllerMode.Cardboard;
		Singleton<CardboardOptionController>.Instance.viewer.VRModeEnabled = true;
		Singleton<CardboardOptionController>.Instance.RefreshSettings();
		// Runs after the mode is stored, so the new choice is the one drawn as selected.
		LoadControllerSettings();
		// Saves at once; each click is persisted without a separate confirm step.
		scene.optionManager.SaveProfile();
	}

	public void OnButtonControllerGearVR()
	{
		uiSound.Play();
		GameOption.ControllerMode = GameOption.GameControllerMode.GearVR;
		Singleton<CardboardOptionController>.Instance.viewer.VRModeEnabled = true;
		Singleton<CardboardOptionController>.Instance.RefreshSettings();
		LoadControllerSettings();
		scene.optionManager.SaveProfile();
	}

	public void OnButtonControllerJoystick()
	{
		uiSound.Play();
		GameOption.ControllerMode = GameOption.GameControllerMode.Joystick;
		Singleton<CardboardOptionController>.Instance.viewer.VRModeEnabled = true;
		Singleton<CardboardOptionController>.Instance.RefreshSettings();
		LoadControllerSettings();
		scene.optionManager.SaveProfile();
	}

	public void OnButtonControllerPhone()
	{
		uiSound.Play();
		GameOption.ControllerMode = GameOption.GameControllerMode.Phone;
		// The three Phone-family handlers set VRModeEnabled false.
		Singleton<CardboardOptionController>.Instance.viewer.VRModeEnabled = false;
		Singleton<CardboardOptionController>.Instance.RefreshSettings();
		LoadControllerSettings();
		scene.optionManager.SaveProfile();
	}

	public void OnButtonControllerPhoneScreen()
	{
		uiSound.Play();
		GameOption.ControllerMode = GameOption.GameControllerMode.PhoneScreen;
		Singleton<CardboardOptionController>.Instance.viewer.VRModeEnabled = false;
		Singleton<CardboardOptionController>.Instance.RefreshSettings();
		LoadControllerSettings();
		scene.optionManager.SaveProfile();
	}

	public void OnButtonControllerPhoneController()
	{
		uiSound.Play();
		GameOption.ControllerMode = GameOption.GameControllerMode.PhoneController;
		Singleton<CardboardOptionController>.Instance.viewer.VRModeEnabled = false;
		Singleton<CardboardOptionController>.Instance.RefreshSettings();
		LoadControllerSettings();
		scene.optionManager.SaveProfile();
	}

	public void OnButtonBGM()
	{
		uiSound.Play();
		// Flips the flag on each click; the sprites, AudioManager and profile are then updated
		// from the new value.
		GameOption.BGM = !GameOption.BGM;
		LoadSoundSettings();
		Singleton<AudioManager>.Instance.UpdateOption();
		scene.optionManager.SaveProfile();
	}

	public void OnButtonSFX()
	{
		uiSound.Play();
		GameOption.SFX = !GameOption.SFX;
		LoadSoundSettings();
		Singleton<AudioManager>.Instance.UpdateOption();
		scene.optionManager.SaveProfile();
	}

	public void OnButtonSetupControllerInteract()
	{
		uiSound.Play();

		// First step of a rebind: the label shows the placeholder until Listen delivers a key.
		textButtonInteract.text = labelPressAnyKey;

		// The callback redraws the label from the received key, stores it and saves.
		// GameOption.KeyInteract changes only inside it, so the old binding stays in effect until
		// it fires.
		scene.optionManager.Listen(_key =>
		{
			uiSound.Play();
			textButtonInteract.text = GameOption.GetButtonString(_key);
			GameOption.KeyInteract = _key;
			scene.optionManager.SaveProfile();
		});
	}

	public void OnButtonSetupControllerShoot()
	{
		uiSound.Play();

		textButtonShoot.text = labelPressAnyKey;

		// Same two-step rebind as Interact, writing GameOption.KeyShoot.
		scene.optionManager.Listen(_key =>
		{
			uiSound.Play();
			textButtonShoot.text = GameOption.GetButtonString(_key);
			GameOption.KeyShoot = _key;
			scene.optionManager.SaveProfile();
		});
	}

	public void OnButtonSetupControllerReload()
	{
		uiSound.Play();

		textButtonReload.text = labelPressAnyKey;

		// Same two-step rebind, writing GameOption.KeyReload.
		scene.optionManager.Listen(_key =>
		{
			uiSound.Play();
			textButtonReload.text = GameOption.GetButtonString(_key);
			GameOption.KeyReload = _key;
			scene.optionManager.SaveProfile();
		});
	}

	public void OnButtonSetupControllerDuck()
	{
		uiSound.Play();

		textButtonDuck.text = labelPressAnyKey;

		// Same two-step rebind, writing GameOption.KeyDuck.
		scene.optionManager.Listen(_key =>
		{
			uiSound.Play();
			textButtonDuck.text = GameOption.GetButtonString(_key);
			GameOption.KeyDuck = _key;
			scene.optionManager.SaveProfile();
		});
	}

	/// <summary>
	/// Resets bindings to defaults and saves. The defaults' controller mode and sound are applied
	/// and every widget is redrawn.
	/// </summary>
	public void OnButtonSetupDefault()
	{
		uiSound.Play();
		// Loads default values into GameOption; each step after this redraws or applies them
		// before the final save.
		scene.optionManager.LoadDefaultProfile();
		LoadButtonSettings();
		// Only RefreshSettings is called here; the viewer's VRModeEnabled flag is not set, as it
		// is in the mode handlers.
		Singleton<CardboardOptionController>.Instance.RefreshSettings();
		LoadControllerSettings();
		LoadSoundSettings();
		// Called after the sprites are redrawn, so both the sprites and the audio follow the
		// default BGM and SFX flags.
		Singleton<AudioManager>.Instance.UpdateOption();
		scene.optionManager.SaveProfile();
	}

	public void OnButtonExit()
	{
		uiSound.Play();
		// Buttons go off before HideConfiguration, so the panel takes no more clicks while the
		// scene hides it.
		SetButton(false);
		scene.HideConfiguration();
	}
}
