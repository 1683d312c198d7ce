/*
 * Drives the digger: it follows the camera and background, digs blocks it touches, and fills the
 * cargo bag. It also handles mines, turbo and the depth readout. A trigger on an untagged collider
 * records the block in surowiec, and Kop runs at once if spr is set, or later through ZacznijKop.
 * Kop and Mina both write "99" into the two-character cell of ciag for each block they remove.
 * Joystick reads ilosc, grawitacja, opadanie and model, and starts Mina or Turbo by name through
 * Petla.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Gracz : MonoBehaviour
{
	public float[] czas;
	public int[] wartosc;
	public GameObject[] kawalek;
	public GameObject mina;
	public GameObject[] wybuch;
	public Transform kamera;
	[HideInInspector]
	public int iloscMin;
	[HideInInspector]
	public float opadanie;
	[HideInInspector]
	public float penetracja;
	[HideInInspector]
	public float tlen;
	[HideInInspector]
	public float tlenIlosc;
	[HideInInspector]
	public int[] torba;
	[HideInInspector]
	public int torbaIlosc;
	[HideInInspector]
	public bool turbo;
	[HideInInspector]
	public float turboCzas;
	[HideInInspector]
	public string ciag;
	[HideInInspector]
	public bool grawitacja;
	[HideInInspector]
	public int ilosc;
	[HideInInspector]
	public Transform model;
	[HideInInspector]
	public bool spr;
	[HideInInspector]
	public int szerokosc;
	Animation animacja;
	[HideInInspector]
	public Panel panel;
	Podloze podloze;
	GameObject surowiec;
	List<GameObject> surowce = new List<GameObject>();
	Renderer tlo;
	RectTransform torbaPasek;

	public void Start()
	{
		panel = (Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel));
		animacja = (Animation)GetComponentInChildren(typeof(Animation));
		model = animacja.transform;
		podloze = (Podloze)GetComponentInChildren(typeof(Podloze));
		tlo = GameObject.Find("Tlo").GetComponent<Renderer>();
		torbaPasek = (RectTransform)panel.canvas.GetChild(0).Find("Torba");
		grawitacja = true;
		StartCoroutine(Glebokosc());
	}
	public void LateUpdate()
	{
		Vector3 pozycja = transform.position;
		// The camera sits 3 units above the digger, held inside the level bounds; at y = -10 it
		// goes to y = -7.
		kamera.position = new Vector3(Mathf.Clamp(pozycja.x, 3.1f, 45.9f), Mathf.Clamp(pozycja.y + 3, -252, 3), -10);
		// Scrolls the background with depth: at y = -51 the offset is 0.97 - 0.2 = 0.77.
		tlo.material.SetTextureOffset("_MainTex", new Vector2(0, 0.97f + pozycja.y / 255));
	}
	public void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Untagged")
		{
			surowiec = other.gameObject;
			
			if (spr)
				StartCoroutine(Kop(surowiec));
		}
	}
	public void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Untagged" && other.gameObject == surowiec)
			surowiec = null;
	}
	public IEnumerator Kop(GameObject obiekt)
	{
		int liczba = 0;
		if (!animacja["Szkielet|drill"].enabled)
			animacja.Play("Szkielet|drill");
		// The block type comes from the first two characters of the object's name.
		int id = int.Parse(surowiec.name.Substring(0, 2));
		if (id > 6)
			liczba = 1;
		// Each 0.1 s tick throws one chip, so the dig lasts czas[band] × penetracja seconds.
		float i = czas[Czas(id)] * penetracja;
		while (i >= 0)
		{
			yield return new WaitForSeconds(0.1f);
			// Stops if the digger has touched a different block or spr was cleared.
			if (surowiec != obiekt || !spr)
			{
				animacja.Stop();
				yield break;
			}
			if (!animacja["Szkielet|drill"].enabled)
				animacja.Play("Szkielet|drill");
			StartCoroutine(Odpadek(liczba));
			i -= 0.1f;
		}
		Vector3 pozycja = surowiec.transform.position;
		Destroy(surowiec);
		// When the third child sits below the digger's origin, the dig ends the spr gate and
		// lowers ilosc.
		if (transform.GetChild(2).localPosition.y < 0)
		{
			ilosc--;
			spr = false;
		}
		// Only types with a positive value go into the bag, and only while there is room.
		if (wartosc[id] > 0 && torbaIlosc < torba.Length)
		{
			torba[torbaIlosc++] = id;
			PasekTorba();
		}
		else if (torbaIlosc == torba.Length)
			panel.Komunikat("Full Cargo");
		// The map string holds two characters per cell, row by row, with rows starting at y = -5.
		// For x = 3, y = -7 and szerokosc = 50 this gives (3 + 2·50)·2 = 206.
		float miejsce = (pozycja.x + (-pozycja.y - 5) * szerokosc) * 2;
		ciag = ciag.Remove((int)miejsce, 2);
		ciag = ciag.Insert((int)miejsce, "99");
		animacja.Stop();
	}
	public void ZacznijKop()
	{
		if (surowiec)
			StartCoroutine(Kop(surowiec));
	}
	public void Petla(string nazwa)
	{
		StartCoroutine(nazwa);
	}
	public IEnumerator Mina()
	{
		if (iloscMin <= 0)
			yield break;
		--iloscMin;
		if (iloscMin <= 0)
			panel.canvas.GetChild(0).Find("Mina").gameObject.SetActive(false);
		// The mine is dropped half a unit below the digger.
		Transform obiekt = ((GameObject)Instantiate(mina, transform.position - (Vector3)new Vector2(0, 0.5f), Quaternion.identity)).transform;
		panel.Komunikat("Run Away!");
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(3);
		Vector3 pozycja = obiekt.position;
		Destroy(obiekt.gameObject);
		obiekt = ((GameObject)Instantiate(wybuch[Random.Range(0, 2)], pozycja - new Vector3(0, 0, 1.2f), Quaternion.Euler(0, 0, Random.Range(0, 360)))).transform;
		// The blast grows 0.06 per step over 20 steps, so the search radius below is the prefab's
		// starting scale plus 1.2.
		for (int i = 0; i < 20; i++)
		{
			obiekt.localScale += (Vector3)new Vector2(0.06f, 0.06f);
			yield return new WaitForSeconds(0.025f);
		}
		Collider2D[] rzuty = Physics2D.OverlapCircleAll(pozycja, obiekt.localScale.x);
		foreach (Collider2D rzut in rzuty)
		{
			if (rzut.tag == "Untagged")
			{
				// Marks the blasted cell "99" in ciag, as Kop does, so a saved map keeps it dug out.
				float miejsce = (rzut.transform.position.x + (-rzut.transform.position.y - 5) * szerokosc) * 2;
				ciag = ciag.Remove((int)miejsce, 2).Insert((int)miejsce, "99");
				Destroy(rzut.gameObject);
			}
			else if (rzut.tag == "Player")
			{
				// The digger inside the blast reloads scene 0.
				Application.LoadLevel(0);
				yield break;
			}
		}
		Destroy(obiekt.gameObject);
	}
	public IEnumerator Turbo()
	{
		GameObject obiekt = panel.canvas.GetChild(0).Find("Turbo").gameObject;
		// The active Turbo icon marks that turbo is still available, and using it hides the icon.
		if (!obiekt.activeSelf)
			yield break;
		obiekt.SetActive(false);
		turbo = true;
		grawitacja = false;
		podloze.GetComponent<AudioSource>().Play();
		float i = turboCzas;
		// The digger climbs 0.25 units every 0.025 s, about 10 units per second. Clearing turbo
		// stops the climb early.
		while (i >= 0)
		{
			Vector2 pozycja = GetComponent<Rigidbody2D>().position;
			pozycja.y += 0.25f;
			GetComponent<Rigidbody2D>().position = pozycja;
			if (!turbo)
				break;
			yield return new WaitForSeconds(0.025f);
			i -= 0.025f;
		}
		turbo = false;
		grawitacja = true;
	}
	public IEnumerator Odpadek(int id)
	{
		int mnoznik;
		// Chips fly opposite to the way the model faces.
		if (model.eulerAngles.y == 0)
			mnoznik = -1;
		else
			mnoznik = 1;
		float losowa = Random.Range(0.049f, 0.079f);
		// The horizontal and vertical speeds always add up to 0.08 per step. The vertical sign is
		// random.
		Vector2 kierunek = new Vector2(losowa * mnoznik, (0.08f - losowa) * Losowa());
		Transform obiekt = ((GameObject)Instantiate(kawalek[id], transform.position + new Vector3(-0.33f * mnoznik, 0, -1.2f), Quaternion.Euler(0, 0, Random.Range(0, 360)))).transform;
		for (int i = 0; i < 60; i++)
		{
			obiekt.position += (Vector3)kierunek;
			yield return new WaitForSeconds(0.025f);
		}
		Destroy(obiekt.gameObject);
	}
	public IEnumerator Glebokosc()
	{
		Text tekst = (Text)panel.canvas.GetChild(0).Find("Glebokosc").GetComponent(typeof(Text));
		while (true)
		{
			// Depth is shown at ten metres per unit: y = -12.34 shows "123m".
			tekst.text = Mathf.Round(transform.position.y * -10) + "m";
			yield return new WaitForSeconds(0.025f);
		}
	}
	public void PasekTorba()
	{
		// The bar is 600 wide at full cargo. Its centre shifts so the left edge stays at -635:
		// with 4 of 10 the width is 240 and x is -515.
		float i = torbaIlosc * 1f / torba.Length * 600;
		torbaPasek.sizeDelta = new Vector2(i, torbaPasek.sizeDelta.y);
		float x = -335 - (600 - i) / 2;
		torbaPasek.localPosition = new Vector3(x, torbaPasek.localPosition.y, torbaPasek.localPosition.z);
	}
	public int Losowa()
	{
		return Random.value <= 0.5 ? 1 : -1;
	}
	public int Czas(int id)
	{
		// Maps a block type to a czas band: below 2 gives 0, 2–5 gives 1, 6 gives 2, 7–20 gives 3,
		// 21–23 gives 4, 24–26 gives 5, and 27 or more gives 6. For example, id 8 gives 3.
		return id >= 2 ? id >= 6 ? id >= 7 ? id >= 21 ? id >= 24 ? id >= 27 ? 6 : 5 : 4 : 3 : 2 : 1 : 0;
	}
}
