/*
 * A door that slides up at 2 units per second while open until y reaches 7.8, and down while
 * closed until y reaches 3.9. Botao drives it through Open and Close.
 */
using UnityEngine;

public class Porta : MonoBehaviour
{
    private bool isOpen;

    void Update()
    {
        if (isOpen)
        {
            // The limits are world y values fixed in code, and the door can overshoot them by at
            // most one frame's step.
            if (transform.position.y < 7.8f)
            {
                transform.Translate(Vector2.up * 2f * Time.deltaTime);
            }
        }
        else
        {
            if (transform.position.y > 3.9f)
            {
                transform.Translate(Vector2.down * 2f * Time.deltaTime);
            }
        }
    }

    public void Open()
    {
        isOpen = true;
    }
    public void Close()
    {
        isOpen = false;
    }

}
