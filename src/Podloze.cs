/*
 * Counts contacts with Untagged colliders in gracz.ilosc, using the Gracz found on a parent at
 * Start. The first contact sets gracz.spr and calls ZacznijKop, and leaving the last contact
 * clears spr.
 */
using UnityEngine;

public class Podloze : MonoBehaviour 
{
	Gracz gracz;

	public void Start ()
	{
		gracz = (Gracz)GetComponentInParent(typeof(Gracz));
	}

	public void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.tag == "Untagged")
        {
		    if(gracz.ilosc == 0)
			{	
				gracz.spr = true;
				gracz.ZacznijKop();
			}
			gracz.ilosc += 1;
		}
	}

    public void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Untagged")
        {
            gracz.ilosc -= 1;
            if(gracz.ilosc == 0)
			    gracz.spr = false;
        }
    }
}
