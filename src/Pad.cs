/*
 * Turns one touch into a virtual joystick anchored at punkt. Each frame the touch at index x
 * places the Galka knob, clamped to 120 pixels. The knob offset, scaled to -1..1, moves the shared
 * Rigidbody2D, places wiertlo and may turn the model through Virtual. Virtual fills the hidden
 * fields right after instantiating the pad. When the touch is gone or lies in the right half of
 * the screen, the pad clears panel.istnieje and destroys its parent, so Virtual can spawn a new
 * one.
 */
using UnityEngine;

public class Pad : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D fizyka;
    [HideInInspector]
    public int x;
    [HideInInspector]
    public Virtual panel;
    [HideInInspector]
    public Vector2 punkt;
    [HideInInspector]
    public Transform wiertlo;
    private Transform galka;

    public void Start()
    {
        galka = transform.parent.Find("Galka");
    }

    public void Update()
    {
        if (Input.touchCount > x)
        {
            if (Input.GetTouch(x).position.x < Screen.width / 2)
            {
                //pozycja galki
                Vector2 position = Input.GetTouch(x).position;
                Vector2 difference = position - punkt;
                float odl = difference.magnitude;

                // Beyond the radius the knob goes onto the 120-pixel circle toward the touch: a
                // touch at (240, 0) from punkt puts it at punkt + (120, 0).
                if (Mathf.Abs(odl) > 120 || Mathf.Abs(difference.x) > 120)
                {
                    galka.position = new Vector3(punkt.x + difference.x / odl * 120, punkt.y + difference.y / odl * 120, galka.position.z);
                }
                else
                    galka.position = position;

                difference = galka.position - (Vector3)punkt;
                // Built from the clamped knob, so a knob 60 pixels to the right gives (0.5, 0) and
                // moves the body 0.035 per frame.
                Vector2 kierunek = new Vector2(difference.x / 120, difference.y / 120);

                //pozycja gracza
                fizyka.position += kierunek * 0.07f;

                //wizualizacja celu
                Kierunek(kierunek);

                #region model
                // A dead zone of 0.1 keeps near-vertical input from flipping the model, and Obroc
                // runs only when the facing has to change.
                if (Mathf.Abs(kierunek.x) > 0.1f) 
                {
                    if (panel.obrocony && kierunek.x > 0)
                        panel.Obroc(false);
                    else if (!panel.obrocony && kierunek.x < 0)
                        panel.Obroc(true);
                }
                #endregion
            }
            else //oderwany punkt
            {
                panel.istnieje = false;
                Destroy(transform.parent.gameObject);
            }
        }
        else //puszczony palec
        {
            panel.istnieje = false;
            Destroy(transform.parent.gameObject);
        }

        transform.position = punkt;
    }

    public void Kierunek(Vector2 kierunek)
    {
        // Only a mostly horizontal direction puts wiertlo at a side; up, down and ties such as
        // (0.5, 0.5) put it below.
        if(Mathf.Abs(kierunek.x) > Mathf.Abs(kierunek.y))
        {
            if(kierunek.x > 0)
                wiertlo.localPosition = new Vector2(0.5f, 0f);
            else
                wiertlo.localPosition = new Vector2(-0.5f, 0f);
        }
        else
        {
            wiertlo.localPosition = new Vector2(0f, -0.5f);
        }
    }
}
