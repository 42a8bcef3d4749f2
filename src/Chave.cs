/*
 * A key pickup. The first Player to touch it while holding no key registers this object as its
 * Move.HoldKey. From then on, each physics step eases the key toward a point offset by (1.5, 1)
 * from that player.
 */
using UnityEngine;

public class Chave : MonoBehaviour
{
     public GameObject player;
     public bool follow;
     public float lerp;

    void Start()
    {
        follow = false;
    }

    void Update()
    {

    }

    void FixedUpdate() 
    {
        if (follow == true)
        {
            // lerp is the fraction of the gap closed per physics step. The offset keeps the key
            // beside and above the player rather than on it.
            transform.position = Vector2.Lerp(this.transform.position, player.transform.position + new Vector3(1.5f,1,0), lerp);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Only one key can be carried at a time. A key touched while another is held stays
            // where it is.
            if (other.gameObject.GetComponent<Move>().HoldKey == null)
            {
                player = other.gameObject;
                other.gameObject.GetComponent<Move>().HoldKey = gameObject;
                follow = true;    
            }     
        }
    }

}
