using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Binds the volume sliders and the link buttons. Each change is stored in ConfigManager and
/// applied to SoundController.
/// </summary>
public class UIWindowSettings : MonoBehaviour {

	//
	// public attributes.
	//
	public Slider sldSoundFX;
	public Slider sldBgMusic;
	public Button btnMoreGames;
	public Button btnRemoveAds;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		sldSoundFX.onValueChanged.AddListener((value) =>
		{
			// Reads the slider's own value, which is the same as the event argument.
			this.UpdateSoundFX(sldSoundFX.value);
		});
		sldBgMusic.onValueChanged.AddListener((value) =>
		{
			this.UpdateBgMusic(sldBgMusic.value);
		});
		btnMoreGames.onClick.AddListener(() =>
		{
			this.BtnMoreGamesClick();
		});
		btnRemoveAds.onClick.AddListener(() =>
		{
			this.BtnRemoveAdsClick();
		});
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable ()
	{
		// On first activation OnEnable runs before Start, so these assignments fire no listeners.
		// On later enables a changed value fires them and saves it back.
		sldSoundFX.value = ConfigManager.soundVolume;
		sldBgMusic.value = ConfigManager.bgMusicVolume;
	}

	/// <summary>
	/// Updates the sound FX.
	/// </summary>
	void UpdateSoundFX (float val)
	{
		ConfigManager.soundVolume = val;
		// The in-memory value, the saved preference and the live volume are all updated together.
		ConfigManager.SaveAndSerialize(EPlayerPrefEnum.SOUND_VOLUME, val);
		SoundController.Instance.SetSoundFXVolume(val);
	}

	/// <summary>
	/// Updates the background music.
	/// </summary>
	void UpdateBgMusic (float val)
	{
		ConfigManager.bgMusicVolume = val;
		ConfigManager.SaveAndSerialize(EPlayerPrefEnum.BGMUSIC_VOLUME, val);
		SoundController.Instance.SetBgMusicVolume(val);
	}

	/// <summary>
	/// Close the dialog.
	/// </summary>
	void CloseDialog ()
	{
		// The click plays on SoundController's object, so deactivating this panel does not cut it
		// off.
		SoundController.Instance.PlaySound(ESoundFX.sound_click);
		this.gameObject.SetActive(false); 
	}

	/// <summary>
	/// Button the more games click.
	/// </summary>
	void BtnMoreGamesClick ()
	{
		SoundController.Instance.PlaySound(ESoundFX.sound_click);
		Application.OpenURL(KMGlobalVar.more108kmGamesUrl);
	}

	/// <summary>
	/// Button the remove ads click.
	/// </summary>
	void BtnRemoveAdsClick ()
	{
		SoundController.Instance.PlaySound(ESoundFX.sound_click);
		MenuUIController.Instance.RemoveADs();
	}

	/// <summary>
	/// Button the rate us click.
	/// </summary>
	void BtnRateUsClick ()
	{
		SoundController.Instance.PlaySound(ESoundFX.sound_click);
	}

	/// <summary>
	/// Button the share click.
	/// </summary>
	void BtnShareClick ()
	{
		SoundController.Instance.PlaySound(ESoundFX.sound_click);
		CloseDialog();
	}
}
