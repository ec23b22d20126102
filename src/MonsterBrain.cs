/*
 * Runs an enemy on a NavMeshAgent through five states: WAITING idles until it walks to the next
 * waypoint in PATROL, sighting the player starts CHARGING, closeness or a stalled chase switches
 * to ATTACKING, and a bullet switches to DIEING. Update refreshes the player from the active
 * camera rig, tests sight, then runs the current state's branch, while SwitchToState carries out
 * each state's entry actions. Death plays hit effects or an animator slowdown, awards points,
 * raises OnDeath and deactivates the object after twice dieTime; re-enabling reruns Init and
 * enters startState.
 */
using Google.ProtocolBuffers;
using UnityEngine;
using DG.Tweening;
using UnityEngine.AI;
using BriviVel.Utilities;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(NavMeshAgent))]
public class MonsterBrain : MonoBehaviour
{
    /// <summary>
    /// Raised once per death from the DIEING entry, after the death sound and the deactivation
    /// timer are set up.
    /// </summary>
    public delegate void OnDeathDelegate();

    public OnDeathDelegate OnDeath;
    public Animator animator;

    /// <summary>
    /// Clips are picked with Random.Range(0, Length), whose int form excludes the upper bound; each
    /// array must hold at least one clip, since an empty one still yields index 0.
    /// </summary>
    public AudioClip[] deathClips;
    public AudioClip[] spotClips;
    public AudioClip[] attackClips;
    public AudioClip[] idleClips;
    public AudioClip[] footstepClips;

    public WaypointSystem waypointSystem;

    public MonsterFist fist;
    public MonsterFist fist2;

    public AudioSource footstepSource;
    public Transform eyes;


    public float patrolSpeed = 2f;
    public float chargeSpeed = 4f;  
    /// <summary>
    /// A waypoint counts as reached when closer than this or within the agent's radius, whichever
    /// is larger.
    /// </summary>
    public float minWaypointDist = 0.5f;
    /// <summary>
    /// CHARGING turns into ATTACKING below this distance, but ATTACKING goes back to CHARGING only
    /// beyond 1.1 times it, so with 2 the player must be past 2.2; the gap stops the states
    /// flipping each frame.
    /// </summary>
    public float attackDist = 2f;
    /// <summary>
    /// Limits both the distance at which sight is tested and the length of the sight raycast.
    /// </summary>
    public float minSpotDist = 10f;

    /// <summary>
    /// The fallback death slows the animator to 0 over dieTime and back to 1 over dieTime; both
    /// death paths deactivate after twice this, so 1.5 gives 3 seconds.
    /// </summary>
    public float dieTime = 1.5f;
	public float maxWaitTime = 0f;

    /// <summary>
    /// Full width of the sight cone; the test compares against half, so 90 allows 45 degrees either
    /// side of the eyes' forward.
    /// </summary>
    public float fieldOfViewAngle = 90f;
    public float IgnorePlayerLostTime = 1f;

    private MonsterState myState = MonsterState.WAITING;
    private NavMeshAgent nav;

    /// <summary>
    /// The first idle sound needs 10 seconds of accumulated waiting; each later delay is re-rolled
    /// between 5 and 10.
    /// </summary>
    private float waitingNextSoundDelay = 10f;
    private float waitingNextWaypointDelay = 4f;

    private AudioSource audioSource;

    private float proximity;
    private Transform player;
    private Transform currentWaypoint;
    private bool isAlive;
    private bool isDying;
    private float proximityToPlayer;

    public enum MonsterState
    {
        CHARGING,
        ATTACKING,
        DIEING,
        WAITING,
        PATROL
    }
    /// <summary>
    /// Unlike waitingTimer, this is not reset when WAITING is entered, so idle sound time carries
    /// across separate waits.
    /// </summary>
    private float waitingSoundTimer;
    private float waitingTimer;
    /// <summary>
    /// Set at the start of an attack cycle and cleared past 90 percent of it, so the sound is
    /// rolled once per cycle and CHARGING cannot resume mid-swing.
    /// </summary>
    private bool striking;

    public MonsterState startState=MonsterState.PATROL; 
    private Transform target;

    private bool playerInSight;
    private bool initialized = false;

    private int waypointIndex = 0;

    private MonsterEffect_Base monsterEffect;

