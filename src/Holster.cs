/*
 * Moves two guns between holster slots and the hands, also swapping music and plasma-ball scale. A
 * Hand-tagged collider entering the trigger calls GunsOut, which acts only until GunsIn resets
 * gunsOut. GunsOut disables the trigger, glides each gun onto its hand's gunPos and shrinks the
 * balls. GunsIn snaps the guns back into the holster, re-enables the trigger and regrows the
 * balls. Each side updates the hands' holdingGun and raises OnGunsOut or OnGunsIn.
 */
using UnityEngine;
using DG.Tweening;

public class Holster : MonoBehaviour
{
    public delegate void OnGunsOutDelegate();
    public delegate void OnGunsInDelegate();

    public GameObject gunLeft;
    public GameObject gunRight;

    public handScript handLeft;
    public handScript handRight;

    public Transform holsterLeft;
    public Transform holsterRight;

    public Transform plasmaBallOne;
    public Transform plasmaBallTwo;

    public AudioSource music;

    public OnGunsOutDelegate OnGunsOut;
    public OnGunsInDelegate OnGunsIn;

    Vector3 gunScale;

    bool gunsOut = false;

    public AudioClip music_gunsIn;
    public AudioClip music_gunsOut;

    // Use this for initialization
    void Start()
    {
        // The left gun's scale is cached once and restored on both guns each time they are drawn.
        gunScale = gunLeft.transform.localScale;

    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Holster Trigger enter: " + other.name);
        if (other.tag == "Hand") {

            GetComponent<AudioSource>().Play();
            GunsOut();
		}

    }

    public void GunsIn()
    {
        gunsOut = false;
        GetComponent<SphereCollider>().enabled = true;
        gunLeft.SetActive(true);
        gunLeft.transform.parent = holsterLeft;
        gunLeft.transform.localPosition = Vector3.zero;
        gunLeft.transform.localRotation = Quaternion.identity;
        handLeft.holdingGun = false;

        gunRight.SetActive(true);
        gunRight.transform.parent = holsterRight;
        gunRight.transform.localPosition = Vector3.zero;
        gunRight.transform.localRotation = Quaternion.identity;
        handRight.holdingGun = false;
        music.Stop();
        music.clip = music_gunsIn;
        music.Play();

        plasmaBallOne.DOScale(Vector3.one, 1f);
        plasmaBallTwo.DOScale(Vector3.one, 1f);

        if (OnGunsIn != null)
        {
            OnGunsIn();
        }
    }

    public void GunsOut()
    {

        if (gunsOut == false)
        {
            float gunMoveTime = 0.3f;
            Ease ease = Ease.Linear;
            // Turning the trigger off stops a hand from drawing again while the guns are out;
            // GunsIn turns it back on.
            GetComponent<SphereCollider>().enabled = false;

            gunLeft.SetActive(true);
            gunLeft.transform.parent = handLeft.gunPos;
            // Reparenting keeps the gun's world pose, so the 0.3 s tweens glide it from the
            // holster into the hand.
            gunLeft.transform.DOLocalMove(Vector3.zero, gunMoveTime).SetEase(ease);
            gunLeft.transform.DOLocalRotateQuaternion(Quaternion.identity, gunMoveTime).SetEase(ease);
            gunLeft.transform.localScale = gunScale;
            music.Stop();
            music.clip = music_gunsOut;
            music.Play();
            handLeft.holdingGun = true;

            gunRight.SetActive(true);
            gunRight.transform.parent = handRight.gunPos;
            gunRight.transform.DOLocalMove(Vector3.zero, gunMoveTime).SetEase(ease);
            gunRight.transform.DOLocalRotateQuaternion(Quaternion.identity, gunMoveTime).SetEase(ease);
            gunRight.transform.localScale = gunScale;
            handRight.holdingGun = true;

            plasmaBallOne.DOScale(Vector3.zero, 1f);
            plasmaBallTwo.DOScale(Vector3.zero, 1f);
            

            if (OnGunsOut != null)
            {
                OnGunsOut();
            }
            // The flag is set only after OnGunsOut has run; GunsIn, which has no such guard,
            // clears it.
            gunsOut = true;
         }

    }


    // Update is called once per frame
    void Update()
    {

    }
}
