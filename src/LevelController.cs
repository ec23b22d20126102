/*
 * Runs a sequence of child LevelPoint stages and moves the player's camera rig between a black box
 * staging area and the current stage. OnEnable registers the singleton, collects the stages and
 * parks the rig at the black box. SwitchRigController notifies listeners, plays a sound and
 * toggles the rig state after 1.5 seconds. Entering WORLD inits and plays the current stage, and
 * entering BLACKBOX stops it. The shared index picks the current stage for scoring, navigation and
 * callbacks, while isSwitching blocks a second switch until the delayed toggle has run through
 * SwitchRigState.
 */
using UnityEngine;
using DG.Tweening;

public class LevelController : MonoBehaviour
{
    //Static Vars
    public enum RigState{BLACKBOX, WORLD}
    public delegate void BlackBoxSwitchDelegate();
    public delegate void OnLevelSwitched(string name);
    public delegate void OnPlayStateChanged(string name);
    public delegate void OnRated(int rate);

    //Callbacks
    public BlackBoxSwitchDelegate OnSwitchBlackBoxState;
    public OnLevelSwitched onLevelSwitched;
    public OnRated onRated;
    public OnPlayStateChanged onPlayStateChanged;
    
    //Regular Vars
    private Transform playerRig;
    /// <summary>
    /// Starts as BLACKBOX, the enum's first value, which matches OnEnable placing the rig at the
    /// black box.
    /// </summary>
    private RigState _rigState;
    public bool autoPlay = true;
    public bool debugMode;
    public GameObject pointPrefab;
    public BlackBox blackBox;
    private LevelPoint[] levelPoints;
    /// <summary>
    /// Current position in levelPoints; it starts at 0 and wraps at both ends in NextPoint and
    /// PrevPoint.
    /// </summary>
    private int index;
    /// <summary>
    /// Set when a switch is requested and cleared at the end of SwitchRigState, so extra requests
    /// during the 1.5 second delay are ignored.
    /// </summary>
    private bool isSwitching;
    
    //Static Singelton
    private static LevelController _instance;
    public static LevelController instance
    {
        get {return _instance;}
    }

    public RigState GetRigState()
    {
        return _rigState;
    }

    public LevelPoint GetCurrentLevelPoint()
    {
        return levelPoints[index];
    }

    //Add Points
    public void AddPoints(int points, Vector3 position, Transform parent, string message = "")
    {
        // The graphic starts at zero scale and faces the active camera; the points are credited to
        // the current stage's score, and TotalScore adds the stages together.
        GameObject addPoint = Instantiate(pointPrefab, position, Quaternion.identity);
        if(parent != null){
            addPoint.transform.parent = parent;
        }
        addPoint.transform.localScale = Vector3.zero;
        addPoint.GetComponent<PointGraphic>().target = MainController.instance.GetActiveCameraTransform();
        addPoint.GetComponent<PointGraphic>().DoPoint(points);
        Logger.Log("Added " + points + " to score.");
        levelPoints[index].levelScore.score += points;
    }

    public int GetTotalSavedScore()
    {
        // Returns 0 whatever scores have been recorded.
        return 0;
    }

    public void ResetLevelScore()
    {
        foreach(LevelPoint point in levelPoints)
        {
            point.levelScore.score = 0;
            point.levelScore.monsters = 0;
            point.levelScore.doritos = 0;
        }
    }

    public LevelScore GetCurrentLevelScore()
    {
        return levelPoints[index].levelScore;
    }

    void OnEnable()
    {
        _instance = this;
        // The order of the children in the hierarchy sets the order that NextPoint and PrevPoint
        // walk through.
        levelPoints = GetComponentsInChildren<LevelPoint>();
        playerRig = MainController.instance.GetActiveCameraRig().transform;
        playerRig.position = blackBox.GetPosition();
        blackBox.gameObject.SetActive(true);
    }

    public void RequestNextLevel()
    {
        // With 3 stages and index 2, 2+1 >= 3, so the black box shows END and the rig toggles
        // instead of advancing.
        if(index+1 >= levelPoints.Length)
        {
            blackBox.SetState(BlackBox.BlackBoxState.END);
            SwitchRigController();
        }else{
            blackBox.SetState(BlackBox.BlackBoxState.NONE);
            NextPoint();
        }
    }

    public void OnLevelKilled()
    {
        // A kill while already in the black box only changes the black box state to DEAD.
        if(_rigState == RigState.WORLD)
        {
            SwitchRigController();
        }
        blackBox.SetState(BlackBox.BlackBoxState.DEAD);
    }

    public void OnLevelEnd()
    {
        if(_rigState == RigState.WORLD)
        {
            SwitchRigController();
        }
        blackBox.SetState(BlackBox.BlackBoxState.END);
    }
    
    public void ReplayCurrent()
    {
        levelPoints[index].levelScore.score = 0;
        levelPoints[index].levelScore.monsters = 0;
        levelPoints[index].levelScore.doritos = 0;

        // The toggle from BLACKBOX to WORLD then runs Init and Play on this same stage.
        if(_rigState == RigState.BLACKBOX)
        {
            SwitchRigController();
        }
    }

