/*
 * Represents one level stage. Start reads an optional "StartPos" child for the start position and
 * yaw, hides it, and gathers every ISceneController on this object, and Init, Play and Stop pass
 * on to each of them. The score object is created on first access, so levelScore is never null.
 */
using UnityEngine;

public class LevelPoint : MonoBehaviour {
    
    public string levelName;
    public string objective;
    Vector3 _startPos;
    private float _yRot;

    private ISceneController[] sceneControllers;
    private LevelScore _levelScore;
    public LevelScore levelScore
    {
        get {
            if(_levelScore == null)
            {
                _levelScore = new LevelScore();
            }
            return _levelScore; 
        }
    }

    public Vector3 startPos
    {
        get { return _startPos; }
    }

    public float yRot
    {
        get { return _yRot; }
    }

    public void OnLevelEnd()
    {
        LevelController.instance.RequestNextLevel();
    }

    void Start()
    {
        Transform pos = transform.FindChild("StartPos");
        if(pos != null)
        {
            // The position is the child's local offset under this stage, while the yaw comes from
            // its world rotation; without the child the position stays zero and the yaw is this
            // stage's own.
            _startPos = pos.localPosition;
            _yRot = pos.rotation.eulerAngles.y;
            pos.gameObject.SetActive(false);
        }else{
            _yRot = transform.rotation.eulerAngles.y;
        }

        Component[] comps = GetComponents(typeof(ISceneController));
        sceneControllers = new ISceneController[comps.Length];
        int count = 0;
        foreach(var comp in comps)
        {
            sceneControllers[count++] = (comp as ISceneController);   
        }
    }

    public void Init()
    {
        // The array is filled in Start, so calls that arrive before Start do nothing.
        if(sceneControllers != null)
        {
            foreach(ISceneController controller in sceneControllers)
            {
                controller.Init();
            }
        }
    }

    public void Play()
    {
        if(sceneControllers != null)
        {
            foreach(ISceneController controller in sceneControllers)
            {
                controller.Play();
            }
        }
    }

    public void Stop()
    {
        if(sceneControllers != null)
        {
            foreach(ISceneController controller in sceneControllers)
            {
                controller.Stop();
            }
        }
    }
}
