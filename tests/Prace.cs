// One short test for each of the game's jobs (shared/JOBS.md).
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts through Graj, which reads saved state from the temp PlayerPrefs file that the
/// base class creates per test, so saves from one test never reach another.
/// </summary>
public class Prace : Gra
{
    [Fact]
    public void NewGameGeneratesSavesAndBuildsTheMap()
    {
        var gracz = Graj();
        var mapa = PlayerPrefs.GetString("Mapa");
        // The map is 50 columns by 250 rows of two-character codes, 12500 cells and 25000
        // characters; cell (x, y) starts at character (y * 50 + x) * 2.
        var kody = Enumerable.Range(0, 12500).Select(i => mapa.Substring(i * 2, 2)).ToArray();
        Assert.Equal(25000, mapa.Length);
        Assert.Equal(mapa, gracz.ciag);
        // A "99" cell builds no tile, so the collider-bearing tiles match the number of other
        // codes.
        Assert.Equal(kody.Count(k => k != "99"), Tiles().Length);
        // Cell (0, 0) sits at world x 0, y -5, and a tile's name begins with its code.
        Assert.StartsWith(kody[0], Pole(0, 0).name);
        Assert.All(kody.Take(50), k => Assert.Contains(k, new[] { "00", "01" }));
        // Row 249, the last, starts at cell 249 * 50 = 12450, and every cell there is "27".
        Assert.All(kody.Skip(249 * 50), k => Assert.Equal("27", k));
        Assert.Null(GameObject.Find("Image"));
        Assert.Equal(4, gracz.torba.Length);
    }

    [Fact]
    public void SavedGameRebuildsTheSameTiles()
    {
        Graj(Mapa("02", (3, 0, "99"), (4, 1, "05")));
        Assert.Null(Pole(3, 0));
        // A tile is named by its code, then its prefab name, then "(Clone)".
        Assert.Equal("05Ziemia3(Clone)", Pole(4, 1).name);
        Assert.StartsWith("02", Pole(49, 249).name);
        // One cell of 12500 is "99", leaving 12499 tiles.
        Assert.Equal(12499, Tiles().Length);
    }

    [Fact]
    public void FallSpeedsUpToItsLimitAndStopsOnTheGround()
    {
        // Column 25 is emptied for rows 0 to 29, a 30-cell shaft under the machine; the tile at
        // row 30 sits at y -5 - 30 = -35, so the machine lands just above it.
        var gracz = Graj(Mapa("27", Enumerable.Range(0, 30).Select(y => (25, y, "99")).ToArray()));
        var fizyka = gracz.GetComponent<Rigidbody2D>();
        float v = fizyka.velocity.y;
        Run("wait 0.02");
        // One 0.02 s frame lowers the vertical speed by half of opadanie.
        Assert.Equal(v - gracz.opadanie / 2, fizyka.velocity.y, 3);
        Run("wait 3");
        // After 3 s the fall has reached its cap of opadanie * 50.
        Assert.Equal(-gracz.opadanie * 50, fizyka.velocity.y, 1);
        Run("wait 6");
        Assert.Equal(0, fizyka.velocity.y);
        Assert.Equal(1, gracz.ilosc);
        Assert.InRange(gracz.transform.position.y, -34f, -33.94f);
    }

    [Fact]
    public void TouchMovesAimsAndTurnsTheMachine()
    {
        var gracz = Graj(Mapa("27"));
        Run("wait 1");
        float x = gracz.transform.position.x;
        // The first touch places the pad at (300, 300); the second holds the knob 120 pixels left,
        // and the machine moves 51 steps of 0.07 units, 3.57 units in all.
        Run("touch 300 300", "touch 180 300", "wait 1");
        Assert.Equal(x - 51 * 0.07f, gracz.transform.position.x, 2);
        Assert.Equal(180, gracz.model.eulerAngles.y);
        Assert.Equal(-0.5f, gracz.transform.Find("Wiertlo").localPosition.x);
        Run("release");
        Assert.Null(GameObject.Find("Pad(Clone)"));
    }

