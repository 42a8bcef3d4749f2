/*
 * Spawns a pickup that is flung upward, becomes collectable once timer runs out, blinks, and is
 * destroyed five seconds after that unless the player touches it first and gains a life.
 */
using UnityEngine;
using UnityEngine.Animations;

public class Pena : MonoBehaviour
{
    private GameObject player;
    private SpriteRenderer spriteRenderer;
    [SerializeField]  private Rigidbody2D rb;
    [SerializeField]  private float force;
    [SerializeField]  private float timer; //timer de aparição
    [SerializeField]  private bool collectable;
    [SerializeField] private float timerRenderMax; //pisca - inicio
    private float timerRender;

    private void Start()
    {
        player = GameObject.Find("Player");
        spriteRenderer = GetComponent<SpriteRenderer>();
        collectable = false;
        timerRender = timerRenderMax;

        // These are the integer overloads, so angle is 35 to 145 degrees and _force is 6 to 8. The
        // impulse, rotated from +x, therefore always points into the upper half-plane.
        float angle = Random.Range(35,146);
        float _force = Random.Range(6, 9);
        Vector2 forceVector = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;

        rb.AddForce(forceVector * _force,ForceMode2D.Impulse);
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        timerRender -= Time.deltaTime;

        if(timer < 0f)
        {
            collectable = true;
        }

        if(timer < -5)
        {
            Destroy(gameObject);
        }

        // Blinking runs from spawn and toggles visibility every timerRenderMax seconds; with 0.1
        // it flips ten times a second.
        if(timerRender <= 0)
        { 
            spriteRenderer.enabled = !spriteRenderer.enabled;
            timerRender = timerRenderMax;
        }


    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && collectable)
        {
            player.GetComponent<Move>().vidas++;
            Destroy(gameObject);
        }
    } 
}
