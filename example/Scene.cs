// The scene that Unity's editor would hold, built in code for the stand-in in stubs/. Missing art
// is a blank placeholder: names, colliders and Texts only.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds every object that the game's scripts look up by name, tag or field. Engine.Load runs
    /// Build, and each level reload runs it again, so the static gamepad flag carries over between
    /// loads.
    /// </summary>
    public static class Scene
    {
        /// <summary>Joystick (gamepad) instead of Virtual (touch) on the machine.</summary>
        public static bool gamepad;

        /// <summary>
        /// SetParent keeps the world position, and a new object sits at the origin, so a child
        /// starts with a local position of zero. Passing RectTransform among the types makes the
        /// object's transform a RectTransform.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, params Type[] types)
        {
            var g = new GameObject(name, types);
            g.transform.SetParent(parent);
            return g;
        }

        static Text Tekst(string name, Transform parent, string text = "")
        {
            var t = Obj(name, parent, typeof(RectTransform)).AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// Each entry is "Name=Text". The part before the first '=' names a child Text, and the
        /// part after the last '=' becomes its text. So "nazwa=" gives an empty Text, and an entry
        /// with no '=' uses the same string for both.
        /// </summary>
        static GameObject Okno(string name, string[] teksty)
        {
            var okno = Obj(name, null, typeof(RectTransform));
            foreach (var t in teksty)
                Tekst(t.Split('=')[0], okno.transform, t.Split('=')[^1]);
            return okno;
        }

        public static void Build()
        {
            var kamera = Obj("Main Camera");
            kamera.tag = "MainCamera";
            kamera.AddComponent<Camera>();
            var panel = kamera.AddComponent<Panel>();
            var generator = kamera.AddComponent<GeneratorMap>();

            var canvas = Obj("Canvas", null, typeof(RectTransform)).transform;
            var hud = Obj("HUD", canvas, typeof(RectTransform)).transform;
            // Turbo and Mina start inactive, and GameObject.Find skips inactive objects. The
            // start's HUD click therefore ignores them, and its screen text leaves them out until
            // they are set active.
            Tekst("Turbo", hud, "Turbo").gameObject.SetActive(false);
            Tekst("Mina", hud, "Mine").gameObject.SetActive(false);
            Tekst("Glebokosc", hud);
            ((RectTransform)Obj("Torba", hud, typeof(RectTransform)).transform).sizeDelta = new Vector2(600, 30);
            Obj("Image", canvas, typeof(RectTransform));
            panel.komunikat = Tekst("Komunikat", canvas);
            var menu = Okno("MenuPodreczne", new[] { "Pauza=Paused", "Wroc=Resume", "Wyjscie=Quit" });
            menu.AddComponent<MenuPodreczne>();
            // Engine.Prefab takes the menu and its Texts out of the scene list. Find and the frame
            // loop skip them until an Instantiate copy, named with "(Clone)", is added.
            panel.menuPodreczne = Engine.Prefab(menu);

            var sklep = Okno("Sklep", new[] { "Tytul=Shop", "Menu0=Oxygen", "Menu1=Cargo", "Menu2=Drill", "Menu3=Engine",
                "Menu4=Turbo", "Menu5=Mines", "nazwa=", "lvl=", "cena=", "kup=Buy", "fundusze=" });
            var s = sklep.AddComponent<Sklep>();
            s.koszt = new[] { 20, 20, 30, 30, 40, 50 };
            // These indices follow the order of the Okno entries above, where nazwa is the eighth
            // child. Reordering that array points every one of these fields at the wrong Text.
            s.nazwa = sklep.transform.GetChild(7).GetComponent<Text>();
            s.lvl = sklep.transform.GetChild(8).GetComponent<Text>();
            s.cena = sklep.transform.GetChild(9).GetComponent<Text>();
            s.kup = sklep.transform.GetChild(10).GetComponent<Text>();
            s.fundusze = sklep.transform.GetChild(11).GetComponent<Text>();
            Engine.Prefab(sklep);

            Obj("Tlo").AddComponent<Renderer>();

            // The machine, a little above row 0 (y = -5) and below the shop's line (y = -0.25).
            var maszyna = Obj("Gracz");
            var gracz = maszyna.AddComponent<Gracz>();
            maszyna.AddComponent<Rigidbody2D>();
            maszyna.AddComponent<AudioSource>();
            var model = Obj("Model", maszyna.transform);
            model.AddComponent<Animation>();
            var podloze = Obj("Podloze", maszyna.transform);
            podloze.transform.localPosition = new Vector2(0, -0.3f);
            podloze.AddComponent<Podloze>();
            podloze.AddComponent<AudioSource>();
            podloze.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.5f);
            var wiertlo = Obj("Wiertlo", maszyna.transform);
            wiertlo.transform.localPosition = new Vector2(0, -0.5f);
            // Because this collider is a trigger, each contact of the drill sends OnTrigger…2D
            // messages carrying the other Collider2D, not OnCollision…2D.
            var trigger = wiertlo.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.size = new Vector2(0.3f, 0.3f);
            // The parts carry the Player tag, and the body itself has no collider. The start's map
            // shows only Untagged objects with a collider, so it leaves out the machine's own
            // parts.
            model.tag = podloze.tag = wiertlo.tag = "Player";
            // Set after the parts are attached, so their local offsets stay fixed and their world
            // positions follow the parent.
            maszyna.transform.position = new Vector2(25, -3.5f);

            gracz.kamera = kamera.transform;
            gracz.czas = new[] { 0.5f, 0.8f, 1.5f, 1f, 1.5f, 2f, 10f };
            gracz.kawalek = new[] { Engine.Prefab(Obj("Odpadek0")), Engine.Prefab(Obj("Odpadek1")) };
            gracz.mina = Engine.Prefab(Obj("Mina"));
            gracz.wybuch = new[] { Engine.Prefab(Obj("Wybuch0")), Engine.Prefab(Obj("Wybuch1")) };
            if (gamepad)
                maszyna.AddComponent<Joystick>();
            else
            {
                var pad = Obj("Pad", null, typeof(RectTransform));
                Obj("Baza", pad.transform, typeof(RectTransform)).AddComponent<Pad>();
                Obj("Galka", pad.transform, typeof(RectTransform));
                maszyna.AddComponent<Virtual>().pad = Engine.Prefab(pad);
            }

            // 28 tiles in 7 groups of a shared three-letter prefix, one group per tier of Gracz.Czas;
            // each group's first is common ground (worth 0), the rest ore.
            string[] grupy = { "Trawa", "Ziemia", "Kamien", "Skala", "Glina", "Magma", "Dno" };
            // The counts add up to 28 (2+4+1+14+3+3+1), the length of pole and wartosc. Changing a
            // count without the array sizes either overruns the arrays or leaves null tiles.
            int[] ile = { 2, 4, 1, 14, 3, 3, 1 };
            var pole = new GameObject[28];
            gracz.wartosc = new int[28];
            for (int g = 0, id = 0; g < grupy.Length; g++)
                for (int i = 0; i < ile[g]; i++, id++)
                {
                    pole[id] = Obj(grupy[g] + i);
                    pole[id].AddComponent<BoxCollider2D>();
                    Engine.Prefab(pole[id]);
                    // The id keeps counting across groups: Trawa takes ids 0 and 1, and Ziemia
                    // starts at 2. So Ziemia0 is worth 0, and Ziemia1, with id 3, is worth 15.
                    gracz.wartosc[id] = i == 0 ? 0 : 5 * id;
                }
            generator.pole = pole;
            generator.gracz = maszyna;
            generator.ladowanie = Engine.Prefab(Okno("Ladowanie", new[] { "Tekst=Loading..." }));
            generator.sklep = sklep;

            var kontrola = Obj("Kontrola").AddComponent<Kontrola>();
            kontrola.port = Engine.Prefab(Obj("Port"));
            kontrola.sklep = sklep;
            // This Port is a child of Kontrola. The Port template above was taken out of the scene
            // by Prefab, so GameObject.Find("Port") reaches this one.
            Obj("Port", kontrola.transform).transform.position = new Vector2(26, 0);
        }
    }
}
