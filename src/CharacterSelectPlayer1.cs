/*
 * Shows one character model and its stats panel at a time from two parallel arrays, hiding the
 * previous pair whenever the index changes. Start restores the index saved under
 * characterNumberPlayer1 in PlayerPrefs, Next and Previous step and re-save it, and MapSelect
 * loads the map screen.
 */
using UnityEngine;

public class CharacterSelectPlayer1 : MonoBehaviour
{
    public GameObject[] Characters;
    public GameObject[] CharactersSpecs;
    private int index;

    void Start()
    {
        // index is still 0 here, so slot 0 is hidden before the saved slot is shown; an unset key
        // reads as 0, which shows slot 0 again.
        Characters[index].active = false;
        CharactersSpecs[index].SetActive(false);
        index = PlayerPrefs.GetInt("characterNumberPlayer1");
        Characters[index].active = true;
        CharactersSpecs[index].SetActive(true);
    }

    
    public void Next()
    {
        Characters[index].active = false;
        CharactersSpecs[index].SetActive(false);
        // Wraps at both ends, e.g. with 3 characters Next goes 2 to 0 and Previous 0 to 2.
        if(index == Characters.Length-1)
        {
            index = 0;
        }
        else
        {
            index++;
        }
        Characters[index].active = true;
        CharactersSpecs[index].SetActive(true);
        PlayerPrefs.SetInt("characterNumberPlayer1", index);
    }
    public void Previous()
    {
        Characters[index].active = false;
        CharactersSpecs[index].SetActive(false);
        if (index == 0)
        {
            print(Characters.Length);
            index = Characters.Length - 1;

        }
        else
        {
            index--;
        }
        Characters[index].active = true;
        CharactersSpecs[index].SetActive(true);
        PlayerPrefs.SetInt("characterNumberPlayer1", index);
    }

    public void MapSelect()
    {
        Application.LoadLevel("MapSelect");
    }
}
