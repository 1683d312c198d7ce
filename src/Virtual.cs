/*
 * Spawns touch pads and applies falling to the body that carries Gracz. While no window sets
 * blokada, a touch beginning left of four fifths of the screen width spawns the pad prefab and
 * wires its Pad, and istnieje allows only one pad at a time. Without a pad, the body's own fall
 * speed drives velocity.y. Position is clamped to x 0..49 and y -254..0. Obroc turns gracz.model.
 */
using UnityEngine;
using System.Collections;

public class Virtual : MonoBehaviour
{
	public GameObject pad;
	[HideInInspector]
	public Rigidbody2D fizyka;
    [HideInInspector]
    public bool istnieje;
	[HideInInspector]
	public bool obrocony;

	Gracz gracz;
	float grawitacja;
	int limit;
    Transform wiertlo;

	public void Start()
    {
        gracz = (Gracz)GetComponent(typeof(Gracz));
        fizyka = GetComponent<Rigidbody2D>();
        wiertlo = transform.Find("Wiertlo");
        limit = (int)(Screen.width * 4.0f / 5);
    }
	
	public void Update()
    {
        if (gracz.panel.blokada)
            return;
		for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
				#region pojawienie
				if (touch.position.x < limit && !istnieje)
                    {
					istnieje = true;
					GameObject go = Instantiate(pad, Vector3.zero, Quaternion.identity) as GameObject;

                    Pad kontroler = (Pad)go.transform.GetChild(0).GetComponent(typeof(Pad));
                    kontroler.punkt = touch.position;
                    kontroler.x = i;
                    kontroler.fizyka = fizyka;
                    kontroler.panel = this;
                    kontroler.wiertlo = wiertlo;

                    // A new pad cancels a fall, so grawitacja -2 becomes 0 with zero vertical
                    // velocity; otherwise the loop stops at the first spawn.
                    if (grawitacja >= 0)
                        break;
                    grawitacja = 0;
                    fizyka.velocity = new Vector2(fizyka.velocity.x, 0);
                    }
                #endregion
			}
        }
		#region ruch
		if (!istnieje)
        {
			// Fall speed grows by opadanie / 2 per frame until it passes -opadanie * 50. With
			// opadanie 0.08, steps of 0.04 reach -4 after about 100 frames.
			if (grawitacja > -gracz.opadanie * 50)
	            grawitacja -= gracz.opadanie / 2;
			// Ground contacts counted by Podloze, or gracz.grawitacja being off, hold the body
			// still vertically.
			if(gracz.ilosc > 0 || !gracz.grawitacja)
			{
				grawitacja = 0;
			}
            fizyka.velocity = new Vector2(fizyka.velocity.x, grawitacja);
        }
		#endregion
		fizyka.position = new Vector2(Mathf.Clamp(fizyka.position.x, 0, 49), Mathf.Clamp(fizyka.position.y, -254, 0));
    }

	#region model
	public void Obroc(bool wynik)
	{
		StartCoroutine(Obrot(wynik));
	}
	
	public IEnumerator Obrot(bool wynik)
	{
		int obrot;
		// Set before the loop so that a newer Obrot changes obrocony and this one stops. Otherwise
		// 18 steps of 10 degrees, one every 0.025 s, turn the model 180 degrees before it snaps to
		// 0 or 180.
		obrocony = wynik;
		int liczba = 10;
		if(wynik)
		{
			obrot = 180;
			liczba = -liczba;
		}
		else
			obrot = 0;
		
		for(int i = 0; i < 18; i++)
		{
			if (obrocony != wynik)
				break;
			gracz.model.eulerAngles = new Vector3(gracz.model.eulerAngles.x, gracz.model.eulerAngles.y + liczba, gracz.model.eulerAngles.z);
			yield return new WaitForSeconds(0.025f);
		}

		gracz.model.eulerAngles = new Vector3(gracz.model.eulerAngles.x, obrot, gracz.model.eulerAngles.z);
	}
	#endregion
}
