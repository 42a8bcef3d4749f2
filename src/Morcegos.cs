/*
 * A bat that moves straight up or down at morcegoSpeed and destroys itself once its y passes
 * pontoLimite's y. Both fields are filled in by the spawner right after it is instantiated.
 */
using UnityEngine;

public class Morcegos : MonoBehaviour
{
    [SerializeField] private float morcegoSpeed;
    [HideInInspector] public bool vaiPracima = true;
    /// <summary>
    /// Must be set before the first Update runs, since both branches read its position.
    /// </summary>
    [HideInInspector] public GameObject pontoLimite;

    // Update is called once per frame
    void Update()
    {
        if (vaiPracima)
        {
            // Translate uses the bat's local axes by default, so the bat's rotation decides what
            // up means.
            transform.Translate(Vector2.up * morcegoSpeed * Time.deltaTime);
            if (transform.position.y >= pontoLimite.transform.position.y)
            {
                Destroy(gameObject);
            } 
        }
        else
        {
            transform.Translate(Vector2.down * morcegoSpeed * Time.deltaTime);
            if (transform.position.y <= pontoLimite.transform.position.y)
            {
                Destroy(gameObject);
            } 
        }
    }
}
