/*
 * Same selector for the second player, keeping its choice under characterNumberPlayer2 so each
 * player's pick is stored separately. Both arrays are indexed together, so CharactersSpecs must be
 * at least as long as Characters, whose length sets the wrap point.
 */
using UnityEngine;

public class CharacterSelectPlayer2 : MonoBehaviour
{
    public GameObject[] Characters;
    public GameObject[] CharactersSpecs;
    private int index;

    void Start()
    {
        Characters[index].active = false;
        CharactersSpecs[index].SetActive(false);
        // The saved value must be a valid index of both arrays, or the lookups below throw.
        index = PlayerPrefs.GetInt("characterNumberPlayer2");
        Characters[index].active = true;
        CharactersSpecs[index].SetActive(true);
    }

    
    public void Next()
    {
        Characters[index].active = false;
        CharactersSpecs[index].SetActive(false);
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
        PlayerPrefs.SetInt("characterNumberPlayer2", index);
    }
    public void Previous()
    {
        Characters[index].active = false;
        CharactersSpecs[index].SetActive(false);
        // Wraps to the last slot, e.g. 0 becomes Characters.Length - 1.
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
        PlayerPrefs.SetInt("characterNumberPlayer2", index);
    }
    
    public void MapSelect()
    {
        Application.LoadLevel("MapSelect");
    }
}
