/*
 * Settings panel for music, sound effects and vibration. It opens and closes through animator
 * flags. Each toggle flips one flag, stores the settings in SaveData, saves to disk and refreshes
 * the button icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalSettings : MonoBehaviour
{
    [SerializeField]
    private GlobalSettingsData settingsData;

    public Button musicBtn;
    public Button sfxBtn;
    public Button viberationBtn;

    public Sprite disableMusicSprite;
    public Sprite disableSfxSprite;
    public Sprite disableVibrationSprite;    

    private Animator _animator;
    private bool settingsOpen = false;

    void Awake()
    {
        _animator = GetComponent<Animator>();

        // GetInt returns 0 for a missing key, so on first run the inspector defaults are written
        // to the save and the flag is set; later runs take the saved settings instead.
        if (PlayerPrefs.GetInt("SETTINGS_SAVED") != 1)
        {
            SaveData.Instance.gameSettings = settingsData;
            GSF_SaveLoad.SaveProgress();
            PlayerPrefs.SetInt("SETTINGS_SAVED", 1);
            PlayerPrefs.Save();
        }

        else
        {
            Debug.Log("Reading settings data from savedata");
            settingsData = SaveData.Instance.gameSettings;
        }

        UpdateSettingsBtnsUI();
    }

    public void SettingsBtnClick()
    {
        if (!settingsOpen)
        {
            // Open and Close are set opposite to each other on every click.
            _animator.SetBool("Open", true);
            _animator.SetBool("Close", false);
            settingsOpen = true;
        }
        else
        {
            _animator.SetBool("Open", false);
            _animator.SetBool("Close", true);
            settingsOpen = false;
        }
    }

    private void UpdateSettingsBtnsUI()
    {
        if(settingsData.bgMusic)
        {
            // A null override shows the Image's normal sprite; the disabled sprite appears only
            // while the option is off.
            musicBtn.GetComponent<Image>().overrideSprite = null;
        }
        else
        {
            musicBtn.GetComponent<Image>().overrideSprite = disableMusicSprite;
        }
        
        if(settingsData.sfxSounds)
        {
            sfxBtn.GetComponent<Image>().overrideSprite = null;
        }
        else
        {
            sfxBtn.GetComponent<Image>().overrideSprite = disableSfxSprite;
        }
        
        if(settingsData.viberation)
        {
            viberationBtn.GetComponent<Image>().overrideSprite = null;
        }
        else
        {
            viberationBtn.GetComponent<Image>().overrideSprite = disableVibrationSprite;
        }
    }

    public void MusicBtnClick()
    {
        settingsData.bgMusic = !settingsData.bgMusic;
        // Written back after each change so SaveData holds the panel's current values before
        // saving.
        SaveData.Instance.gameSettings = settingsData;
        GSF_SaveLoad.SaveProgress();
        UpdateSettingsBtnsUI();
    }

    public void SfxBtnClick()
    {
        settingsData.sfxSounds = !settingsData.sfxSounds;
        SaveData.Instance.gameSettings = settingsData;
        GSF_SaveLoad.SaveProgress();
        UpdateSettingsBtnsUI();
    }

    public void ViberationBtnClick()
    {
        settingsData.viberation = !settingsData.viberation;
        SaveData.Instance.gameSettings = settingsData;
        GSF_SaveLoad.SaveProgress();
        UpdateSettingsBtnsUI();
    }
}