    /// <summary>
    /// Called from OnEnable, which Unity runs before Start, so nav and audioSource exist before the
    /// first SwitchToState.
    /// </summary>
    private void Init()
    {
        if (initialized)
            return;
        initialized = true;

        nav = GetComponent<NavMeshAgent>();
        target = new GameObject().transform;

        audioSource = GetComponent<AudioSource>();
    }
    public void Start()
    {
        // Fetched after the first OnEnable; when no MonsterEffect_Base is found, death takes the
        // animator slowdown path instead.
        monsterEffect = GetComponent<MonsterEffect_Base>();
    }

    private void OnCollisionEnter(Collision collision)
    {
      
        if (collision.gameObject.tag=="Bullet")
        {
            Hit();
        }
        if (collision.gameObject.tag == "Hiderock")
        {
            SwitchToState(MonsterState.ATTACKING);
         
        }
    }
    /// <summary>
    /// Further hits while dying return here, so points and OnDeath are not repeated.
    /// </summary>
    public void Hit()
    {

        if (myState == MonsterState.DIEING)
            return;

        SwitchToState(MonsterState.DIEING);

    }
    /// <summary>
    /// Scheduled twice dieTime after death: resets the hit effects, then deactivates the object so
    /// the next OnEnable can restore it.
    /// </summary>
    private void Return()
    {
        Logger.Log("Resetting Monster");

        if (monsterEffect != null)
        {
            monsterEffect.Reset();
        }
        this.gameObject.SetActive(false);

    }
    private void OnEnable()
    {
        Init();

        // Death disables the collider and agent, so both are restored before startState is
        // entered.
        GetComponent<CapsuleCollider>().enabled = true;
        isAlive = true;
        nav.enabled = true;
        animator.speed = 1f;
        SwitchToState(startState);

    }

    public bool randomWaypoints = false;
    public bool playerSpotted = false;

    public void PlayFootStep()
    {     
        footstepSource.clip = footstepClips[UnityEngine.Random.Range(0, footstepClips.Length)];
        footstepSource.Play();
    }

    /// <summary>
    /// Picks the next waypoint, switches to PATROL and sends the agent there; without a
    /// waypointSystem it does nothing and the monster stays WAITING.
    /// </summary>
    private void MoveToNextWaypoint()
    {

        if (myState == MonsterState.DIEING)
            return;

        if (waypointSystem != null)
        {

            if (!randomWaypoints)
            {
                waypointIndex = waypointSystem.GetNextIndex(waypointIndex);

                currentWaypoint = waypointSystem.GetIndexed(waypointIndex);
                if (currentWaypoint == null)
                {
                    MoveToNextWaypoint();
                    return;
                }

            }
            else
            {
                 currentWaypoint = waypointSystem.GetNext(currentWaypoint);
            }

            float dist = Vector3.Distance(currentWaypoint.position, transform.position);
            // PATROL re-enables the agent first, because SetDestination works only on an active
            // agent.
            SwitchToState(MonsterState.PATROL);
            nav.SetDestination(currentWaypoint.position);

        }
    }

    private void WaypointReached()
    {
        if (myState == MonsterState.DIEING)
            return;

        SwitchToState(MonsterState.WAITING);
    }

 

    private float maxChargeStalledTime = 0.5f;
    private bool didAtleastOnePunchDuringAttack;
    /// <summary>
    /// Seconds the charge has moved under 0.02 units per frame; reaching maxChargeStalledTime
    /// forces an attack.
    /// </summary>
    private float chargeStalledTimer;
    private float distanceMoved;
    private Vector3 lastPos;

    /// <summary>
    /// Aims from the eyes at the active camera, yet the player counts as seen only inside the cone
    /// and when the first collider hit within minSpotDist belongs to the rig transform itself.
    /// </summary>
    private bool IsPlayerInSight()
    {

        bool inSight = false;
        Vector3 toCamera = MainController.instance.GetActiveCameraTransform().position - eyes.transform.position;
        float angle = Vector3.Angle(toCamera, eyes.transform.forward);
        if (angle < fieldOfViewAngle * 0.5f)
        {
            Debug.DrawRay(eyes.position, toCamera);

            RaycastHit hit;
           

            if (Physics.Raycast(eyes.position, toCamera, out hit, minSpotDist))
            {
                if (hit.collider.transform == player)
                {
                   inSight = true;
                }
            }
        }

     

        return inSight;
    }

