using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shows its child targets when the player enters the sphere trigger and hides them when the player
/// leaves. Each target's OnHit is routed to HandleTargetHit, which counts the hit and passes the
/// sensor and target on to OnTargetHit. Reset clears the count and entry time and re-initializes
/// the targets, which re-arms the trigger.
/// </summary>
public class TargetSensor : MonoBehaviour {

    private Targethit[] targets;
    private int _numShot;
    private float _triggerEnterTime;

    public GameObject targetPrefab;
    public float delay = 0.1f;

    public delegate void TargetHitDelegate(TargetSensor sensor, Targethit target);
    public TargetHitDelegate OnTargetHit;

    public int numShot
    {
        get { return _numShot; }
    }

    void OnTriggerEnter(Collider other)
    {
        // A nonzero entry time means the targets were already shown since the last Reset, so later
        // entries are ignored.
        if (_triggerEnterTime != 0)
            return;
        
        if (other.gameObject.tag != "Player")
            return;

        _triggerEnterTime = Time.timeSinceLevelLoad;
        
		for (int i = 0; i < targets.Length; i++)
		{
			var target = targets[i];
			DOVirtual.DelayedCall(delay * i, target.Show);
		};
    }
    
    void OnTriggerExit(Collider other)
    {
        // Exits within 1.5 s of entry are ignored, so a brief pass leaves the targets showing.
        if (Time.timeSinceLevelLoad - _triggerEnterTime < 1.5f)
            return;
        
        if (other.gameObject.tag != "Player")
            return;
    	for (int i = 0; i < targets.Length; i++)
		{
			var target = targets[i];
        	DOVirtual.DelayedCall(delay * i, target.Hide);
		}
    }

    public void Activate()
    {
        this.GetComponent<SphereCollider>().enabled = true;
    }

    public void Deactivate()
    {
        this.GetComponent<SphereCollider>().enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        targets = GetComponentsInChildren<Targethit>();
        Reset();
    }
    
    void HandleTargetHit(Targethit target)
    {
        _numShot++;
        if (OnTargetHit != null)
            OnTargetHit(this, target);
    }
    
    public void Reset()
    {
        _numShot = 0;
        _triggerEnterTime = 0;

        targets = GetComponentsInChildren<Targethit>();
        
        foreach(Targethit target in targets){
            target.OnHit = HandleTargetHit;
            target.Init();
        }
    }
}
