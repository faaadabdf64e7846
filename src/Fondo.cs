using UnityEngine;

public class Fondo : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Spins about the local z axis at 1.05 degrees per second, independent of frame rate.
        transform.Rotate(Vector3.forward * Time.deltaTime * 1.05f);
    }
}