    [Fact]
    public void GamepadMovesTurnsDropsAMineAndFiresTurbo()
    {
        // The flag must be set before Graj, which builds the scene.
        Scene.gamepad = true;
        // In the 18-digit upgrade string, index 14 is the turbo and index 17 the mine; this string
        // sets both.
        var gracz = Graj(Mapa("27"), "000000000000001001");
        Run("wait 1", "axis LewyX -1", "wait 1", "axis LewyX 0");
        // The machine starts in column 25, so its x begins at 25.
        Assert.Equal(25 - 51 * 0.07f, gracz.transform.position.x, 2);
        Assert.Equal(180, gracz.model.eulerAngles.y);
        Assert.Equal(-0.5f, gracz.transform.Find("Wiertlo").localPosition.x);
        Run("button A");
        Assert.Equal("Run Away!", Komunikat);
        Assert.NotNull(GameObject.Find("Mina(Clone)"));
        float y = gracz.transform.position.y;
        Run("button X", "wait 0.2");
        Assert.True(gracz.turbo);
        Assert.True(gracz.transform.position.y > y + 1);
    }

    [Fact]
    public void DrillingTakesTheOreIntoTheCargo()
    {
        var gracz = Graj(Mapa("08"));
        Run("wait 1");
        Assert.NotNull(Pole(25, 0));
        Run("wait 1");
        Assert.Null(Pole(25, 0));
        // The ore's code, 8, fills the first of four cargo slots.
        Assert.Equal(new[] { 8, 0, 0, 0 }, gracz.torba);
        Assert.Equal(1, gracz.torbaIlosc);
        Assert.Equal(150, ((RectTransform)Hud.Find("Torba")).sizeDelta.x);
        // Cell (25, 0) starts at character (0 * 50 + 25) * 2 = 50, now marked empty.
        Assert.Equal("99", gracz.ciag.Substring(50, 2));
        Run("wait 1");
        // With the tile gone the machine falls into the hole.
        Assert.True(gracz.transform.position.y < -4.5f);
    }

    [Fact]
    public void MineBlastDestroysTheTilesNearIt()
    {
        var gracz = Graj(Mapa("27"), "000000000000000001");
        Assert.True(Hud.Find("Mina").gameObject.activeSelf);
        Run("wait 1", "click Mina");
        Assert.Equal("Run Away!", Komunikat);
        Assert.False(Hud.Find("Mina").gameObject.activeSelf);
        Run("touch 300 300", "touch 420 300", "wait 4");
        // Unity's bool conversion: the machine still exists because it drove away.
        Assert.True(gracz);
        Assert.Null(Pole(25, 0));
        // The blast reaches two cells: (23, 0) and (25, 2) go, while (22, 0) and (25, 3) stay.
        Assert.Null(Pole(23, 0));
        Assert.Null(Pole(25, 2));
        // Cell (25, 2) starts at character (2 * 50 + 25) * 2 = 250.
        Assert.Equal("99", gracz.ciag.Substring((2 * 50 + 25) * 2, 2));
        Assert.NotNull(Pole(25, 3));
        Assert.NotNull(Pole(22, 0));
    }

    [Fact]
    public void TurboLiftsTheMachineOncePerShopVisit()
    {
        var gracz = Graj(Mapa("27"), "000000000000001000");
        Run("wait 1");
        float y = gracz.transform.position.y;
        Run("click Turbo", "wait 0.2");
        Assert.True(gracz.transform.position.y > y + 1);
        // Gravity stays off while the turbo lift lasts.
        Assert.False(gracz.grawitacja);
        Assert.False(Hud.Find("Turbo").gameObject.activeSelf);
        Run("wait 1");
        Assert.Equal("Sklep(Clone)", Program.Window().name);
        Assert.False(gracz.turbo);
        // Closing the shop turns gravity back on and offers the turbo again.
        Run("click Zakoncz", "wait 0.1");
        Assert.True(gracz.grawitacja);
        Assert.True(Hud.Find("Turbo").gameObject.activeSelf);
    }

