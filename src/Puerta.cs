/*
 * Raises a door toward alturaApertura above its starting position while the player is inside its
 * trigger, and lowers it back after the player leaves.
 */
using UnityEngine;

public class Puerta : MonoBehaviour
{
    
    public float alturaApertura = 5f;
    public float velocidadMovimiento = 2f;

    private bool jugadorEnCollider;
    private Vector3 posicionOriginal;

    void Start()
    {
        posicionOriginal = transform.position;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            jugadorEnCollider = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            jugadorEnCollider= false;
        }
    }

    void Update()
    {
        if (jugadorEnCollider)
        {
            Vector3 posicionObjetivo = new Vector3(posicionOriginal.x, posicionOriginal.y + alturaApertura, posicionOriginal.z);
            // Lerp moves a fixed fraction of the remaining gap each frame, so the door eases out.
            // At 60 fps with a speed of 2 that is about 3.3% per frame, and the door gets close to
            // the target without landing exactly on it.
            transform.position = Vector3.Lerp(transform.position, posicionObjetivo, Time.deltaTime * velocidadMovimiento);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, posicionOriginal, Time.deltaTime * velocidadMovimiento);
        }
    }
}
