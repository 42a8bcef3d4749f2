/*
 * A wave trigger. Every time the Player enters it, it instantiates a bat spawner at inicio and
 * hands it its speeds and the alto, baixo and fim markers, so repeated entries create overlapping
 * waves.
 */
using UnityEngine;

public class Onda : MonoBehaviour
{
    [SerializeField] private GameObject spawnMorcegos;
    [SerializeField] private GameObject inicio, fim, alto, baixo;
    [SerializeField] private float speed, spawnSpeed;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            BeginWave();
        }
    }

    private void BeginWave()
    {
        var morcegos = Instantiate(spawnMorcegos, inicio.transform.position, Quaternion.identity).GetComponent<MorcegoSpawn>();
        morcegos.speed = speed;
        morcegos.spawnSpeed = spawnSpeed;
        morcegos.alto = alto;
        morcegos.baixo = baixo;
        morcegos.fim = fim;
    }
}
