/*
 * A timed pressure button. Any collider entering its trigger turns on its audio, shows the
 * buttonOn sprite, disables its own box and capsule colliders and calls Open on the linked Porta.
 * Update then counts buttonTimer down while the button is active. When it reaches zero, Deactivate
 * reverses each of those steps, closes the door and rewinds the timer for the next press.
 */
using UnityEngine;

public class Botao : MonoBehaviour
{
    [SerializeField] private float buttonTimerReset;
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private Sprite buttonOn;
    [SerializeField] private Sprite buttonOff;
    [SerializeField] private Porta porta;
    [SerializeField] private AudioSource audio;
    /// <summary>
    /// Seconds left before the button releases. It only counts down while isActive and is reset to
    /// buttonTimerReset on release.
    /// </summary>
    private float buttonTimer;
    private bool isActive;

    void Start()
    {
        // Replaces whatever AudioSource was assigned in the Inspector with the one on this object.
        audio = GetComponent<AudioSource>();
        buttonTimer = buttonTimerReset;
    }

    void Update()
    {
        if (isActive)
        {
            buttonTimer -= Time.deltaTime;
            if (buttonTimer <= 0)
            {
                Deactivate();   
            }
        }
    }

    private void Deactivate()
    {
        audio.enabled = false;
        isActive = false;
        sprite.sprite = buttonOff;
        transform.GetComponent<BoxCollider2D>().enabled = true;
        transform.GetComponent<CapsuleCollider2D>().enabled = true;
        buttonTimer = buttonTimerReset;
        porta.Close();
    }

    private void Activate()
    {
        audio.enabled = true;
        isActive = true;
        sprite.sprite = buttonOn;
        // The colliders stay off until Deactivate turns them back on, so this object gets no
        // trigger callbacks while the door is held open.
        transform.GetComponent<BoxCollider2D>().enabled = false;
        transform.GetComponent<CapsuleCollider2D>().enabled = false;
        porta.Open();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Activate();
    }
}
