/*
 * Boots the menu and checks that its first tweened item scales up from below half to full within
 * 0.2 s, and that Play opens the Game scene at level 1.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenuItemsPopInFromZero()
    {
        Boot("Menu");
        Transform title = Find<MainMenu>().ForTweens[0].transform;
        Assert.True(title.localScale.x < 0.5f);
        Run("wait 0.2");
        Assert.Equal(1, title.localScale.x);
    }

    [Fact]
    public void PlayLoadsTheRoadGame()
    {
        Boot("Menu");
        Run("Play");
        Assert.Equal("Game", Engine.sceneName);
        Assert.True(Shows("text Level: 1"));
    }
}
