// The rules and branches that the jobs rest on.
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// These tests check single rules on scenes built the same way as the job tests.
/// </summary>
public class Zasady : Gra
{
    [Fact]
    public void ShopPriceGrowsWithTheLevelAndRefusesWhatCantBeAfforded()
    {
        // Index 8 of the upgrade string is at level 3, with 100 in funds.
        Graj(Mapa("27"), "000000003000000000", 100);
        DoSklepu();
        Run("click Menu 2");
        Assert.Equal("Lvl: 3", Tekst("lvl"));
        // The next level costs 150, more than the 100 available, so the buy label hides, the price
        // turns red and clicking buys nothing.
        Assert.Equal("Cost: 150", Tekst("cena"));
        Assert.False(GameObject.Find("kup").GetComponent<Text>().enabled);
        Assert.Equal(Color.red, GameObject.Find("cena").GetComponent<Text>().color);
        Run("click Akcja");
        Assert.Equal("Funds: 100", Tekst("fundusze"));
        Run("click Menu 0");
        // Entry 0 costs 40, which 100 covers, so the price is white and buying is offered again.
        Assert.Equal("Cost: 40", Tekst("cena"));
        Assert.Equal(Color.white, GameObject.Find("cena").GetComponent<Text>().color);
        Assert.True(GameObject.Find("kup").GetComponent<Text>().enabled);
    }

    [Fact]
    public void FullCargoKeepsTheOreOutButStillDigs()
    {
        var gracz = Graj(Mapa("08"));
        // The cargo counter is set to full before the dig ends.
        gracz.torbaIlosc = gracz.torba.Length;
        Run("wait 2");
        Assert.Null(Pole(25, 0));
        Assert.Equal("Full Cargo", Komunikat);
        // The ore is not stored, yet the tile is removed and its cell marked empty.
        Assert.Equal(new[] { 0, 0, 0, 0 }, gracz.torba);
        Assert.Equal("99", gracz.ciag.Substring(50, 2));
    }

    [Fact]
    public void DrillTimeTiersFollowTheTileGroups()
    {
        var gracz = Graj(Mapa("27"));
        // The tile ids group into tiers: 0 and 1 tier 0, 2 to 5 tier 1, 6 tier 2, 7 to 20 tier 3,
        // 21 to 23 tier 4, 24 to 26 tier 5, 27 tier 6.
        int[] tiers = { 0, 0, 1, 1, 1, 1, 2, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 4, 4, 4, 5, 5, 5, 6 };
        for (int id = 0; id < tiers.Length; id++)
            Assert.Equal(tiers[id], gracz.Czas(id));
    }

    [Fact]
    public void PadClampsTheKnobAndNeverAimsUp()
    {
        var gracz = Graj(Mapa("27"));
        // A touch at x 1100 places no pad.
        Run("touch 1100 300");
        Assert.Null(GameObject.Find("Pad(Clone)"));
        Run("release", "wait 1", "touch 300 300");
        float x = gracz.transform.position.x;
        Run("touch 540 300");
        // Dragging 240 pixels right holds the knob at 120 pixels from the pad's centre, x 420.
        Assert.Equal(420, GameObject.Find("Galka").transform.position.x);
        Assert.Equal(x + 0.07f, gracz.transform.position.x, 3);
        Assert.Equal(0.5f, gracz.transform.Find("Wiertlo").localPosition.x);
        Run("touch 330 400");
        // A mostly upward push (30 right, 100 up) puts the drill below the machine, never above.
        Assert.Equal(new Vector3(0, -0.5f, 0), gracz.transform.Find("Wiertlo").localPosition);
        Run("touch 700 300");
        // A touch at x 700 removes the pad.
        Assert.Null(GameObject.Find("Pad(Clone)"));
    }

    [Fact]
    public void MovingOffTheTileStopsTheDig()
    {
        var gracz = Graj(Mapa("08"));
        // Driving right for 0.3 s takes the machine off the ore before the dig finishes, so the
        // tile, the cargo and the map stay as they were.
        Run("wait 1.2", "touch 300 300", "touch 420 300", "wait 0.3", "release", "wait 2");
        Assert.NotNull(Pole(25, 0));
        Assert.Equal(0, gracz.torbaIlosc);
        Assert.Equal("08", gracz.ciag.Substring(50, 2));
    }

    [Fact]
    public void ABlastThatReachesTheMachineReloadsTheLevel()
    {
        var gracz = Graj(Mapa("27"), "000000000000000001");
        Run("wait 1", "click Mina", "wait 4");
        // The machine stayed in range, so it is destroyed, and the reloaded level has a new one.
        Assert.False(gracz);
        Assert.NotNull(GameObject.Find("Gracz"));
    }
}
