/*
 * Shows an integer score on a TextMesh with a space between digits and, when addzeroes is set,
 * zero-padded to 8 digits: 1234 becomes "0 0 0 0 1 2 3 4". AnimateTo counts from the last target
 * to the new one, redrawing on each tween update.
 */
using UnityEngine;
using DG.Tweening;
[RequireComponent(typeof(TextMesh))]
public class MenuScoreText : MonoBehaviour {

    private int _score;
    private int _animatedScore;
    public bool doublescore;
    public bool addzeroes = true;

    public void SetScore(int score)
    {
        _score = score;
        DrawScore(_score);
    }

    public void AnimateTo(int score, float delay = 0, float duration = 1f)
    {
        _animatedScore = _score;
        _score = score;
        // Because the tween's target is this component, DOKill cancels an animation still running
        // before the new one starts.
        this.DOKill();
        DOTween.To(()=>_animatedScore, x=> _animatedScore = x, _score, duration).SetDelay(delay).SetEase(Ease.Linear).SetId("scoreTween").SetTarget(this).OnUpdate(UpdateScoreTween);
    }

    void Start()
    {
    }

    void UpdateScoreTween()
    {
        DrawScore(_animatedScore);
    }

    void DrawScore(int score)
    {
        GetComponent<TextMesh>().text = FormatScore(score);
    }

    string FormatScore(int score)
    {
        string sc = score.ToString();
        
        if(sc.Length == 0){
            return string.Empty;
        }
        if(addzeroes)
        {
            while(sc.Length < 8)
            {
                sc = "0" + sc;
            }
        }
        string formattedscore = ""+sc[0];
        for(int i = 1; i < sc.Length; i++)
        {
            formattedscore += " "+sc[i];
        }
        return formattedscore;
    }
}
