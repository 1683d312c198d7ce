/*
 * Upgrade shop over six levels, stored as three-digit fields in one PlayerPrefs string. Start
 * loads the levels and adds the bag's value to the saved funds. Menu(i) selects an upgrade and
 * shows its level and cost. Akcja buys one level of the selected upgrade, so Menu must run first.
 * Zakoncz applies all levels to gracz, saves, and closes the window through Panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sklep : MonoBehaviour 
{
	public int[] koszt;
	public Text nazwa, lvl, cena, kup, fundusze;

	[HideInInspector]
	public int zarobek;
	
	public Gracz gracz;
	int id, q;
	string ulepszenia;

	public void Start ()
	{	
		gracz = (Gracz)GameObject.FindGameObjectWithTag("Player").transform.parent.GetComponent(typeof(Gracz));
	
		//ulepszenia
		if (PlayerPrefs.GetString("Ulepszenia").Length == 0)
		{
			// Six upgrades of three digits each.
			for(int i = 0; i < 6 * 3; i++)
			{
				ulepszenia += "0";
			}
		}
		else
			ulepszenia = PlayerPrefs.GetString("Ulepszenia");
		
		//zarobek
		zarobek = PlayerPrefs.GetInt("Zarobek");
		int wynik = 0;
		for(int i = 0; i < gracz.torbaIlosc; i++)
		   wynik += gracz.wartosc[gracz.torba[i]];
		zarobek += wynik;

		fundusze.text = "Funds: " + zarobek;

		if (gracz.turbo)
			gracz.turbo = false;
	}
	
	public void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
   			Zakoncz();
	}
	
	public void Menu(int i)
	{
		nazwa.text = ((Text)transform.GetChild(1 + i).GetComponent(typeof(Text))).text;
		q = i;

		//poziom
		id = int.Parse(ulepszenia.Substring(q * 3, 3));

		lvl.text = "Lvl: " + id;
		// Cost is koszt[q] * (2 + level), so koszt 50 at level 2 costs 200.
		cena.text = "Cost: " + (koszt[q] * 2  + koszt[q] * id);

		if (koszt[q] * 2 + koszt[q] * id <= zarobek)
		{	
			kup.enabled = true;
			cena.color = Color.white;
		}
		else
		{	
			kup.enabled = false;
			cena.color = Color.red;
		}
	}
	
	public void Akcja()
	{
		//cena
		zarobek -= koszt[q] * 2 + koszt[q] * id;
		fundusze.text = "Funds: " + zarobek;

		id++;
		string napis = "" + id;
		// Pads to three digits, turning 7 into "007", so the fields stay aligned.
		while(napis.Length < 3)
		{
			napis =  "0" + napis;
		}
		ulepszenia = ulepszenia.Remove(q * 3, 3);
		ulepszenia = ulepszenia.Insert(q * 3, napis);

		Menu(q);
	}
	
	public void Zakoncz()
	{
		// Each field maps to a stat: 0 sets tlen to 100 plus 40 per level, 1 sets bag size to 4
		// plus 2 per level, 2 lowers penetracja by 0.05 per level, 3 raises opadanie by 0.04, 4
		// gives turboCzas 3 per level, and 5 is iloscMin.
		gracz.tlen = 100 + int.Parse(ulepszenia.Substring(0 * 3, 3)) * 40;
		gracz.tlenIlosc = gracz.tlen;
		// The bag empties here because Start already counted its contents into zarobek.
		gracz.torbaIlosc = 0;
		gracz.torba = new int[4 + int.Parse(ulepszenia.Substring(1 * 3, 3)) * 2];
		gracz.penetracja = 1 - int.Parse(ulepszenia.Substring(2 * 3, 3)) * 0.05f;
		gracz.opadanie = 0.08f + int.Parse(ulepszenia.Substring(3 * 3, 3)) * 0.04f;
		
		gracz.turboCzas = int.Parse(ulepszenia.Substring(4 * 3, 3)) * 3;
		if(gracz.turboCzas > 0)
			gracz.panel.canvas.GetChild(0).Find("Turbo").gameObject.SetActive(true);

		gracz.iloscMin = int.Parse(ulepszenia.Substring(5 * 3, 3));
		if(gracz.iloscMin > 0)
			gracz.panel.canvas.GetChild(0).Find("Mina").gameObject.SetActive(true);
		
		gracz.PasekTorba();
		gracz.panel.Komunikat("Game Saved!");

		PlayerPrefs.SetString("Ulepszenia", ulepszenia);
		// The map string is saved only when it is longer than ten characters.
		if(gracz.ciag.Length > 10)
			PlayerPrefs.SetString("Mapa", gracz.ciag);
		PlayerPrefs.SetInt("Zarobek", zarobek);
		
		Panel panel = (Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel));
		panel.Wyjdz(gameObject);
	}

	public void Enter(Text tekst)
	{
		tekst.color = new Color32(0, 225, 0, 255);
	}
	
	public void Exit(Text tekst)
	{
		tekst.color = new Color32(255, 255, 255, 255);
	}
}
