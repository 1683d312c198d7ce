/*
 * Polls the player's height every 0.1 s. Near the surface it opens the shop window once until the
 * player goes below -3. Between -0.25 and -5 it spawns the port again if it is hidden. Deeper down
 * it destroys the port. While the port is shown, Sledz keeps its first child at a third of the
 * player's height.
 */
using UnityEngine;
using System.Collections;

public class Kontrola : MonoBehaviour
{
	public GameObject port;
	public GameObject sklep;
	Transform gracz;
	bool schowany;
	bool spr;

	public void Start()
	{
		gracz = GameObject.FindGameObjectWithTag("Player").transform;
		StartCoroutine(Sledz());
		StartCoroutine(Spr());
	}
	public IEnumerator Spr()
	{
		// The loop ends once the player object is destroyed.
		while (gracz)
		{
			Vector3 pozycja = gracz.position;
			if (pozycja.y > -0.25f)
			{
				if (!spr)
				{
					((Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel))).NoweOkno(sklep);
					StartCoroutine(Test());
				}
			}
			else if (pozycja.y > -5)
			{
				if (schowany)
				{
					Odkryj();
					StartCoroutine(Sledz());
				}
			}
			else if (!schowany)
				Ukryj();
			yield return new WaitForSeconds(0.1f);
		}
	}
	public IEnumerator Test()
	{
		spr = true;
		while (gracz.position.y > -3)
			yield return new WaitForSeconds(0.1f);
		spr = false;
	}
	public void Odkryj()
	{
		schowany = false;
		// The new port is placed one unit to the right of the player at y = 0 and parented here,
		// so it becomes the child that Sledz and Ukryj use.
		Transform miejsce = ((GameObject)Instantiate(port, new Vector2(gracz.position.x + 1, 0), Quaternion.identity)).transform;
		miejsce.parent = transform;
	}
	public IEnumerator Sledz()
	{
		Transform dziecko = transform.GetChild(0);
		while (!schowany)
		{
			Vector3 pozycja = dziecko.position;
			pozycja.y = gracz.position.y / 3;
			dziecko.position = pozycja;
			yield return new WaitForEndOfFrame();
		}
	}
	public void Ukryj()
	{
		schowany = true;
		Destroy(transform.GetChild(0).gameObject);
	}
}
