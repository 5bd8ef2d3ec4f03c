// The level's jobs: bomb setup, clear, height planes, the explosion and the level's end, retry and next.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a fresh host at a level, feeds it touch, drag, wait and back commands, then
/// reads the menu's objects, texts, layers and animation times, or the host's printed output.
/// </summary>
public class LevelTests
{
    // Bombs on the top beam of each column bring the building to the complete height, 200.
    static readonly string[] TOPS = { "tap BEAM_3", "tap BOMB_1", "tap BUTTON_ON", "tap BEAM_6", "tap BOMB_1", "tap BUTTON_ON" };
    static readonly string[] MIDDLES = { "tap BEAM_2", "tap BOMB_2", "tap BUTTON_ON", "tap BEAM_5", "tap BOMB_3", "tap BUTTON_ON" };

    /// <summary>
    /// The bomb setup commands run before the test's own commands, so bombs are already placed when
    /// a command such as BUTTON_BOOM comes.
    /// </summary>
    static Host Play(int level, string[] bombs, params string[] commands)
    {
        Host host = MenuTests.Play(level, bombs);
        foreach (string command in commands) host.Run(command);
        return host;
    }

    /// <summary>
    /// Only direct children of the level are searched, because a Transform enumerates just its own
    /// child list. A beam nested deeper, or a missing number, gives null.
    /// </summary>
    static GameObject Beam(Host host, int number)
    {
        foreach (Transform beam in host.scene.level.transform) if (beam.name == "BEAM_" + number) return beam.gameObject;
        return null;
    }

    static string[] Texts(TextMesh[] meshes) { return System.Array.ConvertAll(meshes, mesh => mesh.text); }

    [Fact]
    public void TappingABeamOpensSetupWithTheRulerFromLevelThree()
    {
        // Layer numbers decide what a touch can reach: the stub raycast skips any collider whose
        // layer bit is not in its mask. On level 2 the delay box opens, but its ruler sits on
        // NOTHING; from level 3 it is on BOMB.
        GameMenu menu = MenuTests.Play(2, "tap BEAM_1").scene.menu;
        Assert.True(menu.delay_hor.active);
        Assert.Equal((int)BUTTON_LAYER.NOTHING, menu.rule_hor.layer);
        menu = MenuTests.Play(3, "tap BEAM_1").scene.menu;
        Assert.Equal((int)BUTTON_LAYER.BOMB, menu.rule_hor.layer);
    }

    [Fact]
    public void ChosenBombGlowsAndOnPlacesIt()
    {
        Host host = MenuTests.Play(5, "tap BEAM_1", "tap BOMB_2");
        GameMenu menu = host.scene.menu;
        // The glows are ordered as the types BOMB_1 to BOMB_4, so choosing the second type lights
        // only index 1.
        Assert.Equal(new[] { false, true, false, false }, System.Array.ConvertAll(menu.bombGlows_hor, glow => glow.active));
        host.Run("tap BUTTON_ON");
        // The level starts with counts 2, 1, 1, 1, as the later tests show, so placing one BOMB_2
        // leaves that count at 0.
        Assert.Equal(new[] { "2", "0", "1", "1" }, Texts(menu.bombCount_hor));
        Assert.False(menu.delay_hor.active);
    }

    [Fact]
    public void DraggingTheRulerSetsAWholeDelayThatTheBombKeeps()
    {
        Host host = MenuTests.Play(5, "tap BEAM_3", "tap BOMB_1", "drag RULE -128 0");
        AnimationState rule = host.scene.menu.rule_hor.animation["game_rule"];
        // The ruler's clip time is the delay. A 128-pixel drag to the left is expected to give 3,
        // a far left drag to stop at 5, and a far right drag to stop at 1, so delays are whole
        // numbers from 1 to 5.
        Assert.Equal(3, rule.time);
        host.Run("drag RULE -2000 0");
        Assert.Equal(5, rule.time);
        host.Run("drag RULE 5000 0");
        Assert.Equal(1, rule.time);
        host.Run("drag RULE -128 0");
        host.Run("tap BUTTON_ON");
        host.Run("tap BUTTON_BOOM");
        // After BOOM the delayed bomb's beam is still up; only after the wait is it gone, so the
        // set delay holds the beam back.
        Assert.True(Beam(host, 3).active);
        host.Run("wait 2");
        Assert.False(Beam(host, 3).active);
    }

    [Fact]
    public void OffAndBackResetGlowAndRuler()
    {
        Host host = MenuTests.Play(5, "tap BEAM_1", "tap BOMB_3", "drag RULE -128 0", "tap BUTTON_OFF");
        GameMenu menu = host.scene.menu;
        // OFF leaves no glow, rewinds the ruler clip to 0 and closes the delay box.
        Assert.DoesNotContain(menu.bombGlows_hor, glow => glow.active);
        Assert.Equal(0, menu.rule_hor.animation["game_rule"].time);
        Assert.False(menu.delay_hor.active);
        host.Run("tap BEAM_1");
        host.Run("tap BOMB_3");
        // Back after choosing BOMB_3 leaves the counts at their start values of 2, 1, 1, 1, so
        // back drops the choice without placing a bomb.
        host.Run("back");
        Assert.DoesNotContain(menu.bombGlows_hor, glow => glow.active);
        Assert.False(menu.delay_hor.active);
        Assert.Equal(new[] { "2", "1", "1", "1" }, Texts(menu.bombCount_hor));
    }

