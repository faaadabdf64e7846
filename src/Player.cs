/*
 * Controls the first-person player. Each frame it moves the Rigidbody from the keyboard axes,
 * turns the body for yaw and the main camera for pitch, and fires a ray from the centre of the
 * screen that hits enemies on a left click. It also refreshes the health text and face icons,
 * toggles pause on Escape and reloads Entorno when health reaches zero. Enemies lower health
 * through the three RecibirDanio methods, and medkit triggers raise it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Player : MonoBehaviour
{
    Rigidbody rb;

    [SerializeField]
    private float baseSpeed;

    [SerializeField]
    private float sprint;

    /// <summary>
    /// Pitch limits in degrees. Rotate subtracts mouse Y, so minAngle limits looking up and
    /// maxAngle limits looking down.
    /// </summary>
    [Range(-45, -15)]
    public int minAngle = -30;
    [Range(30, 80)]
    public int maxAngle = 45;
    [Range(50, 500)]
    public int sensitivity = 200;

    Transform cam;
    Vector3 camRotation;

    /// <summary>
    /// The viewport centre (0.5, 0.5), so shots follow the middle of the screen.
    /// </summary>
    Vector3 rayOrigin = new Vector3(0.5f, 0.5f, 0);

    /// <summary>
    /// Only sets the length of the debug line; the hit test itself has no distance limit.
    /// </summary>
    float rayLength = 1000f;

    float tiempoUltimoDisparo;
    /// <summary>
    /// Seconds after a registered shot before Raycast runs again.
    /// </summary>
    public float tiempoEnfriamiento = 0.5f;

    private float salud=100;

    [SerializeField]
    private AudioSource heal;

    [SerializeField]
    private TextMeshProUGUI textoVida;

    [SerializeField]
    private GameObject caraContenta;

    [SerializeField]
    private GameObject caraTriste;

    private float speed;

    private bool juegoPausado;    

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        Cursor.visible = false;
        Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
    }
    void Awake()
    {
        // Set in Awake so the camera reference exists before any Start runs.
        cam = Camera.main.transform;
        camRotation = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        Move();
        Rotate();
        // Time.time stops while timeScale is 0, so a running cooldown does not finish during
        // pause.
        if (Time.time - tiempoUltimoDisparo >= tiempoEnfriamiento)
        {
            Raycast();
        }
        ActualizarVida();
        CambiarCaraHUD();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (juegoPausado)
            {
                ContinuarJuego();
            }
            else
            {
                PausarJuego();
            }
        }

        Muerte();

    }

    private void Rotate()
    {
        transform.Rotate(Vector3.up * sensitivity * Time.deltaTime * Input.GetAxis("Mouse X"));
        // Pitch is kept in camRotation instead of being read back from the camera, so the clamp
        // works on a steady value rather than on angles wrapped to 0-360.
        camRotation.x -= Input.GetAxis("Mouse Y") * sensitivity * Time.deltaTime;
        camRotation.x = Mathf.Clamp(camRotation.x, minAngle, maxAngle);
        cam.localEulerAngles = camRotation;
    }
    private void Move()
    {
        float horizontalInput=Input.GetAxisRaw("Horizontal");
        float verticalInput = Input.GetAxisRaw("Vertical");

        if (horizontalInput != 0 || verticalInput != 0)
        {
            // GetAxisRaw gives -1, 0 or 1, so a diagonal input has a length of about 1.41 and
            // moves about 41% faster than a single axis.
            Vector3 dir = ((transform.forward * verticalInput) + (transform.right * horizontalInput));

            if (Input.GetKey(KeyCode.LeftShift))
            {
                speed = sprint;
            }
            else
            {
                speed = baseSpeed;
            }

            rb.MovePosition(transform.position + dir * speed * Time.deltaTime);

        }
    }

    private void Raycast()
    {
        Ray ray = Camera.main.ViewportPointToRay(rayOrigin);
        Debug.DrawRay(ray.origin, ray.direction * rayLength, Color.red);
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo))
        {
            // A shot only counts if the ray hits some collider on the frame the button goes down.
            // The cooldown starts even when that collider is not an enemy.
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                EnemyScript target = hitInfo.collider.gameObject.GetComponent<EnemyScript>();

                if (target != null)
                {
                    target.RecibirGolpe();
                }

                tiempoUltimoDisparo = Time.time;
            }
        }
    }
    /// <summary>
    /// Damage per call is 10 here, 25 for melee and 45 for the boss. Nothing stops health going
    /// below zero, and Muerte reacts once it is at or below zero.
    /// </summary>
    public void RecibirDanioRango()
    {
        salud = salud - 10;
    }

    public void RecibirDanioMele()
    {
        salud = salud - 25;
    }

    public void RecibirDanioBoss()
    {
        salud = salud - 45;
    }
    void OnTriggerEnter(Collider other)
    {
        // Verificamos si el objeto con el que se ha activado el trigger tiene el Tag "Botiquin"
        if (other.gameObject.CompareTag("Botiquin"))
        {
            // Curamos al personaje ajustando el valor de salud
            float cantidadCuracion = 20;
            // Example: at 90 health a medkit gives 110, which is cut back to 100 below.
            salud += cantidadCuracion;

            // Mantenemos el valor de salud dentro del rango válido
            if (salud > 100)
                salud = 100;

            heal.Play();

            // Destruimos el botiquín
            Destroy(other.gameObject);
        }
    }
    void ActualizarVida()
    {
        // Example: at 75 health this shows "HP 75%".
        textoVida.text = "HP " + salud.ToString() + "%";
    }

    void CambiarCaraHUD()
    {
        // Exactly 50 counts as low and shows the sad face.
        if (salud > 50)
        {
            caraContenta.gameObject.SetActive(true);
            caraTriste.gameObject.SetActive(false);
        }
        else
        {
            caraContenta.gameObject.SetActive(false);
            caraTriste.gameObject.SetActive(true);
        }
    }

    private void PausarJuego()
    {
        // A timeScale of 0 makes Time.deltaTime zero, so Move and Rotate stop while Update keeps
        // running and Escape can still resume.
        Time.timeScale = 0f;
        juegoPausado = true;
    }

    private void ContinuarJuego()
    {
        Time.timeScale = 1f; 
        juegoPausado = false;
    }

    private void Muerte()
    {
        if(salud<=0)
        {
            // This check runs every frame while health is at or below zero, and reloading the
            // scene brings the player back with its starting health of 100.
            SceneManager.LoadScene("Entorno");
        }
    }

    
}