    [Fact]
    public void HudShowsDepthFollowsTheMachineAndClearsMessages()
    {
        var gracz = Graj(Mapa("27"));
        Assert.Equal("Game Saved!", Komunikat);
        Run("wait 1");
        float y = gracz.transform.position.y;
        // Depth reads as -y times 10, rounded, with "m" added.
        Assert.Equal(Mathf.Round(-y * 10) + "m", Tekst("Glebokosc"));
        Assert.Equal(y + 3, gracz.kamera.position.y, 3);
        // The background scrolls with depth: offset 0.97 plus y / 255.
        Assert.Equal(0.97f + y / 255, GameObject.Find("Tlo").GetComponent<Renderer>().material.mainTextureOffset.y, 3);
        Run("wait 1");
        Assert.Equal("", Komunikat);
    }

    [Fact]
    public void SurfaceOpensTheShopOnceAndMovesThePort()
    {
        var gracz = Graj(Mapa("27", Enumerable.Range(0, 5).Select(y => (25, y, "99")).ToArray()));
        var kontrola = GameObject.Find("Kontrola").transform;
        Run("wait 2");
        // The port has no child until a touch places the pad.
        Assert.Equal(0, kontrola.childCount);
        Run("touch 300 300", "touch 300 420", "wait 1.5");
        Assert.Equal(1, kontrola.childCount);
        // While the pad is up, it sits at a third of the machine's height.
        Assert.Equal(gracz.transform.position.y / 3, kontrola.GetChild(0).position.y, 2);
        Run("wait 1.5", "release");
        Assert.Equal("Sklep(Clone)", Program.Window().name);
        // Closing the shop with Escape saves the game.
        Run("key Escape", "wait 0.3");
        Assert.Null(Program.Window());
        Assert.Equal("Game Saved!", Komunikat);
    }

    [Fact]
    public void ShopSellsTheCargoBuysAndSaves()
    {
        var gracz = Graj(Mapa("27", (25, 0, "08")));
        Run("wait 3");
        DoSklepu();
        // The single ore sold for 40.
        Assert.Equal("Funds: 40", Tekst("fundusze"));
        // Hovering a menu entry turns its text green.
        Run("click Menu 1", "click Enter Menu1");
        Assert.Equal(new Color(0, 225 / 255f, 0, 1), GameObject.Find("Menu1").GetComponent<Text>().color);
        Assert.Equal("Cargo", Tekst("nazwa"));
        Assert.Equal("Cost: 40", Tekst("cena"));
        Run("click Akcja");
        Assert.Equal("Lvl: 1", Tekst("lvl"));
        Assert.Equal("Funds: 0", Tekst("fundusze"));
        Run("click Zakoncz");
        Assert.Null(Program.Window());
        // Buying the cargo upgrade raises index 5 of the upgrade string to 1, and the cargo grows
        // from 4 to 6 slots.
        Assert.Equal("000001000000000000", PlayerPrefs.GetString("Ulepszenia"));
        Assert.Equal(0, PlayerPrefs.GetInt("Zarobek"));
        // The drilled cell stays empty in the saved map.
        Assert.Equal("99", PlayerPrefs.GetString("Mapa").Substring(50, 2));
        Assert.Equal(6, gracz.torba.Length);
    }

    [Fact]
    public void EscapePausesAndTheMenuResumesOrQuits()
    {
        Graj(Mapa("27"));
        Run("touch 300 300", "key Escape");
        Assert.Equal("MenuPodreczne(Clone)", Program.Window().name);
        // Pausing stops time, hides the HUD and drops the pad.
        Assert.Equal(0, Time.timeScale);
        Assert.False(Hud.gameObject.activeSelf);
        Assert.Null(GameObject.Find("Pad(Clone)"));
        Run("release", "key Escape");
        Assert.Null(Program.Window());
        Assert.Equal(1, Time.timeScale);
        Run("key Escape", "click Wyjdz");
        Assert.Null(Program.Window());
        // Unity may run the menu's Update before the camera's Panel: the Escape that closes the
        // menu must not open a new one.
        Run("key Escape");
        // Updates run by hand in the order the comment above describes.
        Input.Press("Escape");
        Program.Window().GetComponent<MenuPodreczne>().Update();
        Camera.main.GetComponent<Panel>().Update();
        var okno = Program.Window();
        Run("key Escape", "click Wyjscie");
        Assert.Null(okno);
        Assert.True(Engine.quit);
    }
}
