/*
 * Moves a projectile at a fixed velocity along dir and destroys it on touching any trigger. If
 * that trigger is the player, the player is stunned, loses a life and is knocked back.
 */
using UnityEngine;

public class SnowballCode : MonoBehaviour
{
    public Rigidbody2D rb;
    public Vector2 dir;
    public float velocity;
    public float knockbackForce;
    public float stunTime;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        rb.velocity = dir * velocity;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // The offset is not normalized, so knockback grows with distance: an offset of (0.5,
            // 0) with knockbackForce 10 gives an impulse of (5, 0).
            Vector2 knockbackDir = collision.transform.position - transform.position;

            GameObject targetObject = collision.gameObject;

            targetObject.GetComponent<Move>().SetStun(stunTime);
            targetObject.GetComponent<Move>().perderVida();

            Rigidbody2D targetObjectRB = targetObject.GetComponent<Rigidbody2D>();
            targetObjectRB.velocity = Vector2.zero;
            targetObjectRB.AddForce(knockbackForce * knockbackDir, ForceMode2D.Impulse);
        }

        Destroy(gameObject);
    }
}
