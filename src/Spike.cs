/*
 * Drives a spike whose animator Active flag and BoxCollider2D follow isActive. When isTimed is
 * set, it waits delay seconds and then toggles up or down every timeMax seconds.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{
    private BoxCollider2D collider;
    private Animator animator;
    public bool isActive;
    public bool isTimed;
    public float timeMax;
    private float time;
    public float delay;

    // Start is called before the first frame update
    void Start()
    {
        collider = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        time = timeMax;
        // Matches the animator and collider to the inspector value of isActive before any
        // toggling.
        setActive();
    }

    // Update is called once per frame
    void Update()
    {
        if (isTimed)
        {
            delay -= Time.deltaTime;

            if(delay <= 0)
            {
                time -= Time.deltaTime;

                if (time <= 0)
                {
                    time = timeMax;
                    if (!isActive) SpikeUp();
                    else SpikeDown();
                }
            }

            
        }  
    }

    public void SpikeUp()
    {     
        isActive = true;
        setActive();
    }

    public void SpikeDown()
    {
        isActive = false;
        setActive();
    }

    /// <summary>
    /// Needs Start to have cached the components first. The collider is enabled only while the
    /// spikes are up.
    /// </summary>
    private void setActive()
    {
        animator.SetBool("Active", isActive);
        collider.enabled = isActive;
    }
}