    void Update()
    {

        // The K key forces a kill even when debugMode is off.
        if(Input.GetKeyDown(KeyCode.K))
        {
            OnLevelKilled();
        }

        if(debugMode)
        {
            if(Input.GetKeyDown(KeyCode.RightArrow))
            {
                //next point
                NextPoint();

            }
            
            if(Input.GetKeyDown(KeyCode.LeftArrow))
            {
                //prev point
                PrevPoint();
            }
        }
    }

    void NextPoint()
    {
        levelPoints[index].Stop();
        index++;
        // With 3 stages, index 2 becomes 3 and wraps to 0.
        if(index >= levelPoints.Length)
        {
            index = 0;
        }
        
        // A zero duration makes the rig jump at once in WORLD state; in BLACKBOX only the
        // indicator and listeners are updated.
        MoveToPoint(levelPoints[index], 0f);

        Init();
        RestorePlayer();
        if(autoPlay)
        {
            Play();            
        }
        
    }
    
    void PrevPoint()
    {
        levelPoints[index].Stop();
        index--;
        if(index < 0)
        {
            // With 3 stages, index 0 becomes -1 and wraps to 2.
            index = levelPoints.Length-1;
        }
        
        MoveToPoint(levelPoints[index], 0f);

        Init();
        RestorePlayer();
        if(autoPlay)
        {
            Play();            
        }
    }

    void Play()
    {
        if(onPlayStateChanged != null){
            onPlayStateChanged("play");
        }
        // Clears the scores of every stage, not only the current one, before the stage starts.
        ResetLevelScore();
        levelPoints[index].Play();
    }

    void Init()
    {
        levelPoints[index].Init();
        if(onPlayStateChanged != null){
            onPlayStateChanged("init");
        }

        // Puts the rig back at its parent's origin with no rotation.
        MainController.instance.GetActiveCameraRig().transform.localPosition = Vector3.zero;
        MainController.instance.GetActiveCameraRig().transform.localRotation = Quaternion.identity;
    }

    void Stop()
    {
        levelPoints[index].Stop();
        if(onPlayStateChanged != null){
            onPlayStateChanged("stop");
        }
    }

    public int TotalScore()
    {
        int total = 0;
        foreach(LevelPoint point in levelPoints)
        {
            total += point.levelScore.score;
        }
        return total;
    }

    //Move Functions
    void MoveToPoint(LevelPoint point, float tweenDur)
    {
        // The indicator is updated in either rig state, so the black box always shows where the
        // next stage begins.
        blackBox.SetIndicator(point.startPos, point.yRot);

        if(_rigState == RigState.WORLD)
        {
            // The rig moves only in WORLD state; when the tween completes, RestorePlayer runs.
            playerRig.DOMove(point.transform.position, tweenDur).SetEase(Ease.Linear).OnComplete(RestorePlayer).OnUpdate(UpdateSceneView);
        }

        if(onLevelSwitched != null)
        {
            onLevelSwitched(levelPoints[index].name);
        }
    }
    void UpdateSceneView()
    {
    }

    void RestorePlayer()
    {
        MainController.instance.GetActiveCameraRig().GetComponent<VivePlayerCollision>().RestorePlayer();
    }

    public void SwitchRigController()
    {
        if(!isSwitching)
        {
            isSwitching = true;
            if(OnSwitchBlackBoxState != null)
            {
                OnSwitchBlackBoxState();
            }
            // Needs an AudioSource on the same GameObject; the state flip waits 1.5 seconds after
            // the sound starts.
            GetComponent<AudioSource>().Play();
            DOVirtual.DelayedCall(1.5f, ToggleRigState);
        }
    }

    void ToggleRigState()
    {
        SwitchRigState( RigState.WORLD == _rigState ? RigState.BLACKBOX : RigState.WORLD);
        if(_rigState == RigState.WORLD)
        {
            Init();
            Play();
        }
        if(_rigState == RigState.BLACKBOX)
        {
            Stop();
        }
    }

    void SwitchRigState(RigState state)
    {
        if(_rigState == state){
            return;
        }
        _rigState = state;
        // Stops any running move tween on the rig so that it cannot pull the rig away from the
        // position set below.
        playerRig.DOKill();
        switch(state)
        {
            case RigState.WORLD:
                // In the world the rig sits on the stage's own position, and the black box is
                // hidden.
                playerRig.position = levelPoints[index].transform.position;
                if(debugMode){
                    MainController.instance.GetActiveCameraRig().GetComponent<SimpleMove>().enabled = true;
                }
                blackBox.gameObject.SetActive(false);
                break;
            case RigState.BLACKBOX:

                //make sure player doesn't have modified pos
                RestorePlayer();
                // The player offset is reset before the rig goes back to the black box position.
                playerRig.position = blackBox.GetPosition();
                if(debugMode){
                    MainController.instance.GetActiveCameraRig().GetComponent<SimpleMove>().enabled = false;
                }
                blackBox.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        isSwitching = false;
    }
}
