/*
 * A spawner that slides left at speed until it reaches fim's x, then removes itself. Every
 * spawnSpeed seconds it drops a Morcegos bat at its current x. The bat either starts at baixo's
 * height and flies up to alto, or starts at alto and flies down to baixo. After each spawn the
 * direction flips two times out of three.
 */
using UnityEngine;

public class MorcegoSpawn : MonoBehaviour
{
    [SerializeField] private GameObject morcego;
    public float speed, spawnSpeed;
    /// <summary>
    /// Starts at 0, so the first bat spawns on the first frame.
    /// </summary>
    private float spawnTimer;
    private bool vaiPracima;
    public GameObject alto, baixo, fim;

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x <= fim.transform.position.x)
        {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs
            // once.
            Destroy(gameObject); 
        }

        transform.Translate(Vector2.left * speed * Time.deltaTime);
        spawnTimer -= Time.deltaTime;

        if (spawnTimer <= 0)
        {
            if (vaiPracima)
            {
                // Going up means starting at the bottom marker, with alto as the point where the
                // bat is removed.
                var morcego1 = Instantiate(morcego, new Vector2(transform.position.x, baixo.transform.position.y), Quaternion.identity).GetComponent<Morcegos>(); 
                morcego1.vaiPracima = vaiPracima;
                morcego1.pontoLimite = alto;
            }
            else
            {
                var morcego1 = Instantiate(morcego, new Vector2(transform.position.x, alto.transform.position.y), Quaternion.identity).GetComponent<Morcegos>();
                morcego1.vaiPracima = vaiPracima;
                morcego1.pontoLimite = baixo;
            }

            spawnTimer = spawnSpeed;

            // Random.Range(0, 3) returns 0, 1 or 2, so the direction switches in two of three
            // cases.
            if (Random.Range(0, 3) >= 1)
            {
                vaiPracima = !vaiPracima;
            }

        }
    }
}
