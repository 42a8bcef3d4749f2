/*
 * Button handlers for moving between scenes. They start the next level, quit the application, open
 * the scene named Creditos or return to build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void play()
    {
        // Loads the build index after the current one, with no check that such a scene exists.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
    }

    public void sair()
    {
        Application.Quit();
    }

    public void Creditos() 
    {
        SceneManager.LoadScene("Creditos");
    }

    public void IrMenu() 
    {
        SceneManager.LoadScene(0);
    }
}
