// Drives the scene that the start builds, through the stand-in's frames and the start's typed
// commands, as a player would. The stand-in's state is global, so tests run one at a time.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Gra : IDisposable
{
    protected Gra()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Scene.gamepad = Engine.quit = false;
        Input.Release();
        Input.SetAxis("LewyX", 0);
    }

    public void Dispose() => File.Delete(PlayerPrefs.path);

    /// <summary>A saved map of one tile code, with some cells (column, row) set apart.</summary>
    protected static string Mapa(string kod, params (int x, int y, string kod)[] pola)
    {
        var mapa = Enumerable.Repeat(kod, 250 * 50).ToArray();
        foreach (var p in pola)
            mapa[p.y * 50 + p.x] = p.kod;
        return string.Concat(mapa);
    }

    /// <summary>Starts the game on a saved state and waits for the map to load.</summary>
    protected static Gracz Graj(string mapa = null, string ulepszenia = null, int zarobek = 0)
    {
        if (mapa != null)
            PlayerPrefs.SetString("Mapa", mapa);
        if (ulepszenia != null)
            PlayerPrefs.SetString("Ulepszenia", ulepszenia);
        PlayerPrefs.SetInt("Zarobek", zarobek);
        Engine.Load(Scene.Build);
        Run("wait 1.2");
        Assert.Null(Program.Window());
        return GameObject.Find("Gracz").GetComponent<Gracz>();
    }

    protected static void Run(params string[] komendy)
    {
        foreach (var k in komendy)
            Program.Run(k);
    }

    protected static void DoSklepu() => Run("touch 300 300", "touch 300 420", "wait 1.5", "release");

    protected static GameObject Pole(int x, int y) => Tiles().FirstOrDefault(o => o.transform.position.x == x && o.transform.position.y == -5 - y);
    protected static GameObject[] Tiles() => Engine.Objects.Where(o => o.tag == "Untagged" && o.GetComponent<Collider2D>()).ToArray();
    protected static Transform Hud => GameObject.Find("Canvas").transform.GetChild(0);
    protected static string Komunikat => GameObject.Find("Komunikat").GetComponent<Text>().text;
    protected static string Tekst(string nazwa) => GameObject.Find(nazwa).GetComponent<Text>().text;
}
