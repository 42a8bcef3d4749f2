/*
 * Runs a stationary enemy that faces the player and fires snowballs when the player is within
 * range and in line of sight. It sets each spawned SnowballCode's speed, direction, knockback and
 * stun. When the player touches its trigger, Death stops firing, bounces the player, may drop a
 * heart and starts the death animation, and Destroy removes the object.
 */
using UnityEngine;

public class SnowmanCode : MonoBehaviour
{
    public GameObject player;
    public SpriteRenderer render;

    [Header("Attributes")]
    public float range;
    public LayerMask ignoreEnemyRaycast;
    public float fireRate;

    [Header("Snowball")]
    public GameObject snowballPrefab;
    public float snowballSpeed;
    public float snowballForce;
    public float snowballStunTime;

    /// <summary>
    /// Seconds left before the next shot. It is reset to fireRate on each shot, so shots are at
    /// least fireRate apart.
    /// </summary>
    public float fireTimer;


    private int heartDropRate;
    [SerializeField] private GameObject heart;
    private Vector3 posicaoInimigo;

    [SerializeField] private Animator anim;
    bool dead = false;
    void Start()
    {
        player = GameObject.Find("Player");
        render = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        posicaoInimigo = gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!dead)
        {

            if (fireTimer > 0)
            {
                fireTimer -= Time.deltaTime;
            }

            // The sprite faces right by default, and flipX is set when the player is left of or
            // level with the snowman.
            if (player.transform.position.x > transform.position.x)
            {
                render.flipX = false;
            }
            else
            {
                render.flipX = true;
            }

            if(Vector2.Distance(player.transform.position, transform.position) <= range)
            {
                Vector2 direction = (player.transform.position - transform.position).normalized;
                // This is a line-of-sight check: the ray stops at the first collider on the
                // ignoreEnemyRaycast layers, so a shot fires only if that first hit is the player.
                RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, range, ignoreEnemyRaycast);
                if(hit.transform != null && hit.transform.gameObject == player && fireTimer <= 0)
                {
                    // instanciate e changes snowball values

                    GameObject snowballObject = Instantiate(snowballPrefab, transform.position, Quaternion.identity);
                    SnowballCode snowball = snowballObject.GetComponent<SnowballCode>();

                    snowball.velocity = snowballSpeed;

                    snowball.dir = direction;
                    snowball.knockbackForce = snowballForce;
                    snowball.stunTime = snowballStunTime;

                    fireTimer = fireRate;
                }
            }
        }
        
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Death(collision);
            dead = true; 
        }
    }

    void Death(Collider2D collision)
    {
        dead = true;
        collision.GetComponent<Move>().Jump();
        // Expects at least two BoxCollider2D components, and disables both so the snowman stops
        // reacting to further contact.
        BoxCollider2D[] colliders = GetComponents<BoxCollider2D>();
        colliders[0].enabled = false;
        colliders[1].enabled = false;
        // The integer overload returns 1, 2 or 3, which gives a one-in-three chance of a heart
        // drop.
        heartDropRate = Random.Range(1, 4);
        Debug.Log("heartDropRate = " + heartDropRate);
        if(heartDropRate == 1)
        {
            // Uses the position saved in Start, with z set to 0.
            Instantiate(heart, new Vector3(posicaoInimigo.x, posicaoInimigo.y), Quaternion.identity);
        }
        anim.SetBool("Dead", true);
    }
    public void Destroy() //função coloca no eventAnimation da quandos os snowmen morre
    {
        Destroy(gameObject);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
