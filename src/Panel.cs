/*
 * Opens and closes modal windows under the Canvas. NoweOkno sets blokada, pauses time, hides the
 * canvas's first child, instantiates the window and removes any active pad. Wyjdz undoes each of
 * these steps and destroys the window. Komunikat shows a message for two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Panel : MonoBehaviour 
{
    public Text komunikat;
    public GameObject menuPodreczne;

    [HideInInspector]
    public bool blokada = false;
    [HideInInspector]
    public Transform canvas;
    /// <summary>
    /// Frame of the last Wyjdz; -1 matches no frame before the first close.
    /// </summary>
    int zamkniecie = -1;

    public void Start()
    {
        canvas = GameObject.Find("Canvas").transform;
    }

    public void Update()
    {
        // Not in the frame a window was closed, so the Escape that closed it opens no new one.
        if (!blokada && zamkniecie != Time.frameCount)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            NoweOkno(menuPodreczne);
        }
    }

    public GameObject NoweOkno(GameObject nowy)
    {
        blokada = true;
        Time.timeScale = 0;
        canvas.GetChild(0).gameObject.SetActive(false);
        GameObject el = (GameObject)Instantiate(nowy, canvas.position, Quaternion.identity);
        el.transform.SetParent(canvas);
        el.transform.localScale = Vector3.one;
    
        // A live pad is destroyed and istnieje cleared, so Virtual spawns a fresh pad after the
        // window closes.
        Virtual panel = (Virtual)GameObject.FindGameObjectWithTag("Player").transform.parent.GetComponent(typeof(Virtual));
        if (panel && panel.istnieje)
        {
            Destroy(GameObject.Find("Pad(Clone)"));
            panel.istnieje = false;
        }

        return el;
    }

    public void Wyjdz(GameObject obiekt)
    {
        blokada = false;
        zamkniecie = Time.frameCount;
        Time.timeScale = 1;
        canvas.GetChild(0).gameObject.SetActive(true);
        Destroy(obiekt);
    }
	
	public void Komunikat(string tekst)
	{
		StartCoroutine(KomunikatZacznij(tekst));
	}
	
	public IEnumerator KomunikatZacznij(string tekst)
	{
		komunikat.text = tekst;
		yield return new WaitForSeconds(2);
		// Clears only its own text, so a newer message shown during the wait stays in place.
		if(komunikat.text == tekst)
			komunikat.text = string.Empty;
	}
}
