/*
 * Player controller. While alive and not stunned, each frame applies a force that pulls horizontal
 * speed toward input times moveSpeed, with rates chosen by the tag of the ground under the feet.
 * It also handles buffered jumps, Animator flags, footsteps, sprite flipping and a lives display.
 * Collision callbacks deal with damage, using a key on a Lock, leaving through a door and picking
 * up lives. perderVida either starts an invulnerability window or, on the last life, reloads the
 * scene through the Transition fade.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class Move : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Animator anim;
    [SerializeField] private SpriteRenderer spr;
    [SerializeField] private Spike spike;
    [SerializeField] private lava lava;

    [SerializeField] private float moveSpeed;
    [SerializeField] private float jumpForce;
    /// <summary>
    /// Grace time in seconds after leaving the ground during which a jump is still accepted.
    /// </summary>
    [SerializeField] private float jumpBufferTimer = 0.2f;
    [SerializeField] private float aceleracaoMove;
    [SerializeField] private float desaceleracaoMove;
    [SerializeField] private bool stunned;

    [SerializeField] private float aceleracaoGround;   
    [SerializeField] private float desaceleracaoGround;   
    [SerializeField] private float aceleracaoIce;   
    [SerializeField] private float desaceleracaoIce; 

    [SerializeField] private bool isground;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private GameObject feet;
    private float jumpBufferTimerCounter;
    [SerializeField] private GameObject pena;

    [SerializeField] private float forcaKnockback = 20;
    [SerializeField] private float delayKnockback = 0.15f;
    /// <summary>
    /// The display shows vidas minus one, and perderVida treats 1 as the last life.
    /// </summary>
    public float vidas;
    [SerializeField] private float tempoImune;
    [SerializeField] private bool tomoudano;
    /// <summary>
    /// Remaining invulnerability time while tomoudano is set.
    /// </summary>
    private float timer;


    private Vector3 startPos;

    /// <summary>
    /// Set by Chave when a key is picked up and cleared when the key is used on a Lock.
    /// </summary>
    public GameObject HoldKey;
    [SerializeField] private Text txt;

    [SerializeField] private GameObject transicao;
    private bool estaVivo;

    [SerializeField] private AudioSource audio;
    [SerializeField] private AudioClip dano;
    [SerializeField] private AudioClip passos;
    [SerializeField] private AudioClip pulo;
    [SerializeField] private AudioClip vida;


    void Start()
    {
        startPos = transform.position;
        // Overrides the Inspector reference with this object's AudioSource.
        audio = GetComponent<AudioSource>();
        tomoudano = false;
        estaVivo = true;
    }

    void Update()
    {
        if (estaVivo)
        {
            if (!stunned)
            {
                // Force is proportional to the gap between current and wanted speed. With
                // moveSpeed 5, input 1 and vx 0, speedDif is -5 and movement is -25 times
                // accelRate; multiplied by Vector2.left, that pushes right. If vx is 7, speedDif
                // is 2 and the push is to the left.
                float horizontal = Input.GetAxisRaw("Horizontal") * moveSpeed;
                float speedDif = rb.velocity.x - horizontal;
                // Without input, horizontal is 0 and the deceleration rate brakes the player
                // toward zero speed.
                float accelRate = Mathf.Abs(horizontal) > 0.1f ? aceleracaoMove : desaceleracaoMove;
                float movement = speedDif * accelRate * moveSpeed;
                rb.AddForce(movement * Vector2.left * Time.deltaTime);
            }

            txt.text = Convert.ToString(vidas-1);
            if (tomoudano)
            {
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    tomoudano = false;  
                    spr.color = new Color(1, 1, 1, 1);
                }
            }

            // A thin 1.25 by 0.1 box at the feet, tested only against groundLayer.
            Collider2D ground = Physics2D.OverlapBox(feet.transform.position, new Vector2(1.25f, 0.1f), 0, groundLayer); 
            // A Collider2D converts to bool as a non-null check.
            isground = ground;            

            if (ground != null)
            {
                // Refilled every frame on the ground and counted down in the air. With 0.2, a jump
                // pressed up to 0.2 s after walking off a ledge still works.
                jumpBufferTimerCounter = jumpBufferTimer;
                // Surfaces tagged other than Ground or Ice keep whichever rates were last set.
                if (ground.CompareTag("Ground"))  
                {
                    aceleracaoMove = aceleracaoGround;
                    desaceleracaoMove = desaceleracaoGround;
                }
                if (ground.CompareTag("Ice"))  
                {
                    aceleracaoMove = aceleracaoIce;
                    desaceleracaoMove = desaceleracaoIce;
                }
            }
            else
            {
                jumpBufferTimerCounter -= Time.deltaTime;
            }


            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (isground || jumpBufferTimerCounter > 0)
                {
                    // The jump flag stays true until vertical speed is zero or falling, which
                    // blocks a second jump while still rising.
                    if (!anim.GetBool("jump"))
                    {
                        Jump();
                    }
                }
            }

            //Pular
            if (rb.velocity.y <= 0) //Se piso é 0 ou está pra baixo
            {
                anim.SetBool("jump", false);
            }

            // Fall only shows once descending and the jump grace time has run out.
            if (rb.velocity.y < 0 && jumpBufferTimerCounter <= 0)
            {
                anim.SetBool("fall", true);
            }
            else
            {
                anim.SetBool("fall", false);
            }



            //Animação horizontal    
            if (Input.GetAxisRaw("Horizontal") != 0)
            {
                anim.SetBool("move", true);
                // Footsteps only start when the source is silent, so any other clip playing also
                // holds them back.
                if (!audio.isPlaying)
                {
                    audio.PlayOneShot(passos);
                }
                
                if (Input.GetAxisRaw("Horizontal") < 0)
                {
                    spr.flipX = true;
                }
                else
                {
                    spr.flipX = false;
                }

            }
            else
            {
                anim.SetBool("move", false);
            }





            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D other) {

        // Using the key destroys it, plays the damage clip and starts the lava moving.
        if (other.collider.CompareTag("Lock"))
        {
            if(HoldKey != null)
            {
                audio.PlayOneShot(dano);
                Destroy(HoldKey);
                lava.comeca();
                HoldKey = null;
            }

        }

        if (other.collider.CompareTag("Enemy"))
        {
            // Enemy contact is ignored during the invulnerability window.
            if (!tomoudano)
            {
                perderVida();
                Knockback(other.collider.gameObject);
            }
        }

        // Traps do not check tomoudano, so they always cost a life and bounce the player.
        if (other.collider.CompareTag("Trap"))
        {
            perderVida();
            Jump();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // With a key, the door's animation and sound start, and the level changes after one
        // second.
        if (other.CompareTag("Porta")) 
        {
            if (HoldKey != null)
            {
                other.gameObject.GetComponent<Animator>().enabled = true;
                other.gameObject.GetComponent<AudioSource>().enabled = true;
                StartCoroutine(EsperarPassarFase(1f, 0));
                
            }
        }
        
        if (other.CompareTag("Vida"))
        {
            Destroy(other.gameObject);
            audio.PlayOneShot(vida);
            vidas++;
        }

        if (other.CompareTag("Coruja"))
        {
            other.gameObject.GetComponent<Animator>().SetBool("Livre", true);
        }
    }

    /// <summary>
    /// Once the next index would reach 6, it goes to proxFase instead. From scene 5 it loads 0 when
    /// called with 0; from scene 2 it loads 3.
    /// </summary>
    IEnumerator EsperarPassarFase(float time, int proxFase)
    {
        yield return new WaitForSeconds(time);
        if ((SceneManager.GetActiveScene().buildIndex + 1) >= 6)
        {
            Transition(proxFase);
        }
        else 
        {
            Transition(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

    public void SetStun(float time)
    {
        StartCoroutine(Stun(time)); 
    }

    /// <summary>
    /// When stuns overlap, the first one to finish clears stunned even if a longer one is still
    /// running.
    /// </summary>
    public IEnumerator Stun(float time)
    {
        stunned = true;
        yield return new WaitForSeconds(time);
        stunned = false;
    }

    public void Jump()
    {
        // Vertical speed is zeroed first, so every jump rises the same height regardless of fall
        // speed. Enemies and traps also call this to bounce the player.
        rb.velocity = new Vector2(rb.velocity.x, 0);
        rb.AddForce(jumpForce * Vector2.up, ForceMode2D.Impulse);
        anim.SetBool("jump", true);


    }

    public void Knockback(GameObject atacante)
    {
        StartCoroutine(Stun(delayKnockback)); 
        stunned = true;
        rb.velocity = Vector2.zero;
        // Points away from the attacker horizontally and upward. A player at x 3 hit from x 2
        // gives (1, 1) normalized, about (0.71, 0.71).
        Vector2 direcao = new Vector2(transform.position.x - atacante.transform.position.x, 1).normalized;
        rb.AddForce(direcao * forcaKnockback, ForceMode2D.Impulse);
        
    }  
    
    public void Transition(int fase)
    {
        StartCoroutine(TransitionE(fase));
    }
    
    /// <summary>
    /// Activates the transicao object, waits one second, then loads the scene.
    /// </summary>
    private IEnumerator TransitionE(int fase)
    {
        transicao.SetActive(true);
        yield return new WaitForSeconds(1f);

        SceneManager.LoadScene(fase);

    }

    public void perderVida()
    {
        // Starting at 3, hits leave 2 and then 1, with the display showing 0. The next hit reloads
        // the scene.
        if (vidas > 1) 
        {
            audio.PlayOneShot(dano);
            tomoudano = true;
            timer = tempoImune;
            vidas--;
            spr.color = new Color(1, 1, 1, 0.5f);
        }
        else 
        {
            // Clearing estaVivo stops all input handling in Update, but collision callbacks still
            // run.
            estaVivo = false;
            Transition(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
