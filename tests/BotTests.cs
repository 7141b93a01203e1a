/*
 * Loads the bot match and advances time with wait lines, then checks what the bot does unprompted:
 * it closes in on and hurts Player1, plays a Tank whatever was saved, seeks a potion when low, and
 * jumps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Map5BotStamina, the bot entry loaded with stamina off; Player2 is the bot.</summary>
public class BotTests : GameTest
{
    Player1 p1 => Find<Player1>("Player1");
    Player2 p2 => Find<Player2>("Player2");

    /// <summary>
    /// Previous from Map1 wraps to the bot entry, and the cleared stamina pref makes MapLoad open
    /// Map5BotStamina.
    /// </summary>
    void LoadBotMatch() => Type("MapSelect.Previous", "MapSelect.MapLoad");

    [Fact]
    public void TheBotWalksToAnIdlePlayer1AndHurtsIt()
    {
        LoadBotMatch();
        Assert.Equal("Map5BotStamina", Application.loadedLevelName);
        Assert.True(p2.isBot);
        Type("wait 15");
        Assert.True(p2.transform.position.x < 0);
        Assert.True(p1.Health < 100);
        Assert.True(p1.isGrounded);
        Assert.Equal(p1.Health / 100, Find<Image>("FillerHeartPlayer1").fillAmount);
    }

    [Fact]
    public void TheBotIsATankWhateverWasChosen()
    {
        PlayerPrefs.SetInt("characterNumberPlayer2", 1);
        LoadBotMatch();
        Assert.Contains("Player2Tank health 100", Game.Status());
    }

    [Fact]
    public void ALowBotHeadsLeftForPotionGreen()
    {
        LoadBotMatch();
        // 30 plus the green potion's 20 should give 50 once the bot has reached it.
        p2.Health = 30;
        Type("wait 5");
        Assert.Null(GameObject.Find("PotionGreen"));
        Assert.Equal(50, p2.Health);
    }

    [Fact]
    public void TheBotJumpsInAJumpZone()
    {
        LoadBotMatch();
        GameObject.Find("Player2").transform.position = new Vector3(9, 1, 0);
        Type("wait 0.3");
        Assert.True(p2.transform.position.y > 1.5f);
        Assert.True(p2.transform.position.x < 9);
    }
}
