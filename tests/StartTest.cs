/*
 * Starting the game should leave map select loaded, showing Map1 with stamina off.
 */
using UnityEngine;
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void PreLoaderBringsUpMapSelect()
    {
        Assert.Equal("MapSelect", Application.loadedLevelName);
        Assert.Equal("MapSelect: map Map1, No Stamina, BuyNow hidden", Game.Status());
    }
}
