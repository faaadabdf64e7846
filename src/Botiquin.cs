using UnityEngine;

public class Botiquin : MonoBehaviour
{
    private GameObject player;
    public Transform target;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        target = player.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // The look point sits 90 units below this object, so it tilts steeply down while tracking
        // the player's x and z.
        Vector3 targetPosition = new Vector3(target.position.x, this.transform.position.y-90 , target.position.z);
        this.transform.LookAt(targetPosition);
    }
}
