/*
 * Shows and edits settings: two volume sliders and three on/off toggles. OnEnable fills every
 * control from the CSoundManager and CGameManager values and subscribes the click handlers, which
 * OnDisable removes again. Slider changes update the percentage label, the stored volume and the
 * live volume together; each toggle flips a CGameManager flag and redraws its checkbox. Back saves
 * the settings and returns to the main menu, or to the pause screen when a game is running.
 */
using UnityEngine;

public class COptionsScreen : CGameScreen
{
    public UILabel mpTitle;
    public UIButton mpBack;

    // Checkbox, right side
    public UICheckbox mpDiceEnabledButton;
    public UILabel mpDiceOnText;
    public UILabel mpDiceOffText;
    public UICheckbox mpTutorialReplayButton;
    public UILabel mpTutorialOnText;
    public UILabel mpTutorialOffText;
    public UICheckbox mpNewEquipmentButton;
    public UILabel mpEquipmentOnText;
    public UILabel mpEquipmentOffText;



    // Slider, left side
    public UISlider mpMusicSlider;
    public UILabel mpMusicTitle;
    public UILabel mpMusicText;
    public UISlider mpSFXSlider;
    public UILabel mpSFXTitle;
    public UILabel mpSFXText;



    public override void Initialise()
    {
        // The slider callbacks are assigned rather than added, so running Initialise again
        // replaces them instead of stacking them.
        mpMusicSlider.onValueChange = MusicSliderChange;
        mpSFXSlider.onValueChange = SFXSliderChange;
    }

    void OnEnable()
    {
        mpTitle.text = CLocalisationManager.GetText("FrontEnd_Options", CLocalisationManager.ETextType.EAllText);

        // The tutorial overlay is looked up, and hidden if found, only while a game is running;
        // from the main menu it is left alone.
        if ( CGameManager.mpGame != null )
        {
            Transform tut = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay");

            if (tut != null)
                tut.gameObject.SetActive(false);
        }

        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
        mpSFXSlider.sliderValue = CSoundManager.SFXVolume;
        // Labels show whole percentages: a volume of 0.756 becomes Mathf.Floor(75.6) = 75.
        mpSFXText.text = Mathf.Floor(CSoundManager.SFXVolume * 100).ToString();
        mpMusicSlider.sliderValue = CSoundManager.MusicVolume;
        mpMusicText.text = Mathf.Floor(CSoundManager.MusicVolume * 100).ToString();

        SetSliderState(mpDiceEnabledButton, mpDiceOnText, mpDiceOffText, CGameManager.mbDiceEnabled);
        SetSliderState(mpTutorialReplayButton, mpTutorialOnText, mpTutorialOffText, CGameManager.mbReplayTutorial);
        SetSliderState(mpNewEquipmentButton, mpEquipmentOnText, mpEquipmentOffText, CGameManager.mbNewEquipment);

        // These += subscriptions pair with the -= in OnDisable; without that removal, each
        // re-enable would add another handler, and one click on a toggle would flip its flag
        // twice, leaving it unchanged.
        UIEventListener.Get(mpDiceEnabledButton.gameObject).onClick += ToggleDice;
        UIEventListener.Get(mpTutorialReplayButton.gameObject).onClick += ToggleTutorial;
        UIEventListener.Get(mpNewEquipmentButton.gameObject).onClick += ToggleEquipment;
        UIEventListener.Get(mpBack.gameObject).onClick += NavigateBack;
    }

    void OnDisable()
    {
        UIEventListener.Get(mpDiceEnabledButton.gameObject).onClick -= ToggleDice;
        UIEventListener.Get(mpTutorialReplayButton.gameObject).onClick -= ToggleTutorial;
        UIEventListener.Get(mpNewEquipmentButton.gameObject).onClick -= ToggleEquipment;
        UIEventListener.Get(mpBack.gameObject).onClick -= NavigateBack;
    }

    public void MusicSliderChange(float nValue)
    {
        mpMusicText.text = Mathf.Floor(nValue * 100).ToString();
        CSoundManager.MusicVolume = nValue;
        CSoundManager.SetVolumeMusicAll(nValue);
  	}

    public void SFXSliderChange(float nValue)
    {
        mpSFXText.text = Mathf.Floor(nValue * 100).ToString();
        CSoundManager.SFXVolume = nValue;
        CSoundManager.SetVolumeSFXAll(nValue);
    }
    /// <summary>
    /// Keeps a checkbox and its two watermark labels in step, so exactly one of the on and off
    /// labels is active.
    /// </summary>
    private void SetSliderState(UICheckbox checkbox, UILabel onText, UILabel offText, bool state)
    {
        // Set Visual Slider
        checkbox.isChecked = state;

        // Set Active watermark
        onText.gameObject.SetActive(state);
        offText.gameObject.SetActive(!state);
    }

    void ToggleDice(GameObject go)
    {
        CGameManager.mbDiceEnabled = !CGameManager.mbDiceEnabled;
        SetSliderState(mpDiceEnabledButton, mpDiceOnText, mpDiceOffText, CGameManager.mbDiceEnabled);
    }
    void ToggleTutorial(GameObject go)
    {
        CGameManager.mbReplayTutorial = !CGameManager.mbReplayTutorial;
        SetSliderState(mpTutorialReplayButton, mpTutorialOnText, mpTutorialOffText, CGameManager.mbReplayTutorial);
    }
    void ToggleEquipment(GameObject go)
    {
        CGameManager.mbNewEquipment = !CGameManager.mbNewEquipment;
        SetSliderState(mpNewEquipmentButton, mpEquipmentOnText, mpEquipmentOffText, CGameManager.mbNewEquipment);
    }

    private void NavigateBack(GameObject go)
    {
        // Settings are saved on the way out, which keeps the slider and toggle changes made while
        // the screen was open.
        CGameManager.SaveSettings();

        if (CGameManager.mpGame == null)
            CUIManager.SetActiveScreen("MainMenu", 0, 0, false, true);
        else
            CUIManager.SetActiveScreen("Pause", 0, 0, false, true);
    }
}
