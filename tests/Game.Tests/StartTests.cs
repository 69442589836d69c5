/*
 * Boots the game twice through Program.Boot. The first run ends in the menu with the loader gone,
 * saves and input released, a full tank and the name prompt open; after the tutorial is finished
 * and the game quits, a second boot counts a second session and opens the main pane instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests : GameTest
{
    [Fact]
    public void BootShowsSixTipsAndOpensTheMenuWithSavesAndInputBack()
    {
        var tips = new List<string>();
        // Each tip shown during boot is collected; six distinct ones are expected.
        Program.Boot(tips.Add);

        Assert.Equal(6, tips.Count);
        Assert.Equal(6, new HashSet<string>(tips).Count);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Null(Loader.instance);
        Assert.False(SaveManager.Instance.SuppressSaves);
        Assert.False(MenuControl.InputSuppressedByLoader);
        Assert.Equal(1, GameSessionInfo.sessionNumber);
        Assert.Equal(10, (int)PlayerData.Fuel);
        Assert.True(MenuControl.instance.initialNameWindow.IsActive());
        Assert.NotNull(Menu.PlayerInfo.InfoBar.instance);

        TutorialManager.Instance.Step = TutorialStep.TutorialFinished;
        Engine.SendApplicationQuit();
        Restart();
        Program.Boot(tips.Add);
        Assert.Equal(2, GameSessionInfo.sessionNumber);
        Assert.False(MenuControl.instance.initialNameWindow.IsActive());
        Assert.Equal(PaneType.Main, Object.FindObjectOfType<Pane>().type);
    }
}
