/*
 * Update drives three timers each frame, all set by the public calls: a straight move from
 * _MoveFrom to _MoveTo, a countdown that hides the speech bubble, and, while AutoMove is on, a tip
 * timer plus a drift to a random ground whenever no move is left. Talk and MoveTo only set state
 * for Update, and a new MoveTo starts from wherever the cloud is now. Text looks an id up in the
 * localization table in the player's current language.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cloud character: it floats over the island, says the tips (texts cloudTipsStart on) every
/// cloudAutoTalkInterval seconds while it moves by itself over the island, and answers what the player does.
/// </summary>
public class CloudManager : Singleton<CloudManager>
{
    public GameObject CloudObject;
    public GameObject Face;
    public Text TalkText;
    public Animator CloudAnimator;
    public GameObject SmokeEffectPrefab;

    private bool _AutoMove;
    private float _TalkTimer;
    private float _TalkLeft;
    private Vector3 _MoveFrom;
    private Vector3 _MoveTo;
    private float _MoveTime;
    private float _MoveLeft;

    public bool AutoMove
    {
        get { return _AutoMove; }
        // Setting AutoMove either way restarts the tip countdown, so the first tip comes a full
        // interval later.
        set { _AutoMove = value; _TalkTimer = 0; }
    }

    void Update()
    {
        if (_MoveLeft > 0)
        {
            _MoveLeft -= Time.deltaTime;
            // Fraction done: with _MoveTime 16 and _MoveLeft 4, t is 0.75; the clamp puts the last
            // frame exactly on _MoveTo, and after that the position is left alone.
            float t = 1 - Mathf.Max(0, _MoveLeft) / _MoveTime;
            CloudObject.transform.position = _MoveFrom + (_MoveTo - _MoveFrom) * t;
        }
        if (_TalkLeft > 0)
        {
            _TalkLeft -= Time.deltaTime;
            // A Talk during the countdown resets it, so the bubble stays up for the newer text.
            if (_TalkLeft <= 0)
                TalkText.gameObject.SetActive(false);
        }
        if (_AutoMove)
        {
            _TalkTimer += Time.deltaTime;
            GlobalDefine define = Singleton<GlobalDefine>.Instance;
            if (_TalkTimer >= define.cloudAutoTalkInterval)
            {
                _TalkTimer = 0;
                // The int Random.Range excludes its maximum, so the id falls in cloudTipsStart to
                // cloudTipsStart + cloudTipsCount - 1; the tip shows for one whole interval.
                Talk(Text(define.cloudTipsStart + Random.Range(0, define.cloudTipsCount)), define.cloudAutoTalkInterval);
            }
            // Between moves it drifts to another ground of the island, at the pace of its first move.
            if (_MoveLeft <= 0)
            {
                System.Collections.Generic.List<TileGround> grounds = Singleton<Player>.Instance.GetAllTileGround();
                Vector3 over = grounds[Random.Range(0, grounds.Count)].transform.position;
                // The z is kept so the cloud keeps its depth.
                MoveTo(new Vector3(over.x, over.y, CloudObject.transform.position.z), 16, false);
            }
        }
    }

    static string Text(int id)
    {
        return Singleton<TableManager>.Instance._LocalizationTextTable[id].textDic[Singleton<Player>.Instance._CurrentLanguage];
    }

    string Reaction()
    {
        GlobalDefine define = Singleton<GlobalDefine>.Instance;
        return Text(define.cloudReactionStart + Random.Range(0, define.cloudReactionCount));
    }

    public void Talk(string text, float seconds)
    {
        TalkText.gameObject.SetActive(true);
        TalkText.text = text;
        _TalkLeft = seconds;
        SetEmotion(CloudEmotion.Talk);
    }

    public void MoveTo(Vector3 position, float seconds, bool talk)
    {
        _MoveFrom = CloudObject.transform.position;
        _MoveTo = position;
        // The floor keeps Update from dividing by zero; a zero-second move ends on the next frame.
        _MoveTime = Mathf.Max(0.01f, seconds);
        _MoveLeft = _MoveTime;
        // The reaction stays up as long as the move takes.
        if (talk)
            Talk(Reaction(), seconds);
    }

    /// <summary>
    /// The cloud comes into the camera's view.
    /// </summary>
    public void moveInScreen()
    {
        Vector3 center = Camera.main.transform.position;
        // Two units right and three up from the camera's center, reached in one second.
        MoveTo(new Vector3(center.x + 2, center.y + 3, CloudObject.transform.position.z), 1f, false);
    }

    public void SetFaceVisible(bool visible)
    {
        Face.SetActive(visible);
    }

    public void SetEmotion(CloudEmotion emotion)
    {
        CloudAnimator.SetInteger("Emotion", (int)emotion);
    }

    public void playSmokeEffect()
    {
        Destroy(Instantiate(SmokeEffectPrefab, CloudObject.transform.position, Quaternion.identity), 2f);
    }

    public void TalkWhenWatering()
    {
        Talk(Reaction(), 3f);
    }

    public void talkWhenShowTileState(TileGround tile)
    {
        Talk(Reaction(), 3f);
    }

    public void talkWhenLackOfEnergy()
    {
        // Id 2019 is the same text the gardener's confirm shows when energy is short.
        Talk(Text(2019), 3f);
    }

    public void TalkWhenClickMonsterHint()
    {
        // The bubble outlasts the one-second move by two seconds.
        moveInScreen();
        Talk(Reaction(), 3f);
    }
}
