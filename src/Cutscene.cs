/*
 * Loads the scene whose build index is set in cena whenever Cena is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cutscene : MonoBehaviour
{
    [SerializeField] private int cena;

    public void Cena()
    {
        SceneManager.LoadScene(cena);
    }
}
