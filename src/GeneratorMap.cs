/*
 * Builds a 250-row by 50-column tile map from the prefabs in pole while a loading window from
 * Panel is shown. If the PlayerPrefs key "Mapa" is empty, it generates the map; otherwise it
 * rebuilds the map from that saved string. Generation groups prefabs by the first three letters of
 * their names, then fills horizontal bands with one group each. It then pushes wedges of each band
 * into the next and scatters irregular veins, some of them empty. Each cell is saved as a
 * two-digit prefab index, or 99 for empty, so the saved string reproduces the same layout.
 */
using System.Collections;
using UnityEngine;

public class GeneratorMap : MonoBehaviour
{
    public GameObject[] pole;
    /// <summary>
    /// Number of prefabs in each name group; generation rebuilds it, and Losowanie uses it as the
    /// variant count.
    /// </summary>
    public int[] granica;
    public GameObject gracz;
    public GameObject ladowanie;
    public GameObject sklep;
    /// <summary>
    /// Scratch state shared with Losowanie: id[0] must hold the current group before each call, and
    /// id[1] receives the chosen variant.
    /// </summary>
    private int[] id;

    public IEnumerator Start()
    {
        int q = 0;
        int x = 0;
        int wiersz = 0;
        Time.timeScale = 1f;
        Camera.main.aspect = 16f / 9f;
        yield return new WaitForEndOfFrame();
        int wysokosc = 250;
        int szerokosc = 50;
        // An empty value means no map is saved yet, which selects generation below.
        string ciag = PlayerPrefs.GetString("Mapa");
        ((Gracz)gracz.GetComponent(typeof(Gracz))).szerokosc = szerokosc;
        // The shop window gets one frame before Zakoncz runs on it; the loading window then
        // replaces it as ekran, which Wyjdz closes at the end.
        GameObject ekran = ((Panel)GetComponent(typeof(Panel))).NoweOkno(sklep);
        yield return new WaitForEndOfFrame();
        ((Sklep)ekran.GetComponent(typeof(Sklep))).Zakoncz();
        ekran = ((Panel)GetComponent(typeof(Panel))).NoweOkno(ladowanie);
        Destroy(((Panel)GetComponent(typeof(Panel))).canvas.Find("Image").gameObject);
        if (ciag.Length <= 0)
        {
            string kod = string.Empty;
            id = new int[2];
            GameObject[,] tablica = new GameObject[7, 14];
            granica = new int[7];
            // Expects prefabs sharing a three-letter prefix to be contiguous in pole; each new
            // prefix starts the next group, and tablica bounds allow 7 groups of 14.
            for (int i = 0; i < pole.Length; i++)
            {
                GameObject obiekt = pole[i];
                if (kod.Length > 0 && obiekt.name.Substring(0, 3) != kod)
                {
                    id[0]++;
                    id[1] = 0;
                }
                kod = obiekt.name.Substring(0, 3);
                tablica[id[0], id[1]] = obiekt;
                id[1]++;
                granica[id[0]]++;
            }
            Vector2[] mapa = new Vector2[wysokosc * szerokosc];
            id = new int[2];
            int[] nazwa = new int[7];
            // Each group's first index in pole, as a running sum: granica {2,3,...} gives nazwa
            // {0,2,5,...}.
            for (int i = 0; i < nazwa.Length; i++)
                if (i != 0)
                    nazwa[i] = granica[i - 1] + nazwa[i - 1];
            // A row takes the first group whose limit exceeds it: rows 0-9 group 0, 10-79 group 1,
            // 80-159 group 3, 160-199 group 4, 200-248 group 5, row 249 group 6. Group 2 is never
            // chosen because its limit equals group 1's.
            int[] warunek = new int[7];
            warunek[0] = 10;
            warunek[1] = 80;
            warunek[2] = 80;
            warunek[3] = 160;
            warunek[4] = 200;
            warunek[5] = 249;
            warunek[6] = wysokosc;
            for (wiersz = 0; wiersz < wysokosc; wiersz++)
            {
                for (int i = 0; i < warunek.Length; i++)
                    if (wiersz < warunek[i])
                    {
                        id[0] = i;
                        break;
                    }
                for (q = 0; q < szerokosc; q++)
                {
                    // A group with one prefab skips Losowanie and uses variant 0.
                    if (granica[id[0]] > 1)
                        id[1] = Losowanie();
                    else
                        id[1] = 0;
                    mapa[wiersz * szerokosc + q] = new Vector2(id[0], id[1]);
                }
            }
            q = 0;
            int stareQ = 0;
            int p;
            // Stamps wedges of group q at the first row of the following band for q from 0 to 4.
            // After each wedge there is a 5% chance to move on, so a boundary gets about 20 wedges
            // on average. The first test passes only when q rises onto a limit equal to the
            // previous one, which steps past group 2.
            while (q < warunek.Length - 2)
                if (wiersz == warunek[q] && stareQ != q)
                    q++;
                else
                {
                    wiersz = warunek[q];
                    x = Random.Range(0, szerokosc);
                    int stareP = Random.Range(3, 10);
                    p = stareP;
                    while (p >= 0)
                    {
                        if (x + p >= 0 && x + p < szerokosc)
                        {
                            id[0] = q;
                            mapa[wiersz * szerokosc + x + p] = new Vector2(q, Losowanie());
                            // Row wiersz+j covers offsets j through stareP-j, so the wedge narrows
                            // downward; with stareP 6 the rows span offsets 0-6, 1-5, 2-4 and 3.
                            for (int j = 1; j < 5; j++)
                                if (stareP - j >= p && p >= j)
                                    mapa[(wiersz + j) * szerokosc + x + p] = new Vector2(q, Losowanie());
                        }
                        p--;
                    }
                    stareQ = q;
                    if (Random.value > 0.95f)
                        q++;
                }
            // The row step of 0 to 4 can be 0, which repeats a row. Above row 10 veins are empty
            // (-1, saved as 99); lower rows use groups 2, 1, 3 and 4, so each band is cut by
            // another group.
            for (wiersz = 5; wiersz < wysokosc - 10; wiersz += Random.Range(0, 5))
            {
                if (wiersz < warunek[0])
                    id[0] = -1;
                else if (wiersz < warunek[1])
                    id[0] = 2;
                else if (wiersz < warunek[3])
                    id[0] = 1;
                else if (wiersz < warunek[4])
                    id[0] = 3;
                else if (wiersz < warunek[5])
                    id[0] = 4;
                int dol = 0;
                int gora = 0;
                x = Random.Range(0, szerokosc);
                int stareP = Random.Range(3, 10);
                p = stareP;
                while (p >= 0)
                {
                    if (x + p >= 0 && x + p < szerokosc)
                    {
                        if (id[0] >= 0)
                            mapa[wiersz * szerokosc + x + p] = new Vector2(id[0], Losowanie());
                        else
                            mapa[wiersz * szerokosc + x + p] = new Vector2(id[0], 0f);
                        // dol and gora random-walk by -2 to 2 per column within 0 to 4, giving the
                        // vein a ragged thickness below and above its row.
                        dol = Mathf.Clamp(dol + Random.Range(-2, 3), 0, 4);
                        q = dol;
                        while (q > 0)
                        {
                            if (id[0] >= 0)
                                mapa[(wiersz + q) * szerokosc + x + p] = new Vector2(id[0], Losowanie());
                            else
                                mapa[(wiersz + q) * szerokosc + x + p] = new Vector2(id[0], 0f);
                            q--;
                        }
                        gora = Mathf.Clamp(gora + Random.Range(-2, 3), 0, 4);
                        q = gora;
                        while (q > 0)
                        {
                            if (id[0] >= 0)
                                mapa[(wiersz - q) * szerokosc + x + p] = new Vector2(id[0], Losowanie());
                            else
                                mapa[(wiersz - q) * szerokosc + x + p] = new Vector2(id[0], 0f);
                            q--;
                        }
                    }
                    p--;
                }
            }
            ciag = string.Empty;
            for (wiersz = 0; wiersz < wysokosc; wiersz++)
            {
                for (q = 0; q < szerokosc; q++)
                {
                    Vector2 wartosc = mapa[wiersz * szerokosc + q];
                    if (wartosc.x >= 0f)
                    {
                        // The code is nazwa[group] plus variant, padded to two digits; group 1,
                        // variant 3, with nazwa[1]=2 gives "05", and that index also picks the
                        // prefab.
                        string tekst = (nazwa[(int)wartosc.x] + wartosc.y).ToString();
                        if (tekst.Length < 2)
                            tekst = "0" + tekst;
                        ciag += tekst;
                        // Row r goes to y = -r-5, matching the loader, whose wiersz counts down
                        // from 0.
                        GameObject obiekt = (GameObject)Instantiate(pole[(int)(nazwa[(int)wartosc.x] + wartosc.y)], new Vector2(q, -wiersz - 5), Quaternion.Euler(0f, 0f, 180f));
                        obiekt.name = tekst + obiekt.name;
                    }
                    else
                        ciag += "99";
                }
                // Yielding every fifth row spreads instantiation over frames.
                if (wiersz % 5 == 0)
                    yield return new WaitForEndOfFrame();
            }
            PlayerPrefs.SetString("Mapa", ciag);
        }
        else
        {
            // Two characters per cell; x counts columns, and every 50 cells moves down one row.
            for (q = 0; q < ciag.Length; q += 2)
            {
                if (x != 0 && x % szerokosc == 0)
                {
                    x = 0;
                    wiersz--;
                    if (wiersz % 5 == 0)
                        yield return new WaitForEndOfFrame();
                }
                int wynik = int.Parse(ciag.Substring(q, 2));
                if (wynik != 99)
                {
                    GameObject obiekt = (GameObject)Instantiate(pole[wynik], new Vector2(x, wiersz - 5), Quaternion.Euler(0f, 0f, 180f));
                    obiekt.name = ciag.Substring(q, 2) + obiekt.name;
                }
                x++;
            }
        }
        ((Gracz)gracz.GetComponent(typeof(Gracz))).ciag = ciag;
        gracz.SetActive(true);
        ((Panel)GetComponent(typeof(Panel))).Wyjdz(ekran);
    }

    /// <summary>
    /// Stores a variant below granica[id[0]] in id[1] and returns it. The body always runs once
    /// because szansa starts at 10. A nonzero pick is reset to 0 with probability 0.4 + 0.1 times
    /// the group. The pick is redrawn if either of two random values is under index/(count-1) -
    /// 0.2, so 0 is kept at once and high variants rarely survive. With 5 variants, variant 2 gives
    /// 0.3, about a 51% chance of redrawing.
    /// </summary>
    public int Losowanie()
    {
        float szansa;
        for (szansa = 10f; Random.value < szansa || Random.value < szansa; szansa = id[1] / (granica[id[0]] - 1f) - 0.2f)
        {
            id[1] = Random.Range(0, granica[id[0]]);
            if (id[1] != 0 && Random.value > 0.6f - id[0] * 0.1f)
                id[1] = 0;
        }
        return id[1];
    }
}
