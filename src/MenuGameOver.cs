/*
 * Game-over menu actions. Continue reloads the current scene from its start, and Back returns to
 * build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuGameOver : MonoBehaviour
{
    [SerializeField] private GameManager animation;
    
    void Start()
    {
        animation = GetComponent<GameManager>();
    }

    void Update()
    {
        
    }

    public void Continue()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void Back()
    {
        SceneManager.LoadScene(0);
    }

}
