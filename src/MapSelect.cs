/*
 * Runs a map selection screen where Next and Previous cycle through parallel arrays of map objects
 * and name objects, and MapLoad loads the scene named after the current entry. Update shows a buy
 * button and an arrow for the entry named Map4. A stamina toggle saved in PlayerPrefs under
 * isStamina picks which scene variant loads. BuyMap4 hands the purchase to IAPManager, whose
 * ProcessPurchase stores map4unlock.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MapSelect : MonoBehaviour
{
    public GameObject[] Maps;
    public GameObject[] MapName;
    /// <summary>
    /// Position shared by Maps and MapName, so MapName needs at least as many entries as Maps.
    /// </summary>
    int index;
    public bool isStamina;
    GameObject BuyMap4Button;
    GameObject FallingArrow;
    public Text staminaText;
    string gameId = "YOUR_GAME_ID";
    public bool once;

    public void PlayAd()
    {
        // Shows nothing when the placement is not ready, and no retry follows.
        if (Advertisement.IsReady("battlearenaads"))
        {
        Debug.Log("ShowAD");
        Advertisement.Show("battlearenaads");
        }
    }

    public void Start()
    {

        Advertisement.Initialize(gameId, true);
        FallingArrow = GameObject.Find("FallingArrow");
        BuyMap4Button = GameObject.Find("BuyNow");
        print(PlayerPrefs.GetInt("map4unlock"));
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts with No Stamina.
        // Any other value leaves the inspector value and the text unchanged.
        if (PlayerPrefs.GetInt("isStamina") == 0) {
            isStamina = false;
            staminaText.text = "No Stamina";
        }
        if (PlayerPrefs.GetInt("isStamina") == 1) {
            isStamina = true;
            staminaText.text = "Stamina";
        }
        // The integer Random.Range excludes its upper bound, so coin is 0 or 1 and an ad is tried
        // on about half of the visits.
        int coin = Random.Range(0, 2);
        if (coin == 0) {
            PlayAd();
        }
    }

    public void Update() {
        Debug.Log(isStamina);
        // Hides the buy button everywhere except on a still-locked Map4. Only Next and Previous
        // turn it back on.
        if (PlayerPrefs.GetInt("map4unlock") == 0 && MapName[index].name != "Map4") {
            BuyMap4Button.active = false;
        }
        if (PlayerPrefs.GetInt("map4unlock") == 1) {
            BuyMap4Button.active = false;
        }

        if (MapName[index].name == "Map4")
        {
            FallingArrow.active = true;
        }
        else
        {
            FallingArrow.active = false;
        }
    }

    public void StaminaEnabled() {
        Debug.Log("ButtonCLicked");
        if (isStamina == false) {
            Debug.Log("SetStaminaToTrue");
            PlayerPrefs.SetInt("isStamina", 1);
            isStamina = true;
            staminaText.text = "Stamina";
            return;
        }
        // Runs only if isStamina was already true on entry, because the branch above returns.
        if (isStamina == true)
        {
            Debug.Log("SetStaminaToFalse");
            PlayerPrefs.SetInt("isStamina", 0);
            isStamina = false;
            staminaText.text = "No Stamina";
            return;
        }
    }

    public void Next()
    {
        Maps[index].active = false;
        MapName[index].SetActive(false);
        // Wraps to the first map. With four maps, index 3 goes to 0.
        if (index == Maps.Length-1)
        {
            index = 0;

        }
        else {
            index = index + 1;

        } 
        Maps[index].active = true;
        MapName[index].SetActive(true);
        // Shows the buy button when landing on Map4 while map4unlock is still 0.
        if (MapName[index].name == "Map4" && PlayerPrefs.GetInt("map4unlock") == 0) {
            BuyMap4Button.active = true;
        }
    }

    public void Previous()
    {
        Maps[index].active = false;
        MapName[index].SetActive(false);

        // Wraps to the last map. With four maps, index 0 goes to 3.
        if (index == 0)
        {
            print(Maps.Length);
            index = Maps.Length - 1;
        }

        else
        {
            index = index - 1;
        }
        Maps[index].active = true;
        MapName[index].SetActive(true);
        if (MapName[index].name == "Map4" && PlayerPrefs.GetInt("map4unlock") == 0)
        {
            BuyMap4Button.active = true;
        }
    }

    public void MapLoad()
    {
        if (MapName[index].name == "Map4" && PlayerPrefs.GetInt("map4unlock") == 1) {
            print("Map4Load");
            if (isStamina == true)
            {
                Application.LoadLevel("Map4");
            }
            if (isStamina == false)
            {
                Application.LoadLevel("Map4Stamina");
            }
        }
        // A locked Map4 returns here without loading any scene.
        if (MapName[index].name == "Map4" && PlayerPrefs.GetInt("map4unlock") == 0) {
            return;
        }
        // The scene name is the entry's object name, with Stamina appended when isStamina is
        // false. For example, Map2 becomes Map2Stamina.
        if (isStamina == false) {
            Application.LoadLevel(MapName[index].name + "Stamina");
        }
        if (isStamina == true)
        {
            Application.LoadLevel(MapName[index].name);
        }
    }

    public void CharacterSelect() {
        Application.LoadLevel("CharacterSelect");
    }

    public void BuyMap4() {
        // Returns at once. The unlock is only saved later, when the store calls
        // IAPManager.ProcessPurchase.
        IAPManager.Instance.BuyMap4Unlock();
    }
}