    public void SwitchToState(MonsterState state)
    {
        // Update requests some states every frame, such as WAITING with no player, so this early
        // return keeps triggers and sounds from replaying.
        if (myState == state)
            return;


        switch (state)
        {

            case MonsterState.CHARGING:
                nav.enabled = true;
                chargeStalledTimer = 0f;
                audioSource.clip = spotClips[UnityEngine.Random.Range(0, spotClips.Length)];
                audioSource.Play();
                animator.SetTrigger("run");
             
                break;

            case MonsterState.DIEING:
                {
                    audioSource.clip = deathClips[UnityEngine.Random.Range(0, deathClips.Length)];
                    audioSource.Play();
                    nav.enabled = false;
                    GetComponent<CapsuleCollider>().enabled = false;
                    

                    // With effects attached they play and the die trigger is skipped; without, the
                    // animator is slowed to a stop, sped back up and sent the die trigger.
                    if (monsterEffect != null)
                    {
                        monsterEffect.Hit();
                        DOVirtual.DelayedCall(dieTime *2f, Return);
                    }
                    else
                    {
                        Sequence sequence = DOTween.Sequence();
                        sequence.Append(DOTween.To(() =>
                        {
                            return animator.speed;
                        }, x =>
                        {
                            animator.speed = x;
                        }, 0f, dieTime));
                        sequence.Append(DOTween.To(() =>
                        {
                            return animator.speed;
                        }, x =>
                        {
                            animator.speed = x;
                        }, 1f, dieTime));
                        isAlive = false;
                        animator.SetTrigger("die");
                        DOVirtual.DelayedCall(dieTime * 2f, Return);
                        animator.speed = 1f;
                    }




                    if (OnDeath != null)
                    {
                        OnDeath();
                    }

                }

                LevelController.instance.AddPoints(1500, eyes.position, transform.parent, "monster");


                break;

            case MonsterState.ATTACKING:
                didAtleastOnePunchDuringAttack = false;
                nav.enabled = false;
				if (UnityEngine.Random.value < 0.5f)
				{
					animator.SetTrigger ("attack");
				} else
				{
					animator.SetTrigger ("attack2");
				}
                break;
            
            case MonsterState.WAITING:
                nav.enabled = false;          
                waitingTimer = 0f;
                animator.SetTrigger("idle");

                break;

            case MonsterState.PATROL:
                nav.enabled = true;            
                animator.SetTrigger("walk");
                break;

        }

        // Set after the entry actions, so the old state is still current while they run.
        myState = state;


    }

