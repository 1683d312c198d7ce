/*
 * Menu helper: Escape closes this window through Panel, Quit exits, and Enter and Exit tint
 * hovered text green or white.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPodreczne : MonoBehaviour
{
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			Wyjdz(gameObject);
	}
	public void Wyjdz(GameObject obiekt)
	{
		((Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel))).Wyjdz(obiekt);
	}
	public void Wyjscie()
	{
		Application.Quit();
	}
	public void Enter(Text tekst)
	{
		tekst.color = new Color32(0, 225, 0, 255);
	}
	public void Exit(Text tekst)
	{
		tekst.color = new Color32(255, 255, 255, 200);
	}
}
