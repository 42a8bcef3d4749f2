/*
 * A blizzard zone that alternates between on for tempoLigado seconds and off for tempoDesligado
 * seconds, mirroring its state to the Animator's Ligado flag. While it is on, any Player-tagged
 * collider inside is pushed left with a continuous force.
 */
using UnityEngine;

public class Nevasca : MonoBehaviour
{
    public float forcaEmpurrao = 10f;
    public float tempoLigado = 3f;
    public float tempoDesligado = 2f;

    /// <summary>
    /// ligado starts false, so the first gust begins tempoDesligado seconds after Start.
    /// </summary>
    private float tempoUltimaTroca;
    private Animator anim;
    private bool ligado;

    void Start()
    {
        anim = GetComponent<Animator>();
        tempoUltimaTroca = Time.time;
    }

    void Update()
    {
        // The Animator gets the state before this frame's toggle, so it lags one frame behind a
        // switch.
        anim.SetBool("Ligado", ligado);
        if (ligado && Time.time - tempoUltimaTroca >= tempoLigado)
        {
            ligado = false;
            tempoUltimaTroca = Time.time;
        }

       
        if (!ligado && Time.time - tempoUltimaTroca >= tempoDesligado)
        {
            ligado = true;
            tempoUltimaTroca = Time.time;
        }
    }

    /// <summary>
    /// Runs on each physics step for every collider staying inside, so the push builds up for as
    /// long as the player remains.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {

        if (ligado && other.CompareTag("Player"))
        {

            // Expects the Rigidbody2D on the same object as the Player's collider.
            EmpurrarJogador(other.GetComponent<Rigidbody2D>());
        }
    }

    void EmpurrarJogador(Rigidbody2D rb)
    {

        rb.AddForce(Vector3.left * forcaEmpurrao, ForceMode2D.Force);
    }

}
