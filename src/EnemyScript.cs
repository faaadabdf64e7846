/*
 * Runs an enemy through a per-frame state machine keyed on its GameObject tag, which is melee,
 * ranged or boss. Each frame the enemy faces the player, runs the behaviour for its current state,
 * then updates that state from line-of-sight range checks and mirrors it into that tag's Animator.
 * Attacks call damage methods on the player's Player component after a cooldown. RecibirGolpe,
 * called by Player on a hit, counts hits until death, which plays an animation and a sound and
 * then removes the enemy or, for the boss, reloads the Entorno scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class EnemyScript : MonoBehaviour
{
    private GameObject player;
    /// <summary>
    /// Starts at Idle, the enum's default value, until the range checks in Update move it.
    /// </summary>
    private EnemyState currState;
    private Transform target;
    private Rigidbody myRigidbody;

    /// <summary>
    /// Distances are in world units, and they all go through IsPlayerInRange, so they only count
    /// while the player is in sight.
    /// </summary>
    private float followRange = 30f;
    private float stopDistanceMele = 2f;
    private float stopDistanceRango = 10f;
    private float moveSpeed = 2f;
    /// <summary>
    /// Seconds between damage calls in Attack.
    /// </summary>
    private float attackCooldown = 2f;

    /// <summary>
    /// The Inspector value holds for melee and ranged enemies, and Start overrides it to 10 for the
    /// boss.
    /// </summary>
    [SerializeField]
    private int golpesNecesarios = 2;
    /// <summary>
    /// Counted as a float and compared with the int threshold. It keeps growing after death, but
    /// the estaMuerto check stops the death sequence from running twice.
    /// </summary>
    private float golpesRecibidos;
    /// <summary>
    /// Grows from zero every frame in every state, so an enemy that has existed longer than
    /// attackCooldown hits on its first Attack frame.
    /// </summary>
    private float timeSinceLastAttack;

    /// <summary>
    /// Cached once in Start and compared with EnemigoMele, EnemigoRango and Boss. An object with
    /// any other tag never leaves Idle.
    /// </summary>
    private string tagDelObjeto;

    /// <summary>
    /// Each Animator and AudioSource is only touched inside its own tag's branch, so an enemy needs
    /// just the one that matches its tag.
    /// </summary>
    [SerializeField]
    private Animator animatorRango;
    [SerializeField]
    private Animator animatorMele;

    [SerializeField]
    private Animator animatorBoss;

    [SerializeField]
    private AudioSource PaladinMuerte;

    [SerializeField]
    private AudioSource BufonMuerte;

    [SerializeField]
    private AudioSource BossMuerte;

    /// <summary>
    /// Once this is set, Idle, Follow and Attack hold the enemy still and it stops turning toward
    /// the player, while the transitions and Animator bools in Update keep updating.
    /// </summary>
    private bool estaMuerto;

    // Start is called before the first frame update
    void Start()
    {
        // An object tagged Player must exist when this runs, and target is its transform.
        player = GameObject.FindGameObjectWithTag("Player");
        myRigidbody = GetComponent<Rigidbody>();
        target = player.transform;
        tagDelObjeto = this.gameObject.tag;
        if (tagDelObjeto=="Boss")
        {
            golpesNecesarios = 10;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Uses the player's x and z at this enemy's own height, so LookAt turns the enemy only
        // around the vertical axis.
        Vector3 targetPosition = new Vector3(target.position.x, this.transform.position.y, target.position.z);
        if (!estaMuerto)
        {
            this.transform.LookAt(targetPosition);
        }

        // The state's behaviour runs before the transition checks below, so a state entered this
        // frame only acts from the next frame.
        switch (currState)
        {
            case EnemyState.Idle:
                Idle();
                break;
            case EnemyState.Follow:
                Follow();
                break;
            case EnemyState.Attack:
                Attack();
                break;
            case EnemyState.Die:
                break;
        }

        // The four checks run in order on the same frame. Example: an Idle melee enemy with the
        // player in sight 1.5 units away moves to Follow in the first check and on to Attack in
        // the third.
        if (tagDelObjeto == "EnemigoMele")
        {
            if (IsPlayerInRange(followRange) && currState == EnemyState.Idle)
            {
                currState = EnemyState.Follow;
                Debug.Log("melesiguiendo");
                animatorMele.SetBool("Seguir", true);

            }
            if (!IsPlayerInRange(followRange) && currState == EnemyState.Follow)
            {
                currState = EnemyState.Idle;
                animatorMele.SetBool("Seguir", false);
            }
            if (currState == EnemyState.Follow && IsPlayerInRange(stopDistanceMele))
            {
                currState = EnemyState.Attack;
                animatorMele.SetBool("Atacar", true);
            }
            if (currState == EnemyState.Attack && !IsPlayerInRange(stopDistanceMele))
            {
                currState = EnemyState.Follow;
                animatorMele.SetBool("Atacar", false);
            }
        }
        else if (tagDelObjeto == "EnemigoRango")
        {
            if (IsPlayerInRange(followRange) && currState == EnemyState.Idle)
            {
                currState = EnemyState.Follow;
                animatorRango.SetBool("Seguir", true);
            }
            if (!IsPlayerInRange(followRange) && currState == EnemyState.Follow)
            {
                currState = EnemyState.Idle;
                animatorRango.SetBool("Seguir", false);
            }
            // Ranged enemies switch to Attack at 10 units, so they stop at that distance instead
            // of closing in.
            if (currState == EnemyState.Follow && IsPlayerInRange(stopDistanceRango))
            {
                currState = EnemyState.Attack;
                animatorRango.SetBool("Atacar", true);
            }
            if (currState == EnemyState.Attack && !IsPlayerInRange(stopDistanceRango))
            {
                currState = EnemyState.Follow;
                animatorRango.SetBool("Atacar", false);
            }
        }
        else if(tagDelObjeto=="Boss")
        {
            // The boss uses the melee stop distance but drives its own Animator.
            if (IsPlayerInRange(followRange) && currState == EnemyState.Idle)
            {
                currState = EnemyState.Follow;
                animatorBoss.SetBool("Seguir", true);

            }
            if (!IsPlayerInRange(followRange) && currState == EnemyState.Follow)
            {
                currState = EnemyState.Idle;
                animatorBoss.SetBool("Seguir", false);
            }
            if (currState == EnemyState.Follow && IsPlayerInRange(stopDistanceMele))
            {
                currState = EnemyState.Attack;
                animatorBoss.SetBool("Atacar", true);
            }
            if (currState == EnemyState.Attack && !IsPlayerInRange(stopDistanceMele))
            {
                currState = EnemyState.Follow;
                animatorBoss.SetBool("Atacar", false);
            }
        }

        // Added after the state update, so Attack sees the time counted up to the previous frame.
        timeSinceLastAttack += Time.deltaTime;


    }

    /// <summary>
    /// Returns true only when the first collider hit by a ray from this enemy toward the player,
    /// within range, is tagged Player. Walls or other enemies in between block detection even
    /// inside the distance.
    /// </summary>
    private bool IsPlayerInRange(float range)
    {
        if (Physics.Raycast(transform.position, (player.transform.position - transform.position), out RaycastHit hit, range))
        {
            if (hit.collider.CompareTag("Player"))
            {
                return true;
            }
        }
        return false;
    }
    private void Idle()
    {
        if (!estaMuerto)
        {
            Vector3 targetPosition = new Vector3(target.position.x, this.transform.position.y, target.position.z);
            this.transform.LookAt(targetPosition);
            myRigidbody.velocity = Vector3.zero;
        }
        
    }

    private void Follow()
    {
        if (!estaMuerto)
        {
            Vector3 targetPosition = new Vector3(target.position.x, this.transform.position.y, target.position.z);
            this.transform.LookAt(targetPosition);
            // This is the full 3D distance to the player, height difference included, unlike the
            // flattened LookAt point.
            float distance = Vector3.Distance(this.transform.position, target.position);
            if (tagDelObjeto == "EnemigoMele"|| tagDelObjeto == "Boss")
            {
                if (distance > stopDistanceMele)
                {
                    // Pushes the Rigidbody at moveSpeed, 2 units per second, along the facing
                    // direction set just above.
                    myRigidbody.velocity = this.transform.forward * moveSpeed;
                }
                else
                {
                    myRigidbody.velocity = Vector3.zero;
                }
            }
            else if(tagDelObjeto == "EnemigoRango")
            {
                if (distance > stopDistanceRango)
                {
                    myRigidbody.velocity = this.transform.forward * moveSpeed;
                }
                else
                {
                    myRigidbody.velocity = Vector3.zero;
                }
            }
           
        }
        else
        {
            myRigidbody.velocity = Vector3.zero;
        }
                      
    }

    private void Attack()
    {
        if (!estaMuerto)
        {
            // Example: with attackCooldown at 2, a melee enemy in Attack calls RecibirDanioMele
            // once every 2 seconds, and between hits its velocity is held at zero.
            if (timeSinceLastAttack >= attackCooldown)
            {
                if (tagDelObjeto=="EnemigoMele")
                {
                    // Each call looks up the Player component on the object found in Start.
                    player.GetComponent<Player>().RecibirDanioMele();
                    timeSinceLastAttack = 0f;
                }
                else if(tagDelObjeto=="EnemigoRango")
                {
                    player.GetComponent<Player>().RecibirDanioRango();
                    timeSinceLastAttack = 0f;
                }
                else if (tagDelObjeto == "Boss")
                {
                    player.GetComponent<Player>().RecibirDanioBoss();
                    timeSinceLastAttack = 0f;
                }
            }
            else
            {
                myRigidbody.velocity = Vector3.zero;
            }
        }
        else
        {
            myRigidbody.velocity = Vector3.zero;
        }
        
    }

    /// <summary>
    /// Called by Player when its centre ray hits this enemy. Example: a melee enemy with
    /// golpesNecesarios 2 dies on the second call, while the boss needs 10.
    /// </summary>
    public void RecibirGolpe()
    {
        golpesRecibidos++;
        if (golpesRecibidos >= golpesNecesarios && !estaMuerto)
        {
            estaMuerto= true;
            Debug.Log(estaMuerto);
            if (tagDelObjeto == "EnemigoMele")
            {
                animatorMele.SetBool("Muerto", true);
                PaladinMuerte.Play();
            }
            else if (tagDelObjeto == "EnemigoRango")
            {
                animatorRango.SetBool("Muerto", true);
                BufonMuerte.Play();
            }
            else if (tagDelObjeto == "Boss")
            {
                animatorBoss.SetBool("Muerto", true);
                BossMuerte.Play();
            }
            // Invoke finds the method by its name, so renaming Destruir silently stops this step.
            // The 2-second delay leaves time for the death animation and sound.
            Invoke("Destruir", 2f);
        }
    }
    private void Destruir()
    {
        if (tagDelObjeto == "Boss")
        {
            // Killing the boss reloads the Entorno scene instead of destroying only this object.
            SceneManager.LoadScene("Entorno");
        }
        else
        {
            Destroy(this.gameObject);
        }
        

    }

}



public enum EnemyState
{
    Idle,
    Follow,
    Attack,
    Die
}