    [Fact]
    public void ClearGivesTheBombsBack()
    {
        Host host = Play(5, TOPS, "tap BUTTON_CLEAR", "tap BUTTON_BOOM");
        // Clear after both top bombs puts the counts back to their start, and BOOM then takes no
        // beam out.
        Assert.Equal(new[] { "2", "1", "1", "1" }, Texts(host.scene.menu.bombCount_hor));
        Assert.True(Beam(host, 3).active && Beam(host, 6).active);
    }

    [Fact]
    public void ViewShowsTheHeightPlanesForThreeSeconds()
    {
        Host host = MenuTests.Play(5, "tap BUTTON_VIEW");
        Assert.True(host.scene.level.completePlane.active && host.scene.level.bonusPlane.active);
        host.Run("wait 2");
        Assert.False(host.scene.level.completePlane.active || host.scene.level.bonusPlane.active);
    }

    [Fact]
    public void LowEnoughBuildingWinsWithStarsAndScores()
    {
        Host host = Play(6, TOPS, "tap BUTTON_BOOM", "wait 4");
        GameMenu menu = host.scene.menu;
        Assert.True(menu.end.active);
        Assert.False(menu.endLoose.active);
        // Complete (1000) with three bombs left (300): two stars.
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(menu.stars, star => star.enabled));
        Assert.Equal(new[] { "Score: 0001300", "Best: 0001300" }, new[] { menu.scores[0].text, menu.scores[1].text });
        // Substring(7) drops the seven characters of "Total: ". The retry raises the best from
        // 1300 to 2100, so the total is expected to rise by 2100 − 1300 = 800.
        int total = int.Parse(menu.scores[2].text.Substring(7));
        // Again to the bonus height with four bombs: three stars, a better best, the total up by the difference.
        host.Run("tap BUTTON_RESTART");
        foreach (string command in TOPS) host.Run(command);
        foreach (string command in MIDDLES) host.Run(command);
        host.Run("tap BUTTON_BOOM");
        host.Run("wait 4");
        Assert.True(menu.stars[2].enabled);
        Assert.Equal(new[] { "Score: 0002100", "Best: 0002100", "Total: " + (total + 800).ToString("0000000") }, Texts(menu.scores));
    }

    [Fact]
    public void TooHighBuildingLosesWithGridSymbolsAndZoneCounts()
    {
        // Only BEAM_3 carries a bomb here, which the test expects to leave the building too high.
        Host host = Play(5, new[] { "tap BEAM_3", "tap BOMB_1", "tap BUTTON_ON" }, "tap BUTTON_BOOM", "wait 4");
        GameMenu menu = host.scene.menu;
        Assert.True(menu.endLoose.active);
        Assert.False(menu.end.active);
        Assert.Equal("grid_high", menu.grid.material.name);
        // The two box texts are read as hit over total for the two kinds of zone.
        Assert.Equal(new[] { "1/1", "0/1" }, Texts(menu.boxText));
        Assert.Equal(new[] { "symbol_yes", "symbol_yes", "symbol_no" }, new[] { menu.symbols[0].material.name, menu.symbols[1].material.name, menu.symbols[2].material.name });
        Assert.False(menu.symbols[3].enabled);
    }

    [Fact]
    public void RedZoneHitLosesAtTheBonusHeight()
    {
        Host host = MenuTests.Play(5);
        GameObject red = null;
        // The stub returns each GameObject and each component that matches the type, so here only
        // objects come back. If several are named ZONE_RED the last one wins; if none is, red
        // stays null and the next line throws.
        foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject))) if (go.name == "ZONE_RED") red = go;
        // ZoneClass.Activate compares x extents only, so for a zone it is the new x of 560 that
        // can put it under a beam taken out, whatever the y.
        red.transform.position = new Vector3(560, 150, 0);
        foreach (string command in TOPS) host.Run(command);
        foreach (string command in MIDDLES) host.Run(command);
        host.Run("tap BUTTON_BOOM");
        host.Run("wait 4");
        GameMenu menu = host.scene.menu;
        Assert.True(menu.endLoose.active);
        Assert.Equal("grid_bonus", menu.grid.material.name);
        Assert.True(menu.symbols[3].enabled);
        Assert.Equal(new[] { "1/1", "1/1" }, Texts(menu.boxText));
        Assert.Equal("symbol_no", menu.symbols[1].material.name);
    }

    [Fact]
    public void RestartBringsTheBuildingBack()
    {
        Host host = Play(5, TOPS, "tap BUTTON_BOOM", "wait 4", "tap BUTTON_RESTART");
        GameMenu menu = host.scene.menu;
        // Restart must bring back the beams that the previous BOOM took out, reset the counts to
        // their start, and let a beam tap open the delay box again.
        Assert.True(Beam(host, 3).active && Beam(host, 6).active);
        Assert.False(menu.end.active);
        Assert.True(menu.box_hor.active);
        Assert.Equal(new[] { "2", "1", "1", "1" }, Texts(menu.bombCount_hor));
        host.Run("tap BEAM_1");
        Assert.True(menu.delay_hor.active);
    }

    [Fact]
    public void NextLoadsTheNextLevelOrTheLevelSelectAfterALocation()
    {
        Host host = Play(7, TOPS, "tap BUTTON_BOOM", "wait 4");
        Scene played = host.scene;
        host.Run("tap BUTTON_NEXT");
        // The level number is static state, so it is read from LevelSelect rather than from the
        // new scene.
        Assert.Equal(8, LevelSelect.GetLevel());
        Assert.NotSame(played, host.scene);
        Assert.True(host.scene.menu.box_hor.active);
        // The flag is static and outlives a test, so it is cleared first; the "open" ending must
        // then come from BUTTON_NEXT alone.
        MainMenu.openLevelSelect = false;
        host = Play(19, TOPS, "tap BUTTON_BOOM", "wait 4");
        Assert.EndsWith("level select open\n", host.Run("tap BUTTON_NEXT"));
    }

    [Fact]
    public void EyeHidesTheLoseScreenAndShowsItAgain()
    {
        Host host = MenuTests.Play(5, "tap BUTTON_BOOM", "wait 4", "tap BUTTON_EYE");
        Assert.False(host.scene.menu.endLoose.active);
        host.Run("wait 3");
        Assert.True(host.scene.menu.endLoose.active);
    }

    [Fact]
    public void DoubleTapCutsTheWaitBeforeTheEndScreen()
    {
        // After "wait 0" the lose screen is not up yet, so the double tap alone must bring it up.
        Host host = MenuTests.Play(5, "tap BUTTON_BOOM", "wait 0");
        Assert.False(host.scene.menu.endLoose.active);
        host.Run("doubletap");
        Assert.True(host.scene.menu.endLoose.active);
    }

    [Fact]
    public void BombRules()
    {
        // A type with none left is refused and the previous choice stays.
        Host host = Play(5, new[] { "tap BEAM_1", "tap BOMB_2", "tap BUTTON_ON" }, "tap BEAM_2", "tap BOMB_1");
        // The host's output includes the names of the sounds played (AudioSource.Play records its
        // object's name), so a refused choice shows up as bomb_refused while the sound setting is
        // on.
        Assert.Contains("bomb_refused", host.Run("tap BOMB_2"));
        GameMenu menu = host.scene.menu;
        Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(menu.bombGlows_hor, glow => glow.active));
        // ON with no type places nothing and the box stays.
        host.Run("tap BUTTON_OFF");
        host.Run("tap BEAM_2");
        host.Run("tap BUTTON_ON");
        Assert.True(menu.delay_hor.active);
        // The counts are unchanged from the first placement, with BOMB_2 still at 0, so ON without
        // a chosen type placed nothing.
        Assert.Equal(new[] { "2", "0", "1", "1" }, Texts(menu.bombCount_hor));
        // A double tap on the selected beam is ON.
        host.Run("tap BOMB_4");
        host.Run("doubletap BEAM_2");
        Assert.False(menu.delay_hor.active);
        // The double tap placed the chosen BOMB_4, whose count drops from 1 to 0, and closed the
        // box.
        Assert.Equal(new[] { "2", "0", "1", "0" }, Texts(menu.bombCount_hor));
    }

    [Fact]
    public void SidewaysDragTurnsTheLevelCameraButARulerDragDoesNot()
    {
        Host host = MenuTests.Play(5, "tap BEAM_1");
        Transform camera = ((CameraClass)Object.FindObjectOfType(typeof(CameraClass))).transform;
        Vector3 start = camera.position;
        host.Run("drag RULE -100 0");
        // A drag that starts on the ruler goes to the ruler only; a drag that starts on a zone
        // turns the camera.
        Assert.Equal(start.x, camera.position.x);
        host.Run("drag ZONE_GREEN 300 0");
        Assert.NotEqual(start.x, camera.position.x);
        // Round the selected beam, at the same distance and height.
        Vector3 beam = Beam(host, 1).transform.position;
        // The camera's distance to the beam in the x–z plane must stay at √(80² + 800²) = √646400
        // ≈ 803.99, to two decimals.
        Assert.Equal(System.Math.Sqrt(80 * 80 + 800 * 800), System.Math.Sqrt(System.Math.Pow(camera.position.x - beam.x, 2) + System.Math.Pow(camera.position.z - beam.z, 2)), 2);
        Assert.Equal(start.y, camera.position.y);
    }
}
