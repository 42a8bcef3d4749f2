/*
 * Switches a wall between an appear clip and a disappear clip as the player enters or leaves its
 * 2D trigger. The trigger callbacks only flip isActive, and Update picks the matching clip.
 * canAnimate stops any new clip from starting until canAnimateTrigger is called.
 */
using UnityEngine;
using UnityEngine.Animations;

public class ParedeInvisivelControl : MonoBehaviour
{
    private bool isActive = true;
    private bool canAnimate = true;
    [SerializeField] private Animation anim;
    [SerializeField] private AnimationClip aparecer;
    [SerializeField] private AnimationClip desaparecer;

    private void Update()
    {
        if (isActive && canAnimate)
        {
            // Comparing anim.clip with the target clip stops the same clip from restarting every
            // frame once it has been set.
            if (anim.clip != aparecer)
            {
                Aparecer();
            }
        }
        if (!isActive && canAnimate)
        {
            if (anim.clip != desaparecer)
            {
                Desaparecer();
            }
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            isActive = false;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            isActive = true;
        }
    }

    public void Aparecer()
    {
        canAnimate = false;
        anim.clip = aparecer;
        anim.Play();
    }
    public void Desaparecer()
    {
        canAnimate = false;
        anim.clip = desaparecer;
        anim.Play();
    }
    public void canAnimateTrigger()
    {
        canAnimate = true;
    }
}
