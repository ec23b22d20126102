/*
 * A bullet that hands its visuals and sound to every BulletEffect_Abstract component on its
 * object. Play fires each effect's Play, sets velocity along up and deactivates after
 * aliveDuration. A collision freezes the body, fires each effect's Hit and restarts the
 * deactivation timer at three seconds. Reset clears velocity and the kinematic flag and resets
 * each effect.
 */
using UnityEngine;

public class NewBullet : Bullet_Abstract {

    public float speed;

    private float aliveDuration = 3.0f;


    BulletEffect_Abstract[] bulletEffect;
    Rigidbody rb;
    SphereCollider sphereCollider;

    // Use this for initialization
    void Awake () {
        
        // Collected once in Awake, so effects added later are not called.
        bulletEffect = GetComponents<BulletEffect_Abstract>(); //should be one for each type
        rb = GetComponent<Rigidbody>();
        sphereCollider = GetComponent<SphereCollider>();
        
        
    }

    public override void Play() {
        //play 

        foreach (BulletEffect_Abstract b in bulletEffect) {
            b.Play();
        }

        rb.velocity = transform.up * speed;
        Invoke("Cleanup", aliveDuration);
    }

    public override void AddRelativeVelocity(Vector3 v) {
        //do nothing now
    }

    void OnCollisionEnter(Collision col) {

        rb.isKinematic = true;
        rb.velocity = Vector3.zero;

        foreach (BulletEffect_Abstract b in bulletEffect) {
            b.Hit();
        }
        // CancelInvoke drops every pending Invoke on this behaviour, so each collision moves
        // deactivation to three seconds from that moment.
        CancelInvoke();
        Invoke("Cleanup", 3f);


    }

    public override void Reset() {
        
        rb.velocity = Vector3.zero;
        rb.isKinematic = false;
        foreach (BulletEffect_Abstract b in bulletEffect) {
            b.Reset();
        }
    }

    public void Cleanup() {
        gameObject.SetActive(false);
    }
}
