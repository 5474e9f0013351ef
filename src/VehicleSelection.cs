/*
 * Vehicle shop screen. It builds one UI entry per VehicleItem, shows either a select or an unlock
 * button, and handles four unlock paths: coins, trophies, in-app purchase and rewarded videos.
 * OnEnable copies lock flags from SaveData. Start spawns the entries once, fills them and wires
 * their buttons, so later enables only refresh. A successful unlock clears isLocked, rewrites the
 * saved vehicle list through UpdateLocalSaveData (which also saves progress), refreshes the UI and
 * rechecks challenges. vehicleItems, VehicleItemsUI and the saved list are all matched by index,
 * so reordering vehicleItems would apply saved lock flags to different vehicles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;

/// <summary>
/// Besides choosing the unlock path, the value is copied into each saved VehiclesData entry.
/// </summary>
public enum VehicleUnlockType
{
    Coins,
    RealCurrency,
    Trophies,
    RewardedVideo
};

[Serializable]
public class VehicleItem
{
    public Sprite vehicleImage;
    public Sprite unlockBtnIcon;
    public bool isLocked;
    public VehicleUnlockType vehicleUnlockType;
    /// <summary>
    /// The meaning depends on vehicleUnlockType: a coin or trophy cost, a shown money amount, or
    /// the number of videos still to watch. In that last case it is decremented as videos complete.
    /// </summary>
    public float price;
    /// <summary>
    /// Passed to GSF_InAppController.BuyInAppProduct for RealCurrency vehicles.
    /// </summary>
    public int inAppProductId;
}

public class VehicleSelection : MonoBehaviour
{
    public VehicleItem[] vehicleItems;
    public GameObject vehicleItemPrefab;
    public RectTransform itemsContainer;

    public Text coinsText;
    public VehiclesOfferwall vehiclesOfferwall;

    [Header("Sounds")]
    public AudioSource btnPress;

    /// <summary>
    /// Filled by SpawnItems in vehicleItems order. OnEnable runs before Start on the first enable,
    /// when this list is still empty, hence the Count check there.
    /// </summary>
    private List<GameObject> VehicleItemsUI = new List<GameObject>();
    private VerticalScrollSnap scrollView;

    void OnEnable()
    {
        // The locked flags are copied back from the save. If it holds fewer entries than there are
        // vehicles, the saved list is then rebuilt from vehicleItems, so new vehicles keep their
        // defaults.
        LoadLocalSaveData();
        if (SaveData.Instance._vehiclesInfo.Count < vehicleItems.Length)
        {
            UpdateLocalSaveData();
        }

        if (VehicleItemsUI.Count > 0)
        {
            UpdateUI();
        }

        // The banner is hidden while this screen is open. OnDisable shows it again.
        GSF_AdsManager.HideBanner();
        GA_TestLogEvents.Instance.GameAnalyticeEventStart("Vehicle Selection");
    }

    void OnDisable()
    {
        GSF_AdsManager.ShowBanner(0, "Main Menu");
        GA_TestLogEvents.Instance.GameAnalyticeEventEnd("Vehicle Selection");
    }
    // Use this for initialization
    void Start ()
    {
        SpawnItems();
        UpdateUI();
        BindListeners();
    }
    
    void SpawnItems()
    {
        foreach (var item in vehicleItems)
        {
            GameObject newItem = Instantiate(vehicleItemPrefab);
            // SetParent keeps the world transform by default, so the position and scale are reset
            // next to fit the container.
            newItem.transform.SetParent(itemsContainer);
            
            newItem.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            newItem.transform.localScale = Vector3.one;
            VehicleItemsUI.Add(newItem);
        }
    }

    public void UpdateUI()
    {
        for (int i = 0; i < vehicleItems.Length; i++)
        {
            VehicleItemsUI[i].transform.Find("DisplayImage").GetComponent<Image>().sprite = vehicleItems[i].vehicleImage;
            Transform unlockBtn = Helper.FindChild(VehicleItemsUI[i], "UnlockBtn").transform;
            Transform selectbtn = Helper.FindChild(VehicleItemsUI[i], "SelectBtn").transform;
            if (!vehicleItems[i].isLocked)
            {
                unlockBtn.gameObject.SetActive(false);
                selectbtn.gameObject.SetActive(true);
            }
            else
            {
                unlockBtn.gameObject.SetActive(true);
                selectbtn.gameObject.SetActive(false);
                unlockBtn.transform.Find("Icon").GetComponent<Image>().sprite = vehicleItems[i].unlockBtnIcon;
                // Coin and video prices are shown truncated to whole numbers, so 2.9 shows as 2.
                // Other types are rounded to two decimals, so 2.499 shows as 2.5.
                if (vehicleItems[i].vehicleUnlockType == VehicleUnlockType.Coins || vehicleItems[i].vehicleUnlockType == VehicleUnlockType.RewardedVideo)
                {
                    unlockBtn.GetComponentInChildren<Text>().text = ((int)vehicleItems[i].price).ToString();
                }
                else
                {
                    unlockBtn.GetComponentInChildren<Text>().text = Math.Round(vehicleItems[i].price, 2).ToString();
                }
            }
        }
        coinsText.text = SaveData.Instance.Coins.ToString();
    }

    public void BindListeners()
    {
        for (int i = 0; i < vehicleItems.Length; i++)
        {
            var unlockBtn = Helper.FindChild(VehicleItemsUI[i],"UnlockBtn").GetComponent<Button>();
            // Each lambda needs its own copy of the index. The for variable i is shared by every
            // pass, so capturing it would give all buttons the final value.
            int ind = i;
            if (vehicleItems[i].vehicleUnlockType == VehicleUnlockType.Coins)
            {
                unlockBtn.onClick.AddListener(() => {PlayBtnPressSFX(); UnlockWithCoins(ind); });
            }
            // Coins is handled by the separate if above and matches none of this chain, so each
            // unlock button gets exactly one listener.
            if (vehicleItems[i].vehicleUnlockType == VehicleUnlockType.Trophies)
            {
                unlockBtn.onClick.AddListener(() => { PlayBtnPressSFX(); UnlockWithTrophies(ind); });
            }
            else if (vehicleItems[i].vehicleUnlockType == VehicleUnlockType.RealCurrency)
            {
                unlockBtn.onClick.AddListener(() => { PlayBtnPressSFX(); UnlockWithRealCurrency(ind); });
            }
            else if (vehicleItems[i].vehicleUnlockType == VehicleUnlockType.RewardedVideo)
            {
                unlockBtn.onClick.AddListener(() => { PlayBtnPressSFX(); UnlockWithRewardedVideo(ind); });
            }

            var selectBtn = Helper.FindChild(VehicleItemsUI[i], "SelectBtn").GetComponent<Button>();
            selectBtn.onClick.AddListener(() => { PlayBtnPressSFX(); SelectVehicle(ind); });
        }
    }

    /// <summary>
    /// Matches saved entries to vehicles by position, not by id. Entries past the last vehicle
    /// are skipped.
    /// </summary>
    private void LoadLocalSaveData()
    {
        int i = 0;
        foreach (VehiclesData item in SaveData.Instance._vehiclesInfo)
        {
            if (i >= vehicleItems.Length)
                break;
            vehicleItems[i].isLocked = item.isLocked;
            i += 1;
        }
    }

    private void UpdateLocalSaveData()
    {
        SaveData.Instance._vehiclesInfo.Clear();
        // Declared without new and filled field by field, which compiles only for a value type.
        // Each Add therefore stores a separate copy, and one local can be reused.
        VehiclesData _tempVehicleData;
        for (int i = 0; i < vehicleItems.Length; i++)
        {
            _tempVehicleData.id = i;
            _tempVehicleData.isLocked = vehicleItems[i].isLocked;
            _tempVehicleData.unlockType = vehicleItems[i].vehicleUnlockType;
            _tempVehicleData.price = vehicleItems[i].price;
            if (vehicleItems[i].vehicleUnlockType == VehicleUnlockType.RewardedVideo)
            {
                // The current in-memory price is saved, so for rewarded-video vehicles this
                // records how many videos are still left.
                _tempVehicleData.remainingVideosToWatch = (int)vehicleItems[i].price;
            }
            else
            {
                _tempVehicleData.remainingVideosToWatch = 0;
            }
            SaveData.Instance._vehiclesInfo.Add(_tempVehicleData);
        }
        GSF_SaveLoad.SaveProgress();
        Debug.Log("Updated save data");
    }

    public void SelectVehicle(int index)
    {
        Debug.Log("Selected Vehicle = " + index);
        SaveData.Instance.SelectedVehicle = index;
        GSF_SaveLoad.SaveProgress();

        // Deactivating the screen runs OnDisable, which restores the banner, before the main
        // menu's PlayBtn is called.
        gameObject.SetActive(false);
        FindObjectOfType<GSF_MainMenu>().PlayBtn();
    }

    public void UnlockWithCoins(int index)
    {
        if (vehicleItems[index].isLocked)
        {
            // The price is truncated to int for both the check and the deduction. For example, 120
            // coins against a price of 150 shows the alert and nothing changes.
            if (SaveData.Instance.Coins >= (int)vehicleItems[index].price)
            {
                SaveData.Instance.Coins -= (int)vehicleItems[index].price;
                vehicleItems[index].isLocked = false;
                UpdateLocalSaveData();
                UpdateUI();
                Challenges.Instance.CheckCompletedChallenges();
            }
            else
            {
                NPBinding.UI.ShowAlertDialogWithSingleButton("Warning", "You don't have enough coins yet!", "OK", null);
            }
        }
        else
        {
            Debug.Log("Already unlocked!");
        }
    }

    public void UnlockWithTrophies(int index)
    {
        if (vehicleItems[index].isLocked)
        {
            if (SaveData.Instance.Trophies >= (int)vehicleItems[index].price)
            {
                SaveData.Instance.Trophies -= (int)vehicleItems[index].price;
                vehicleItems[index].isLocked = false;
                UpdateLocalSaveData();
                UpdateUI();
                Challenges.Instance.CheckCompletedChallenges();
            }
            else
            {
                // The message shows the shortfall. With a price of 10 and 7 trophies, it reads
                // "You need 3 more trophies".
                NPBinding.UI.ShowAlertDialogWithSingleButton("Warning", "You need " + ((int)vehicleItems[index].price - SaveData.Instance.Trophies) + " more trophies to buy this item!", "OK", null);
            }
        }
        else
        {
            Debug.Log("Already unlocked!");
        }
    }

    public void UnlockWithRealCurrency(int index)
    {
        if (vehicleItems[index].isLocked)
        {
            // Nothing changes here unless the purchase calls back. All unlock work, including
            // saving, happens inside the callback.
            GSF_InAppController.Instance.BuyInAppProduct(vehicleItems[index].inAppProductId, () =>
            {
                vehicleItems[index].isLocked = false;
                UpdateLocalSaveData();
                UpdateUI();
                Challenges.Instance.CheckCompletedChallenges();
                NPBinding.UI.ShowAlertDialogWithSingleButton("Congratulations", "Vehicle purchased successfully!", "OK", null);
            });
        }
        else
        {
            Debug.Log("Already unlocked!");
        }
    }

    public void UnlockWithRewardedVideo(int index)
    {
        vehiclesOfferwall.ShowOfferWall(true);
        
        // Each callback counts one watched video. A vehicle priced 3 needs three callbacks; on the
        // third the price reaches 0 and the vehicle unlocks.
        vehiclesOfferwall.CheckRewardedVideo(()=>
        {
            vehicleItems[index].price -= 1;
            if ((int)vehicleItems[index].price <= 0)
            {
                vehicleItems[index].isLocked = false;
                UpdateLocalSaveData();
                Challenges.Instance.CheckCompletedChallenges();
            }
            // Runs on every callback, so the button text shows the remaining video count.
            UpdateUI();
        });
    }

    public void PlayBtnPressSFX()
    {
        // Honors the player's sound-effects setting.
        if (SaveData.Instance.gameSettings.sfxSounds)
        {
            btnPress.Play();
        }
    }

}
