/*
 * Gives the player a physics body at start and turns it into a falling, spinning body when a hit
 * handler is called, such as OnHitWall sent by WallCollider. Start adds a kinematic Rigidbody and
 * a sphere collider. Each hit handler computes a push away from the contact, calls DoHitEffect to
 * make the body dynamic, and applies force or torque. After 3 seconds it reports the death to
 * LevelController. RestorePlayer puts the body back into its kinematic, upright state.
 */
using UnityEngine;

    public class VivePlayerCollision : MonoBehaviour
    {
        public AudioSource source;
        public AudioClip[] hitSounds;

        public Transform eye;
        public bool useGravity;
        private Rigidbody rigidBody;
        private SphereCollider sphereCollider;
        public FacePunch facePunchEffect;

        // Use this for initialization
        void Start()
        {
            rigidBody = gameObject.AddComponent<Rigidbody>();

            // X and Z rotation are frozen so the body can only turn around the vertical axis until
            // a hit unfreezes it.
            rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            rigidBody.useGravity = useGravity;
            rigidBody.mass = 1;
            rigidBody.drag = 1;
            rigidBody.angularDrag = 4;

            sphereCollider = gameObject.AddComponent<SphereCollider>();
            sphereCollider.radius = 0.25f;
            sphereCollider.isTrigger = false;

            // Kinematic while alive, so physics does not move the player until a hit.
            rigidBody.isKinematic = true;

            if (Config.Platform != Config.PLATFORM.CARDBOARD)
            {
                sphereCollider.center = new Vector3(0, 1.8f, 0);
            }
            else
            {
                sphereCollider.center = new Vector3(0, 1.8f, 0);
            }
        }

        /// <summary>
        /// Must run before any AddForce or AddTorque in the hit handlers, since forces on a
        /// kinematic body are ignored.
        /// </summary>
        void DoHitEffect()
        {
            gameObject.layer = LayerMask.NameToLayer("playerDead");
            rigidBody.isKinematic = false;
            rigidBody.useGravity = true;
            facePunchEffect.HitEffect(1f);
            rigidBody.constraints = RigidbodyConstraints.None;
        }

        /// <summary>
        /// Points from the contact toward the eye. Example: eye at (0,1.8,0) and contact at
        /// (1,1.8,0) give (-1,0,0), pushing the player away from the contact.
        /// </summary>
        Vector3 GetHitDirection(Vector3 otherPos)
        {
            Vector3 hitDir = otherPos - eye.position;
            hitDir.Normalize();
            hitDir *= -1f;
            return hitDir;
        }

        public void OnHitPunched(Vector3 otherPosition)
        {
            rigidBody.isKinematic = false;
            Logger.Log("PUNCHHH");

            Vector3 hitDirection = GetHitDirection(otherPosition);

            DoHitEffect();
            // A force of 350 with no torque and no sound, unlike the other hits, which also spin
            // the body.
            rigidBody.AddForceAtPosition(hitDirection * 350f, otherPosition);

            // Invoked by name, so renaming WaitAndDie stops every hit handler from reporting the
            // death.
            Invoke("WaitAndDie", 3f);
        }


        public void OnHitPendulum(Vector3 otherPosition)
        {
            
            PlayHitSound(hitSounds);
            Vector3 hitDirection = GetHitDirection(otherPosition);

            DoHitEffect();
            rigidBody.angularDrag = 2;
            rigidBody.AddTorque(hitDirection * 500f, ForceMode.Impulse);
            rigidBody.AddForceAtPosition(hitDirection * 500f, otherPosition);

            Invoke("WaitAndDie", 3f);
        }

        public void OnHitWall(Vector3 otherPosition)
        {
            
            PlayHitSound(hitSounds);
            Vector3 hitDirection = GetHitDirection(otherPosition);

            DoHitEffect();
            rigidBody.angularDrag = 2;
            rigidBody.AddTorque(hitDirection * 500f, ForceMode.Impulse);
            rigidBody.AddForceAtPosition(hitDirection * 500f, otherPosition);

            Invoke("WaitAndDie", 3f);
        }

        public void OnHitSpear(Vector3 otherPosition)
        {
            
            PlayHitSound(hitSounds);
            Vector3 hitDirection = GetHitDirection(otherPosition);
            // Zeroing y after normalizing shortens the vector: (0.6,0.8,0) becomes (0.6,0,0), so
            // the 400 push shrinks to 240 and stays horizontal.
            hitDirection.y = 0;

            DoHitEffect();
            rigidBody.angularDrag = 2;
            rigidBody.AddTorque(hitDirection * 400f, ForceMode.Impulse);
            rigidBody.AddForceAtPosition(hitDirection * 400f, otherPosition);

            Invoke("WaitAndDie", 3f);
        }

        private void PlayHitSound(AudioClip[] soundList)
        {
            // The list must not be empty.
            source.PlayOneShot(soundList[Random.Range(0, soundList.Length)]);
        }

        public void OnFallSpin()
        {
            // Integer Random.Range excludes its upper bound, so each axis lies in -90 to 89 before
            // normalizing.
            Vector3 hitDirection = new Vector3(Random.Range(-90, 90), Random.Range(-90, 90), Random.Range(-90, 90));
            hitDirection.Normalize();

            DoHitEffect();
            rigidBody.angularDrag = 2;
            // ForceMode.Force with 50 gives a slow tumble, far weaker than the impulses of the
            // other hits.
            rigidBody.AddTorque(hitDirection * 50f, ForceMode.Force);

            Invoke("WaitAndDie", 3f);
        }

        /// <summary>
        /// Undoes DoHitEffect and clears leftover motion so the body starts still when it is next
        /// made dynamic.
        /// </summary>
        public void RestorePlayer()
        {
            gameObject.layer = LayerMask.NameToLayer("playerAlive");
            rigidBody.isKinematic = true;
            rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            rigidBody.useGravity = false;
            rigidBody.velocity = Vector3.zero;
            rigidBody.angularVelocity = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            facePunchEffect.Reset();
        }

        void WaitAndDie()
        {
            LevelController.instance.OnLevelKilled();
        }

    }
