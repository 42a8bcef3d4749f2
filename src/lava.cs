/*
 * Lava that stays still until comeca is called, which Move does when a key is used on a Lock. It
 * then moves straight down at 2 units per second toward y -50, keeping its x and z, and stops
 * there.
 */
using UnityEngine;

public class lava : MonoBehaviour
{
    public bool fall;
    
    void Start()
    {
        
    }

    void Update()
    {
        if (fall)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, -50, transform.position.z), Time.deltaTime * 2);
        }
    }

    public void comeca()
    {
        fall = true;
    }
}
