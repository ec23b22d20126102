/*
 * Chooses the playback type from Config.Platform in OnEnable and otherwise keeps the inspector
 * value, then registers the singleton. Start turns off every camera object and the level
 * controller, turns the level controller back on only for Cardboard or Gear VR, and activates the
 * rig and head for the chosen type. The two getters map the type to its objects, and any unmatched
 * type falls back to the debug camera.
 */
using UnityEngine;

public class MainController : MonoBehaviour
{
    public enum PlayBackType { DEBUG, GEARVR, CARDBOARD };
    public PlayBackType playbackType;

    public GameObject camera_cine;
    
    public GameObject camera_debug;
    
    public GameObject rig_gearvr;
    public Transform head_gearvr;
    
    public GameObject camera_cardboard;
    public Transform head_cardboard;
    

    public GameObject levelControl;

    private static MainController _instance;
    public static MainController instance
    {
        get {return _instance;}
    }

    void OnEnable()
    {
        if(Config.Platform == Config.PLATFORM.CARDBOARD){
            playbackType = PlayBackType.CARDBOARD;
        }else if(Config.Platform == Config.PLATFORM.OVR){
            playbackType = PlayBackType.GEARVR;
        }
        _instance = this;
    }
    
    void Start()
    {
        camera_cine.SetActive(false);
        camera_debug.SetActive(false);
        rig_gearvr.SetActive(false);
        camera_cardboard.SetActive(false);
        levelControl.SetActive(false);

        // Turning levelControl on here, after OnEnable has set the singleton, lets
        // LevelController.OnEnable read MainController.instance; in DEBUG it stays off.
        if(playbackType == PlayBackType.CARDBOARD || playbackType == PlayBackType.GEARVR)
        {
            levelControl.SetActive(true);
        }

        GetActiveCameraRig().SetActive(true);
        // For Gear VR the head is a separate transform from the rig, so it is activated as well.
        GetActiveCameraTransform().gameObject.SetActive(true);
        
    }

    public GameObject GetActiveCameraRig()
    {
        GameObject camera_rig;
        
        switch(playbackType)
        {
            case PlayBackType.DEBUG:
                camera_rig = camera_debug;
                break;
            case PlayBackType.GEARVR:
                camera_rig = rig_gearvr;
                break;
            case PlayBackType.CARDBOARD:
                camera_rig = camera_cardboard;
                break;
            default:
                camera_rig = camera_debug;
                break;
        }
        return camera_rig;
    }
    public Transform GetActiveCameraTransform()
    {
        Transform camera_t;
        
        switch(playbackType)
        {
            case PlayBackType.DEBUG:
                camera_t = camera_debug.transform;
                break;
            case PlayBackType.GEARVR:
                camera_t = head_gearvr;
                break;
            case PlayBackType.CARDBOARD:
                camera_t = head_cardboard;
                break;
            default:
                camera_t = camera_debug.transform;
                break;
        }
        return camera_t;
    }
    
    
}
