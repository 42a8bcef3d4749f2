/*
 * A rat enemy that patrols between pos1 and pos2 and casts a ray ahead of itself for the player.
 * On a hit it leaps forward with one impulse, then skips patrol and detection for recoverSpeed
 * seconds.
 */
using UnityEngine;

public class RatoController : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private float dashSpeed;
    [SerializeField] private float jumpForce;
    [SerializeField] private GameObject pos1, pos2;
    [SerializeField] private float detectionRange;
    [SerializeField] private float recoverSpeed;
    [SerializeField] private LayerMask playerLayer;
    /// <summary>
    /// dir starts at 1, so the rat first heads right.
    /// </summary>
    private float dir = 1, recoverTime;
    private bool isAttacking;
    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        recoverTime = recoverSpeed;
        
    }
    void Update()
    {
        if (!isAttacking)
        {
            // Horizontal velocity is set directly each patrol frame, while vertical velocity is
            // left to physics.
            rb.velocity = new Vector2(speed * dir, rb.velocity.y);

            if (transform.position.x >= pos2.transform.position.x)
            {
                dir = -1;
                // Turning 180 degrees on y flips transform.right, so the detection ray always
                // points the way the rat moves.
                transform.eulerAngles = new Vector3(0, 180, 0); 
            }
            if (transform.position.x <= pos1.transform.position.x)
            {
                dir = 1;
                transform.eulerAngles = new Vector3(0, 0, 0); 
            }
            Debug.Log("Moving");
            PlayerDetection();
        }
        else
        {
            recoverTime -= Time.deltaTime;
            if (recoverTime <= 0)
            {
                isAttacking = false;
                // Resetting the timer here prepares the full recovery delay for the next attack.
                recoverTime = recoverSpeed;
            }
            // During recovery, horizontal speed is zeroed once the rat is outside the patrol
            // bounds, which keeps the leap from carrying it further.
            if (transform.position.x <= pos1.transform.position.x || transform.position.x >= pos2.transform.position.x)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);

            }

        }
    }

    private void PlayerDetection()
    {
        if (Physics2D.Raycast(transform.position, transform.right, detectionRange, playerLayer))
        {
            Attack();
        }
    
    }

    private void Attack()
    {
        // Velocity is cleared first, so every leap comes out the same whatever the rat's prior
        // motion.
        rb.velocity = Vector2.zero;
        isAttacking = true;

        rb.AddForce(new Vector2(dashSpeed * dir, jumpForce), ForceMode2D.Impulse);

    }

}
