/*
 * A patrolling enemy that walks back and forth between pos1 and pos2, turning to face its
 * direction. When the Player enters its trigger it dies. It bounces the player with Jump, switches
 * off two box colliders, rolls a one-in-three chance to drop a heart and sets the Animator's Dead
 * flag. The public Destroy method removes the whole object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Inimigo : MonoBehaviour
{
    [SerializeField] private float speed = 5.0f;
    private Vector3 targetPosition;
    public Transform pos1;
    public Transform pos2;
    [SerializeField] private Animator anim;
    private bool dead = false;
    private int heartDropRate;
    [SerializeField] private GameObject heart;
    /// <summary>
    /// Captured once in Start and never updated, so any heart spawns at the enemy's starting
    /// position rather than where it died.
    /// </summary>
    private Vector3 posicaoInimigo;

    void Start() 
    {
        targetPosition = pos1.transform.position;
        anim = gameObject.GetComponent<Animator>();
        posicaoInimigo = gameObject.transform.position;
    }

    void Update()
    {
        if (!dead)
        {
            // Turnaround is decided by x alone. Reaching or passing pos2 sends it back toward pos1
            // facing unrotated; reaching pos1 sends it toward pos2 turned 180 degrees.
            if (transform.position.x >= pos2.position.x)
            {
                targetPosition = pos1.transform.position;
                transform.rotation = Quaternion.Euler(0,0,0);
            } 

            if (transform.position.x <= pos1.position.x)
            {
                targetPosition = pos2.transform.position;
                transform.rotation = Quaternion.Euler(0,180,0);
            } 

            // Faz o objeto ir em direção ao alvo
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * speed);
        }
    }

    /// <summary>
    /// Any trigger contact with the Player kills the enemy, whichever side it comes from.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) 
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Death(collision);
            dead = true;
        }
    }

    private void Death(Collider2D collision)
    {
        dead = true;
        collision.GetComponent<Move>().Jump();
        BoxCollider2D[] box = gameObject.GetComponents<BoxCollider2D>();
        // Expects at least two BoxCollider2D components on this object.
        box[0].enabled = false;
        box[1].enabled = false;

        // The integer overload excludes the upper bound, so this yields 1, 2 or 3, and only 1
        // drops a heart.
        heartDropRate = Random.Range(1, 4);

        Debug.Log("heartDropRate = " + heartDropRate);

        if (heartDropRate == 1)
        {
            // z is left at 0 by the two-argument Vector3 constructor.
            Instantiate(heart, new Vector3(posicaoInimigo.x, posicaoInimigo.y), Quaternion.identity);
        }

        anim.SetBool("Dead", true);

    }

    public void Destroy() 
    {
        Destroy(gameObject);
    }
}
