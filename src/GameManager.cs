/*
 * Keeps one of two panels, menu or credits, active: Start and LoadMenu show the menu, and
 * LoadCreditos shows the credits. LoadEntorno switches to the Entorno scene by name, and Salir
 * quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private GameObject menu;

    [SerializeField]
    private GameObject creditos;
    void Start()
    {
        menu.gameObject.SetActive(true);
        creditos.gameObject.SetActive(false);
    }

    public void LoadEntorno()
    {
        SceneManager.LoadScene("Entorno");
    }
    public void LoadCreditos()
    {
        menu.gameObject.SetActive(false);
        creditos.gameObject.SetActive(true);
    }
    public void LoadMenu()
    {
        menu.gameObject.SetActive(true);
        creditos.gameObject.SetActive(false);
    }
    public void Salir()
    {
        Application.Quit();
    }
}
