/*
 * Plays the gun's firing animation on a left click and blocks the next shot until the Disparo bool
 * has been on for one second and the button has been released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pistola : MonoBehaviour
{
    Player player;
    private Animator animator;

    
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        animator = GetComponent<Animator>();
    }

    private bool puedeDisparar = true;


    void Update()
    {
        if (Input.GetMouseButtonDown(0) && puedeDisparar)
        {
            animator.SetBool("Disparo", true);
            StartCoroutine(EsperarYCambiarDisparo());
        }
    }

    IEnumerator EsperarYCambiarDisparo()
    {
        // Cleared before the first yield so that clicks during the wait cannot start a second
        // coroutine.
        puedeDisparar = false;

        yield return new WaitForSeconds(1f);

        animator.SetBool("Disparo", false);

      
        // Holding the button down does not fire again; it has to be let go first.
        yield return new WaitUntil(() => !Input.GetMouseButton(0));

        puedeDisparar = true;
    }
   
}
