// The start: builds the scene, runs the stand-in's frames and turns typed commands, one a line,
// into input. Commands: touch X Y | release | key Escape | button A|X | axis LewyX|LewyY V |
// click Turbo|Mina (HUD) | click METHOD [ARG] (the open window: Menu 2, Akcja, Zakoncz, Wyjdz,
// Wyjscie, Enter NAME, Exit NAME) | wait SECONDS. Each runs at least one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scene.gamepad = args.Contains("--gamepad");
            Engine.Load(Scene.Build);
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null)
            {
                Run(line);
                Console.WriteLine(Show());
            }
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public static void Run(string line)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float seconds = Engine.Step;
            switch (w.FirstOrDefault())
            {
                case "touch": Input.Hold(new Vector2(F(w[1]), F(w[2]))); break;
                case "release": Input.Release(); break;
                case "key": case "button": Input.Press(w[1]); break;
                case "axis": Input.SetAxis(w[1], F(w[2])); break;
                case "click": Click(w); break;
                case "wait": seconds = F(w[1]); break;
                default: Console.WriteLine("unknown command: " + line); return;
            }
            for (float t = 0; t < seconds - 1e-4f && !Engine.quit; t += Engine.Step)
                Engine.Frame();
        }

        static Transform Canvas => GameObject.Find("Canvas").transform;

        public static GameObject Window()
        {
            var last = Canvas.GetChild(Canvas.childCount - 1).gameObject;
            return last.name.EndsWith("(Clone)") ? last : null;
        }

        static void Click(string[] w)
        {
            if (w[1] == "Turbo" || w[1] == "Mina")
            {
                // A HUD button: only a shown one can be pressed.
                if (GameObject.Find(w[1]))
                    GameObject.Find("Gracz").GetComponent<Gracz>().Petla(w[1]);
                return;
            }
            var okno = Window();
            var skrypt = okno?.GetComponent<MonoBehaviour>();
            var m = skrypt?.GetType().GetMethod(w[1]);
            // A disabled Text can't be clicked: the shop's buy button is its "kup" Text.
            if (m == null || skrypt is Sklep sklep && w[1] == "Akcja" && !sklep.kup.enabled)
                return;
            var args = m.GetParameters().Select(p => p.ParameterType == typeof(int) ? int.Parse(w[2])
                : p.ParameterType == typeof(Text) ? okno.transform.Find(w[2]).GetComponent<Text>() : (object)okno);
            m.Invoke(skrypt, BindingFlags.DoNotWrapExceptions, null, args.ToArray(), null);
        }

        /// <summary>What the screen shows, as text.</summary>
        public static string Show()
        {
            var gracz = GameObject.Find("Gracz").transform;
            var torba = (RectTransform)Canvas.GetChild(0).Find("Torba");
            var ekran = $"machine {gracz.position}  window {Window()?.name ?? "-"}  cargo bar {torba.sizeDelta.x:0}\n";
            ekran += string.Join(" | ", Texts(Canvas)) + "\n";
            var pola = Engine.Objects.Where(o => o.tag == "Untagged" && o.GetComponent<Collider2D>())
                .ToDictionary(o => (Mathf.Round(o.transform.position.x), Mathf.Round(o.transform.position.y)), o => o.name[..2]);
            float x0 = Mathf.Round(gracz.position.x), y0 = Mathf.Round(gracz.position.y);
            for (float y = y0 + 1; y >= y0 - 3; y--)
            {
                for (float x = x0 - 4; x <= x0 + 4; x++)
                    ekran += x == x0 && y == y0 ? "[]" : pola.GetValueOrDefault((x, y), " .");
                ekran += "\n";
            }
            return ekran;
        }

        static string[] Texts(Transform t) => !t.gameObject.activeSelf ? new string[0]
            : Enumerable.Range(0, t.childCount).SelectMany(i => Texts(t.GetChild(i)))
                .Prepend(t.GetComponent<Text>() is Text x && x.enabled && x.text != "" ? t.gameObject.name + ": " + x.text : null)
                .Where(s => s != null).ToArray();
    }
}
