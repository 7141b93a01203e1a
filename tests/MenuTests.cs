/*
 * Drives the menus by typing button names, then checks the status line each press returns and the
 * PlayerPrefs it saves. The map select tests cover the stamina toggle, wrapping, the locked Map4
 * and its falling arrows, and the character select tests cover saved choices. The store tests read
 * the captured error log, and unlocks come only from calling ProcessPurchase by hand.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Three Next presses from Map1 reach Map4 and one more reaches Map5, while Map1 and Map5Bot wrap
/// into each other.
/// </summary>
public class MapSelectTests : GameTest
{
    [Fact]
    public void MapLoadLoadsTheShownMapByTheSavedStaminaChoice()
    {
        // From the cleared default, StaminaEnabled turns stamina on and saves isStamina 1, and a
        // trip to character select and back keeps it.
        Assert.Equal("MapSelect: map Map1, Stamina, BuyNow hidden", Type("MapSelect.StaminaEnabled"));
        Assert.Equal(1, PlayerPrefs.GetInt("isStamina"));
        Assert.StartsWith("CharacterSelect:", Type("MapSelect.CharacterSelect"));
        Assert.Equal("MapSelect: map Map1, Stamina, BuyNow hidden", Type("CharacterSelectPlayer1.MapSelect"));
        Assert.Equal("MapSelect: map Map2, Stamina, BuyNow hidden", Type("MapSelect.Next"));
        // With stamina on, MapLoad opens the plain map name; with it off, it opens the
        // Stamina-named level, as the next test shows.
        Assert.StartsWith("Map2:", Type("MapSelect.MapLoad"));
    }

    [Fact]
    public void StaminaOffLoadsTheStaminaLevel()
    {
        // A second press turns stamina back off.
        Type("MapSelect.StaminaEnabled");
        Assert.Equal("MapSelect: map Map1, No Stamina, BuyNow hidden", Type("MapSelect.StaminaEnabled"));
        Assert.Equal(0, PlayerPrefs.GetInt("isStamina"));
        Assert.StartsWith("Map1Stamina:", Type("MapSelect.MapLoad"));
    }

    [Fact]
    public void MapsWrapBothWaysAndTheBotEntryLoadsItsMap()
    {
        Assert.Equal("MapSelect: map Map5Bot, No Stamina, BuyNow hidden", Type("MapSelect.Previous"));
        Assert.Equal("MapSelect: map Map1, No Stamina, BuyNow hidden", Type("MapSelect.Next"));
        Type("MapSelect.Previous");
        Assert.StartsWith("Map5BotStamina:", Type("MapSelect.MapLoad"));
    }

    [Fact]
    public void LockedMap4ShowsBuyNowAndDoesNotLoad()
    {
        // Map4 stays locked while its unlock is unsaved, so BuyNow shows and MapLoad changes
        // nothing.
        Assert.Equal("MapSelect: map Map4, No Stamina, BuyNow shown", Type("MapSelect.Next", "MapSelect.Next", "MapSelect.Next"));
        Assert.Equal("MapSelect: map Map4, No Stamina, BuyNow shown", Type("MapSelect.MapLoad"));
        Assert.Equal("MapSelect: map Map5, No Stamina, BuyNow hidden", Type("MapSelect.Next"));
    }

    [Fact]
    public void ArrowsFallOnlyWhileMap4IsShown()
    {
        // Ten seconds on Map1 drop no menu arrows.
        Type("wait 10");
        Assert.Null(GameObject.Find("ArrowForMapSelect(Clone)"));
        Assert.Null(GameObject.Find("FallingArrow"));

        Type("MapSelect.Next", "MapSelect.Next", "MapSelect.Next");
        // While Map4 shows, at most 15 arrows are up at once over 15 s, and the camera shakes.
        Assert.Equal(15, MostAtOnce("ArrowForMapSelect(Clone)", 15));
        Assert.True(Find<Animator>("Main Camera").GetBool("Shake"));
    }
}

/// <summary>
/// Next from Tank gives Archer, Previous from Tank gives Devil, and Next from Devil wraps to Tank,
/// which is number 0.
/// </summary>
public class CharacterSelectTests : GameTest
{
    [Fact]
    public void TheChoiceIsSavedShownAgainAndPlayed()
    {
        Type("MapSelect.CharacterSelect");
        Assert.Equal("CharacterSelect: Player1 ArcherPlayer1, Player2 DevilPlayer2", Type("CharacterSelectPlayer1.Next", "CharacterSelectPlayer2.Previous"));
        Type("CharacterSelectPlayer2.MapSelect");
        Assert.Equal("CharacterSelect: Player1 ArcherPlayer1, Player2 DevilPlayer2", Type("MapSelect.CharacterSelect"));
        Type("CharacterSelectPlayer1.MapSelect");
        string match = Type("MapSelect.MapLoad");
        // The archer starts on 60 health, the devil on 100 health and 80 stamina.
        Assert.Contains("Player1Archer health 60", match);
        Assert.Contains("Player2Devil health 100 stamina 80", match);
    }

    [Fact]
    public void CharactersWrapBothWays()
    {
        Type("MapSelect.CharacterSelect");
        Assert.Equal("CharacterSelect: Player1 DevilPlayer1, Player2 DevilPlayer2", Type("CharacterSelectPlayer1.Previous", "CharacterSelectPlayer2.Previous"));
        Assert.Equal("CharacterSelect: Player1 TankPlayer1, Player2 TankPlayer2", Type("CharacterSelectPlayer1.Next", "CharacterSelectPlayer2.Next"));
        Assert.Equal(0, PlayerPrefs.GetInt("characterNumberPlayer1"));
    }
}

public class StoreAndAdTests : GameTest
{
    [Fact]
    public void TheStoreAnswersUnpaidAndNothingUnlocks()
    {
        Type("MapSelect.Next", "MapSelect.Next", "MapSelect.Next");
        // BuyMap4 leaves Map4 locked and BuyNow shown.
        Assert.Equal("MapSelect: map Map4, No Stamina, BuyNow shown", Type("MapSelect.BuyMap4"));
        Type("MapSelect.CharacterSelect", "IAPManager.BuyCharacter3Unlock");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'map4unlock'", log.ToString());
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'character3unlock'", log.ToString());
        // Failed purchases save neither unlock.
        Assert.Equal(0, PlayerPrefs.GetInt("map4unlock"));
        Assert.Equal(0, PlayerPrefs.GetInt("character3unlock"));
    }

    [Fact]
    public void ProcessPurchaseUnlocksMap4()
    {
        Type("MapSelect.Next", "MapSelect.Next", "MapSelect.Next");
        IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product("map4unlock")));
        // After a frame BuyNow hides, and MapLoad opens Map4Stamina.
        Assert.Equal("MapSelect: map Map4, No Stamina, BuyNow hidden", Type("wait 0"));
        Assert.StartsWith("Map4Stamina:", Type("MapSelect.MapLoad"));
    }

    [Fact]
    public void ProcessPurchaseSavesCharacter3AndReportsAnUnknownProduct()
    {
        IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product("character3unlock")));
        // An unknown id is logged and unlocks nothing.
        IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product("coins")));
        Assert.Equal(1, PlayerPrefs.GetInt("character3unlock"));
        Assert.Equal(0, PlayerPrefs.GetInt("map4unlock"));
        Assert.Contains("Unrecognized product: 'coins'", log.ToString());
    }

    [Fact]
    public void PlayAdShowsTheBattleArenaPlacement()
    {
        // PlayAd logs the placement it shows.
        Type("MapSelect.PlayAd");
        Assert.Contains("Advertisement shown: battlearenaads", log.ToString());
    }
}
