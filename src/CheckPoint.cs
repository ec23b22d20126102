/*
 * Raises OnCheckPointPassed and marks itself checked when the active camera rig enters its sphere
 * trigger. DoAnimate speeds the scrolling ring, brightens the light, counts up and shows the
 * score, and schedules a fade-out tagged with a string id. Reset kills that call by the same id
 * and returns the visuals to idle.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent( typeof( SphereCollider ) )]
public class CheckPoint : MonoBehaviour
{
	public delegate void CheckPointPassedDelegate();
	public CheckPointPassedDelegate OnCheckPointPassed;
	public GameObject ring;
	public ScoreCounterGraphic scoreCounterGraphic;
	public Light light;
    Material ringMaterial;
	public float showDuration = 10f;
	float ringSpeed = 0.1f;
	int _points = 0;
	bool _isChecked = false;
	Vector3 ringOffset = Vector3.zero;

	void OnTriggerEnter(Collider other) {
		if (other.gameObject == MainController.instance.GetActiveCameraRig()) {
			if( OnCheckPointPassed != null )
				OnCheckPointPassed();

			IsChecked = true;
		}
	}

	public void SetTriggerActive( bool active )
	{ 
		GetComponent< SphereCollider >().enabled = active;
	}

	public void SetBasePoints( int p )
	{
		scoreCounterGraphic.SetPoints( p );
	}

	public void Reset()
	{
		KillAutoFadeOut();
		scoreCounterGraphic.Hide( 0f );
		ringSpeed = 0.1f;
		light.intensity = 0f;
	}

	void KillAutoFadeOut()
	{
		// Passing false kills the call without completing it, so FadeOut does not run.
		DOTween.Kill( "checkPointFadeOutDelayedCall", false );
	}

	void FadeOut()
	{
		Debug.Log( "fade out score!" );
		scoreCounterGraphic.Hide( 2f );
	}

	public void DoAnimate( int score )
	{
		// The true argument makes the delay ignore Time.timeScale.
		DOVirtual
			.DelayedCall( showDuration, FadeOut, true )
			.SetId( "checkPointFadeOutDelayedCall" );

		// Eases ringSpeed from 0.1 to 1 over one second, which speeds up the texture scroll in
		// Update.
		DOTween
			.To( () => ringSpeed, x => ringSpeed = x, 1, 1 )
			.SetEase( Ease.InOutCirc );
		light.DOIntensity( 5f, 3f );
		scoreCounterGraphic.DOScoreCount( score, 2f );
		scoreCounterGraphic.Show( 1f );
	}

	public bool IsChecked
	{ 
		get { return _isChecked; }
		set
		{  
			if( value == _isChecked ) return;

			_isChecked = value;
		}
	}

	void Start()
    {
        // Renderer.material returns a per-renderer instance, so scrolling does not alter other
        // rings that share the asset.
        ringMaterial = ring.GetComponent<Renderer>().material;
		scoreCounterGraphic.Hide( 0f );
		IsChecked = false;
    }

    void Update()
    {
        ringOffset.y += ringSpeed * Time.deltaTime;
        ringMaterial.SetTextureOffset("_MainTex", ringOffset);
    }
}