    /// <summary>
    /// The player reference is refreshed every frame because the active camera rig can change or
    /// disappear; with none the monster falls back to WAITING, unless it is dying.
    /// </summary>
    private void Update()
    {
        player = MainController.instance.GetActiveCameraRig() != null ? MainController.instance.GetActiveCameraRig().transform : null;


        playerInSight = false;
        if (player == null)
        {
            if (myState != MonsterState.DIEING)
                SwitchToState(MonsterState.WAITING);
        }
        else
        {


            proximityToPlayer = Vector3.Distance(transform.position, player.position);
            // Once spotted, sight is never tested again and nothing in this class clears
            // playerSpotted, so from then on currentWaypoint follows the player.
            if (!playerSpotted)
            {
                if (proximityToPlayer < minSpotDist)
                    playerInSight = IsPlayerInSight();

                if (playerInSight && myState != MonsterState.DIEING)
                {
                    PlayerPrefs.SetInt("playerSpotted", 1);
                    SwitchToState(MonsterState.CHARGING);
                }
            }
            if (playerInSight)
                playerSpotted = true;

            if (playerSpotted)
                currentWaypoint = player;
        }
        if (myState == MonsterState.DIEING)
        {

            return;
        }

        if (myState == MonsterState.ATTACKING)
        {
            nav.velocity = Vector3.zero;

            if ((animator.GetCurrentAnimatorStateInfo(0).IsName("Attack") ||
              animator.GetCurrentAnimatorStateInfo(0).IsName("Attack2")
        ))
            {
                // normalizedTime counts loops of the clip, so its fraction is progress within the
                // current cycle: 2.35 becomes 0.35, inside the 0.2 to 0.5 strike window.
                float time = animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
                if (time > 0.2f&&time<0.5f)
                {                
                    // Enabled only when off, because each EnableColliderForDuration call kills and
                    // restarts the fist's timer.
                    if (!fist.isColliderEnabled())
                    {
                        fist.EnableColliderForDuration(0.3f);
                    }

                    if (!fist2.isColliderEnabled())
                    {
                        fist2.EnableColliderForDuration(0.5f);
                    }
                }              
                if (time<0.2f&&!striking)
                {
                    striking = true;
                    if (UnityEngine.Random.value < 0.2)
                    {
                        audioSource.clip = attackClips[UnityEngine.Random.Range(0, attackClips.Length)];
                        audioSource.Play();
                    }
                }
                if (time > 0.9f)
                {
                    striking = false;
                    didAtleastOnePunchDuringAttack = true;
                }

            }
            // Turns only about the vertical axis toward currentWaypoint; the Lerp factor is
            // deltaTime, so at 60 frames per second each frame covers about 1.7 percent of the
            // remaining angle.
            LookAt(transform, currentWaypoint, true, 1f * Time.deltaTime);
            if (proximityToPlayer > attackDist * 1.1f&&!striking&&didAtleastOnePunchDuringAttack)
            {
                SwitchToState(MonsterState.CHARGING);
            }
        }

        if (myState == MonsterState.WAITING)
        {
            waitingTimer += Time.deltaTime;
            if (waitingTimer > waitingNextWaypointDelay)
            {
                MoveToNextWaypoint();
                return;
            }
         
            waitingSoundTimer += Time.deltaTime;
            if (waitingSoundTimer > waitingNextSoundDelay)
            {
                audioSource.clip = idleClips[UnityEngine.Random.Range(0, idleClips.Length)];
                audioSource.Play();
                waitingSoundTimer = 0f;
                waitingNextSoundDelay = UnityEngine.Random.value * 5f + 5f;
            }
            if (playerSpotted)
            {
                SwitchToState(MonsterState.CHARGING);
            }
        }
        if (myState == MonsterState.PATROL)
        {
            nav.speed = patrolSpeed;
            if (currentWaypoint != null)
            {
                proximity = Vector3.Distance(transform.position, currentWaypoint.position);
            }

            if (playerInSight)
            {
                SwitchToState(MonsterState.CHARGING);
                return;
            }

            if (proximity < minWaypointDist || proximity <= nav.radius)
            {
                WaypointReached();
                return;
            }
        }
        if (myState == MonsterState.CHARGING)
        {
            if (proximityToPlayer < attackDist)
            {
                SwitchToState(MonsterState.ATTACKING);
                return;
            }
            // Destination, speed and stall check advance only once the Run animation plays, not
            // during the transition into it.
            if(animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
            {

                if (currentWaypoint != null)
                {
                    animator.speed = chargeSpeed * 0.3f;
                    nav.SetDestination(currentWaypoint.position);
                    // Distance moved since last frame; under 0.02 units counts as stalled.
                    distanceMoved = Vector3.Distance(transform.position, lastPos);
                    lastPos = transform.position;
                    // Speed is restored only while stall time is under the limit, so the zero set
                    // below is not undone.
                    if (chargeStalledTimer < maxChargeStalledTime)
                    {
                        nav.speed = chargeSpeed;
                    }
                    // At 60 frames per second, 30 stalled frames in a row reach 0.5 seconds and
                    // switch to ATTACKING; any frame moving 0.02 units or more restarts the count.
                    if (distanceMoved < 0.02f)
                    {
                        chargeStalledTimer += Time.deltaTime;
                        if (chargeStalledTimer >= maxChargeStalledTime)
                        {
                            nav.speed = 0f;
                            SwitchToState(MonsterState.ATTACKING);
                        }
                    }
                    else
                    {
                        chargeStalledTimer = 0f;
                    }

                }
            }



        }
    }

    private float waypointStuckTimeOut = 0;

    /// <summary>
    /// Drops the height difference when lockY is set so only yaw changes, and uses speed as the
    /// Lerp fraction applied per call.
    /// </summary>
    void LookAt(Transform body, Transform lookTarget, bool lockY, float speed)
    {
        var lookPos = lookTarget.position - body.position;
        if (lockY)
            lookPos.y = 0;
        var rotation = Quaternion.LookRotation(lookPos);
        body.rotation = Quaternion.Lerp(body.rotation, rotation, speed);
    }

    void OnDestroy()
    {

    }

}
