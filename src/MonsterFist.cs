using UnityEngine;
using DG.Tweening;

public class MonsterFist : MonoBehaviour
{

    private SphereCollider collider;
    private AudioSource audio;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag=="Player")
        {
            // Hands the fist position to any OnHitPunched receiver on the player object;
            // SendMessage fails at run time if none exists.
            other.gameObject.SendMessage("OnHitPunched",transform.position);
            audio.Play();
        }
    }
    // Use this for initialization
    void Start()
    {
        audio=GetComponent<AudioSource>();
        collider = GetComponent<SphereCollider>();
        collider.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {  

    }

    /// <summary>
    /// Calling again restarts the window; the earlier delayed call is tied to this object, so it is
    /// killed first.
    /// </summary>
    public void EnableColliderForDuration(float duration)
    {
        collider.enabled = true;
        this.DOKill();
        DOVirtual.DelayedCall(duration, DisableCollider).SetTarget(this);
    }

    /// <summary>
    /// The null check covers a delayed call that fires after this component is destroyed.
    /// </summary>
    private void DisableCollider()
    {
        if (collider == null)
            return;
        this.DOKill();
        collider.enabled = false;
    }

    public bool isColliderEnabled()
    {
        return collider.enabled;
    }

    void OnDestroy()
    {
                
        this.DOKill();
    }
}
