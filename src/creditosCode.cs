/*
 * A credits scroll. After a 3 second wait it moves object a up at 1.5 units per second and loads
 * build index 0 once a's y reaches 50. Starting from y 0, the scroll takes about 33 seconds after
 * the wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class creditosCode : MonoBehaviour
{
    public GameObject a;
    public bool comeca;

    void Start()
    {
        StartCoroutine(PodeComecar());
    }

    void Update()
    {
        if (comeca)
        {
            a.transform.position = new Vector2(a.transform.position.x, a.transform.position.y+(Time.deltaTime*1.5f));

            if (a.transform.position.y >= 50)
            {
                SceneManager.LoadScene(0);


            }
        }
    }

    public IEnumerator PodeComecar()
    {
        yield return new WaitForSeconds(3f);
        comeca=true;
    }
}
