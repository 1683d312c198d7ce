/*
 * Moves the digger from the left stick and adds its own falling speed when the stick is idle. It
 * turns the model toward the direction of travel and places the drill point on the dominant axis.
 * A or X starts Gracz's Mina or Turbo by name. All input is ignored while panel.blokada is set.
 */
using UnityEngine;
using System.Collections;

public class Joystick : MonoBehaviour
{
	bool obrocony;
	Rigidbody2D fizyka;
	Gracz gracz;
	float grawitacja;
	Transform wiertlo;

	public void Start()
	{
		fizyka = GetComponent<Rigidbody2D>();
		gracz = (Gracz)GetComponent(typeof(Gracz));
		wiertlo = transform.Find("Wiertlo");
	}
	public void FixedUpdate()
	{
		if (gracz.panel.blokada)
			return;
		Vector2 kierunek = new Vector2(Input.GetAxis("LewyX"), -Input.GetAxis("LewyY")) * 0.2f;
		// The 0.1 threshold applies after scaling by 0.2, so it is half of the raw stick travel.
		if (Mathf.Abs(kierunek.x) > 0.1f || Mathf.Abs(kierunek.y) > 0.1f)
		{
			// Any built-up fall is cancelled when the player steers.
			if (grawitacja < 0)
			{
				grawitacja = 0;
				fizyka.velocity = new Vector2(fizyka.velocity.x, 0);
			}
			fizyka.position += kierunek * 0.35f;
			if (Mathf.Abs(kierunek.x) > 0.1f)
			{
				if (obrocony && kierunek.x > 0)
					StartCoroutine(Obrot(false));
				else if (!obrocony && kierunek.x < 0)
					StartCoroutine(Obrot(true));
			}
			Kierunek(kierunek);
		}
		else
		{
			// Fall speed grows by opadanie/2 per step until it passes -50·opadanie.
			if (grawitacja > -gracz.opadanie * 50)
				grawitacja -= gracz.opadanie / 2;
			// There is no fall while ilosc is positive or while turbo has turned gravity off.
			if (gracz.ilosc > 0 || !gracz.grawitacja)
				grawitacja = 0;
			fizyka.velocity = new Vector2(fizyka.velocity.x, grawitacja);
		}
		fizyka.position = new Vector2(Mathf.Clamp(fizyka.position.x, 0, 49), Mathf.Clamp(fizyka.position.y, -254, 0));
	}
	public void Update()
	{
		if (gracz.panel.blokada)
			return;
		if (Input.GetButtonDown("A"))
			gracz.Petla("Mina");
		if (Input.GetButtonDown("X"))
			gracz.Petla("Turbo");
	}
	public IEnumerator Obrot(bool wynik)
	{
		int obrot = 0;
		obrocony = wynik;
		int liczba = 10;
		if (wynik)
		{
			obrot = 180;
			liczba = -10;
		}
		// 18 steps of 10° give a half turn, then the final angle is snapped exactly. A later call
		// with the opposite direction stops this loop stepping.
		for (int i = 0; i < 18; i++)
		{
			if (obrocony != wynik)
				break;
			Vector3 kat = gracz.model.eulerAngles;
			kat.y += liczba;
			gracz.model.eulerAngles = kat;
			yield return new WaitForSeconds(0.025f);
		}
		Vector3 koniec = gracz.model.eulerAngles;
		koniec.y = obrot;
		gracz.model.eulerAngles = koniec;
	}
	public void Kierunek(Vector2 kierunek)
	{
		// When both axes are equal, the drill points down.
		if (Mathf.Abs(kierunek.x) > Mathf.Abs(kierunek.y))
		{
			if (kierunek.x > 0)
				wiertlo.localPosition = new Vector2(0.5f, 0);
			else
				wiertlo.localPosition = new Vector2(-0.5f, 0);
		}
		else
			wiertlo.localPosition = new Vector2(0, -0.5f);
	}
}
