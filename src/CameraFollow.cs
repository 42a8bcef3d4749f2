using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject player;
    public float lerp;
    public bool isCutcene;
    private Vector3 camVar;

    private void Start()
    {
        
    }
    private void Update()
    {   
        // Holding down moves the view 1.5 below the player; otherwise it sits 1 above.
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            camVar = new Vector3(0, -1.5f, 0);
        }
        else
        {
            camVar = new Vector3(0, 1, 0);
        }
    }
    
    void FixedUpdate()
    {
        if (!isCutcene)
        {
            // lerp is the fraction of the gap closed each physics step: 0 freezes the camera, 1
            // snaps it to the target. The camera keeps its own z.
            transform.position = (Vector3)Vector2.Lerp (this.transform.position, player.transform.position + camVar, lerp) + Vector3.forward * transform.position.z;
        }
    }

    public void startCutnece()
    {
        isCutcene= true;
    }
}
