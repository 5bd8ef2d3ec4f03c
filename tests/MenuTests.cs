// The menu's jobs, played through the example's scene and the engine stand-in's frames. The game keeps its
// progress in static state, as the engine does across scene loads, so the tests run one at a time.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's progress lives in static fields, so each test that depends on a flag such as
/// MainMenu.openLevelSelect sets it first.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// A host is built for the level, and each command runs in order on the same host;
    /// LevelTests.Play adds its bomb setup on top of this.
    /// </summary>
    public static Host Play(int level, params string[] commands)
    {
        Host host = new Host(level);
        foreach (string command in commands) host.Run(command);
        return host;
    }

    [Fact]
    public void LevelStartShowsBoxAndTopBar()
    {
        // Quality starts at Fastest, so the later check proves that the level start itself
        // switched it to Simple.
        QualitySettings.currentLevel = QualityLevel.Fastest;
        GameMenu menu = Play(5).scene.menu;
        Assert.True(menu.box_hor.active && menu.boxUp_hor.active);
        Assert.False(menu.loading[0].active || menu.loading[1].active);
        Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
    }

    [Fact]
    public void PauseByButtonAndBackThenResume()
    {
        Host host = Play(5, "tap BUTTON_PAUSE");
        GameMenu menu = host.scene.menu;
        Assert.True(menu.pause.active && GameMenu.IsPause());
        Assert.False(menu.box_hor.active);
        host.Run("tap BUTTON_RESUME");
        Assert.False(menu.pause.active);
        Assert.True(menu.box_hor.active);
        // Back opens the pause menu when it is closed and closes it when it is open, so two backs
        // end where the resume left off.
        host.Run("back");
        Assert.True(menu.pause.active);
        host.Run("back");
        Assert.False(menu.pause.active);
    }

    [Fact]
    public void PauseMenuAsksForMainMenu()
    {
        MainMenu.openLevelSelect = false;
        Host host = Play(5, "tap BUTTON_PAUSE");
        Assert.EndsWith("level select closed\n", host.Run("tap BUTTON_MENU"));
        Assert.True(host.ended);
    }

    [Fact]
    public void PauseLevelOpensLevelSelectAtItsLocation()
    {
        Host host = Play(45, "tap BUTTON_PAUSE");
        Assert.Equal("main menu asked for: location 2, level select open\n", host.Run("tap BUTTON_LEVEL"));
    }

    [Fact]
    public void HelpPageTwoThenCloseByBack()
    {
        Host host = Play(5, "tap BUTTON_HELP", "tap BUTTON_HELP_2");
        GameMenu menu = host.scene.menu;
        Assert.True(menu.help.active);
        Assert.Equal("help_page_2", menu.infoHelp.mesh.name);
        Assert.Equal("help_2_on", menu.buttonHelp[1].mesh.name);
        host.Run("back");
        Assert.False(menu.help.active);
        Assert.True(menu.box_hor.active);
    }

    [Fact]
    public void TurningTheDeviceSwapsLayersAndFieldOfView()
    {
        Host host = Play(5, "rotate");
        GameMenu menu = host.scene.menu;
        // After one turn, the horizontal box leaves the touchable menu layer and the vertical box
        // and loading screen take its place.
        Assert.Equal((int)BUTTON_LAYER.NOTHING, menu.box_hor.layer);
        Assert.Equal((int)BUTTON_LAYER.MENU_CAMERA, menu.box_ver.layer);
        Assert.Equal((int)BUTTON_LAYER.MENU_UP_CAMERA, menu.boxUp_ver.layer);
        Assert.Equal((int)BUTTON_LAYER.MENU_CAMERA, menu.loading[1].layer);
        // 2 atan(tan(20.75°) / (640 / 960))
        Assert.Equal(59.2, menu.camera.fieldOfView, 1);
        host.Run("rotate");
        Assert.Equal((int)BUTTON_LAYER.MENU_CAMERA, menu.box_hor.layer);
        // Turning back restores the layers and a field of view of 41.5°, twice the 20.75° in the
        // formula above.
        Assert.Equal(41.5f, menu.camera.fieldOfView);
    }
}
