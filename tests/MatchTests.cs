/*
 * Plays matches reached from map select by pressing buttons through Type, moving fighters with
 * Place and advancing time with wait lines. Character choices and the stamina pref go into
 * PlayerPrefs before Load, so the loaded level uses them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Matches reached from MapSelect: Map1Stamina (stamina off) unless a test says otherwise.</summary>
public class MatchTests : GameTest
{
    Player1 p1 => Find<Player1>("Player1");
    Player2 p2 => Find<Player2>("Player2");

    void Load(params string[] presses) => Type(presses.Append("MapSelect.MapLoad").ToArray());

    static void Place(string name, float x) => GameObject.Find(name).transform.position = new Vector3(x, 1, 0);

    [Fact]
    public void AFighterWalksIntoRangeAndHitsForFiveOrSix()
    {
        Load();
        Type("Player1.Moving 1", "wait 2.1", "Player1.Moving 0");
        Assert.InRange(p1.transform.position.x, 3, 3.5f);
        // Attacking 1 then Attacking 2 with no wait is a plain attack; a hit of 5 or 6 leaves 94
        // or 95.
        Type("Player1.Attacking 1", "Player1.Attacking 2");
        Assert.InRange(p2.Health, 94, 95);
    }

    [Fact]
    public void MeleeMissesOutOfRangeAndOnABlock()
    {
        Load();
        Type("Player1.Attacking 2", "wait 0.6");
        Assert.Equal(100, p2.Health);
        Place("Player1", 3);
        // At x 3 the swing would reach, so only the block keeps health at 100.
        Type("Player2.Block true", "Player1.Attacking 2");
        Assert.Equal(100, p2.Health);
    }

    [Fact]
    public void AnArrowTakesFourOrFiveUnlessBlocked()
    {
        Load();
        // An arrow takes 4 or 5, and a blocked one takes nothing.
        Type("Player1.Shooting 2", "wait 1");
        Assert.InRange(p2.Health, 95, 96);
        float health = p2.Health;
        Type("Player2.Block true", "Player1.Shooting 2", "wait 1");
        Assert.Equal(health, p2.Health);
    }

    [Fact]
    public void AnArchersChargedShotSwapsTheFighters()
    {
        PlayerPrefs.SetInt("characterNumberPlayer1", 1);
        Load();
        // Character 1, the archer, trades places on a held shot, ending at x 4 and -4 and dealing
        // no damage.
        Type("Player1.Shooting 1", "wait 1", "Player1.Shooting 2", "wait 1");
        Assert.Equal(4, p1.transform.position.x, 1);
        Assert.Equal(-4, p2.transform.position.x, 1);
        Assert.Equal(100, p2.Health);
    }

    [Fact]
    public void ADevilsChargedAttackInRangeSetsThePush()
    {
        PlayerPrefs.SetInt("characterNumberPlayer1", 2);
        Load();
        Place("Player1", 3);
        // Character 2, the devil, sets pushPlayer2 with a charged attack from x 3 and still hits
        // for 5 or 6.
        Type("Player1.Attacking 1", "wait 1", "Player1.Attacking 2");
        Assert.True(p1.pushPlayer2);
        Assert.InRange(p2.Health, 94, 95);
    }

    [Fact]
    public void OnlyATankJumpsAgainInTheAir()
    {
        PlayerPrefs.SetInt("characterNumberPlayer2", 1);
        Load();
        Type("Player1.Jumping 2", "Player2.Jumping 2", "wait 0.5");
        Assert.False(p1.isGrounded);
        // Player2, here an archer, keeps falling; only Player1, the default Tank, is lifted by the
        // second press.
        Type("Player1.Jumping 2", "Player2.Jumping 2", "wait 0.1");
        Assert.True(p1.myBody.velocity.y > 4);
        Assert.True(p2.myBody.velocity.y < 0);
        Type("wait 3");
        Assert.True(p1.isGrounded);
        Assert.Equal(1, p1.transform.position.y, 2);
    }

    [Fact]
    public void APotionAddsTwentyCappedAtHundredAndIsGone()
    {
        Load();
        // 70 plus 20 gives 90 health, stamina 90 rises to the 100 cap, and the red potion near x
        // 6.5 is destroyed.
        p1.Health = 70;
        p1.Stamina = 90;
        Place("Player1", 6.5f);
        Type("wait 0.1");
        Assert.Equal(90, p1.Health);
        Assert.Equal(100, p1.Stamina);
        Assert.Null(GameObject.Find("PotionRed"));
    }

    [Fact]
    public void StaminaRefillsUnderFiftyOnlyWhenStaminaIsOff()
    {
        Load();
        p1.Stamina = 40;
        Type("wait 0");
        Assert.Equal(100, p1.Stamina);

        // With the pref off, stamina under 50 refills to 100 at once; with it on, stamina from 40
        // regains about 1 per second.
        PlayerPrefs.SetInt("isStamina", 1);
        Type("wait 0");
        p1.Stamina = 40;
        Type("wait 1");
        Assert.Equal(41, p1.Stamina, 1);
    }

    [Fact]
    public void BlockDrainsStaminaAndEndsUnderOne()
    {
        Load("MapSelect.StaminaEnabled");
        Type("Player2.Block true", "wait 2");
        Assert.True(p2.block);
        Assert.Equal(99, p2.Stamina, 1);
        // Below 1 the block ends at the next frame, and a new Block press is refused.
        p2.Stamina = 0.9f;
        Type("wait 0");
        Assert.False(p2.block);
        Type("Player2.Block true");
        Assert.False(p2.block);
    }

    [Fact]
    public void TheBarsFollowHealthAndStamina()
    {
        Load("MapSelect.StaminaEnabled");
        // Health 50 fills the heart bar halfway, and the stamina the jump costs shows on the blob
        // bar.
        p1.Health = 50;
        Type("Player2.Jumping 2");
        Assert.Equal(0.5f, Find<Image>("FillerHeartPlayer1").fillAmount);
        Assert.Equal(p2.Stamina / 100, Find<Image>("FillerBlobPlayer2").fillAmount);
        Assert.True(p2.Stamina < 100);
    }

    [Fact]
    public void WalkingIntoOutOfMapLosesAndReturnsToMapSelect()
    {
        Load();
        // Four seconds of walking left reach the out-of-map zone, which zeroes health and flags
        // Player2Wins; map select returns three seconds later.
        Type("Player1.Moving -1", "wait 4");
        Assert.Equal(0, p1.Health);
        Assert.Null(GameObject.Find("AttackPlayer1"));
        Assert.Null(GameObject.Find("ShootPlayer2"));
        Assert.True(Find<Animator>("UIAnimator").GetBool("Player2Wins"));
        Assert.StartsWith("MapSelect:", Type("wait 3"));
    }

    [Fact]
    public void LosingAllHealthFlagsTheOtherAsWinner()
    {
        Load();
        // The level stays up through 2.8 s, and map select is back by 3 s.
        p2.Health = 0;
        Type("wait 0");
        Assert.True(Find<Animator>("UIAnimator").GetBool("Player1Wins"));
        Assert.False(Find<Animator>("UIAnimator").GetBool("Player2Wins"));
        Assert.StartsWith("Map1Stamina:", Type("wait 2.8"));
        Assert.StartsWith("MapSelect:", Type("wait 0.2"));
    }

    [Fact]
    public void FightersAndArrowsWrapThroughThePortalsOnMap5Stamina()
    {
        Load("MapSelect.Previous", "MapSelect.Previous");
        Assert.Equal("Map5Stamina", Application.loadedLevelName);
        // Walking out through the left portal brings Player1 back in on the right, at x 7 to 9.
        Type("Player1.Moving -1", "wait 2.2");
        Assert.InRange(p1.transform.position.x, 7, 9);

        Place("Player2", -8);
        Type("Player2.Shooting 2", "wait 0.6");
        Assert.True(GameObject.Find("ProjectilePlayer2(Clone)").transform.position.x > 5);
    }

    [Fact]
    public void Map4RainsTwentyFiveArrowsOnceBought()
    {
        Type("MapSelect.Next", "MapSelect.Next", "MapSelect.Next");
        IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product("map4unlock")));
        Load();
        Assert.Equal("Map4Stamina", Application.loadedLevelName);
        // Counted every half second for 35 s, at most 25 arrows are up at once.
        Assert.Equal(25, MostAtOnce("Arrow(Clone)", 35));
        Assert.True(Find<Animator>("Main Camera").GetBool("Shake"));
    }
}
