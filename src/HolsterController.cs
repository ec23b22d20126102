/*
 * Scene control for the holster: the guns start holstered on Start and Init, are drawn on Play,
 * and are holstered again on Stop.
 */
using UnityEngine;

public class HolsterController: MonoBehaviour, ISceneController
{
    public Holster holster;

    // Use this for initialization
    void Start()
    {
        holster.GunsIn();
    }

    public void Play()
    {
        holster.GunsOut();
    }

    public void Init()
    {
        holster.GunsIn();
    }

    public void Stop()
    {
        holster.GunsIn();
    }
}
