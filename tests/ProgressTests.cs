// The air strike and its purchase, and the skip rule, from level 5 where the air strike button shows.
using Xunit;

public class ProgressTests
{
    /// <summary>
    /// Drains the aerobomb stock one use at a time, so each test that calls it starts from an empty
    /// stock rather than whatever an earlier test left in the shared static progress.
    /// </summary>
    static void EmptyStock()
    {
        while (PlayerProgressDemolition.GetAerobombCount() > 0) PlayerProgressDemolition.UseAerobomb();
    }

    [Fact]
    public void UnpaidPurchaseBringsTheBoxBack()
    {
        EmptyStock();
        // With an empty stock, tapping the air strike button on level 5 opens the purchase prompt
        // and hides the horizontal box.
        Host host = MenuTests.Play(5, "tap AERO_BOMB");
        GameMenu menu = host.scene.menu;
        Assert.True(menu.aeroBombPrompt.active);
        Assert.False(menu.box_hor.active);
        // StoreBinding.pays is false here, so the purchase fails: the stock stays at zero and the
        // box returns.
        host.Run("tap PURCHASE_BOMB_10");
        Assert.False(menu.aeroBombPrompt.active);
        Assert.True(menu.box_hor.active);
        Assert.Equal(0, PlayerProgressDemolition.GetAerobombCount());
        host.Run("tap AERO_BOMB");
        host.Run("back");
        Assert.False(menu.aeroBombPrompt.active);
        Assert.True(menu.box_hor.active);
    }

    [Fact]
    public void PaidPurchaseStrikesAtOnce()
    {
        EmptyStock();
        Host host = MenuTests.Play(5, "tap BEAM_1", "tap BOMB_1", "tap BUTTON_ON", "tap AERO_BOMB");
        StoreBinding.pays = true;
        // The finally resets pays even if the tap throws, so a paid state never leaks into other
        // tests.
        try { host.Run("tap PURCHASE_BOMB_3"); }
        finally { StoreBinding.pays = false; }
        GameMenu menu = host.scene.menu;
        // Three bombs are bought and one is spent at once on the strike, leaving 2, which both
        // counters must show.
        Assert.Equal(2, PlayerProgressDemolition.GetAerobombCount());
        Assert.Equal("2", ((UnityEngine.TextMesh)menu.aeroBombNumber.GetComponent(typeof(UnityEngine.TextMesh))).text);
        Assert.Equal("2", menu.bombCount_hor[0].text);
        // Four seconds let the strike finish, flattening the building to height 0 and opening the
        // end screen.
        host.Run("wait 4");
        Assert.Equal(0f, HeightPlaneClass.GetValue());
        Assert.True(menu.end.active);
    }

    [Fact]
    public void StockedAirStrikeIsUsedAtOnce()
    {
        EmptyStock();
        StoreBinding.pays = true;
        try { PlayerProgressDemolition.UseAerobomb(DM3D_ITEM.AEROBOMB3, paid => { }); }
        finally { StoreBinding.pays = false; }
        Host host = MenuTests.Play(5, "tap AERO_BOMB");
        Assert.False(host.scene.menu.aeroBombPrompt.active);
        Assert.Equal(1, PlayerProgressDemolition.GetAerobombCount());
        host.Run("wait 4");
        Assert.True(host.scene.menu.end.active);
    }

    [Fact]
    public void AtMostTwoLevelsStandSkipped()
    {
        // Booming and skipping levels 10 and 11 leaves two levels skipped and the player on level
        // 12.
        Host host = MenuTests.Play(10, "tap BUTTON_BOOM", "wait 4", "tap BUTTON_SKIP", "tap BUTTON_BOOM", "wait 4", "tap BUTTON_SKIP", "tap BUTTON_BOOM", "wait 4");
        Assert.Equal(12, LevelSelect.GetLevel());
        // A third skip is refused: the text turns red and the level stays at 12.
        Assert.Contains("bomb_refused", host.Run("tap BUTTON_SKIP"));
        Assert.True(host.scene.menu.SkipText.active);
        Assert.Equal(UnityEngine.Color.red, host.scene.menu.SkipText.renderer.material.color);
        Assert.Equal(12, LevelSelect.GetLevel());
        // Completing a skipped level frees a place.
        MenuTests.Play(10, "tap BEAM_3", "tap BOMB_1", "tap BUTTON_ON", "tap BEAM_6", "tap BOMB_1", "tap BUTTON_ON", "tap BUTTON_BOOM", "wait 4");
        // Level 10 is now completed, so only level 11 stands skipped and level 12 may be skipped
        // again.
        Assert.True(PlayerProgressDemolition.CanSkipLevel(12));
    }
}
