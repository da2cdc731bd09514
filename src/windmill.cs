/*
 * Makes the windmill tappable. Start sets the animation to a resting speed of 0.2. An accepted tap
 * raises it to 2, grants energy, and plays an effect and a sound. OnMouseDown records where the
 * first touch began. OnMouseDrag cancels the tap once that touch strays more than moveCancelBound
 * pixels. OnMouseUp acts only on a tap that was not cancelled, made during gameplay, while the
 * control state is none or rain.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class windmill : MonoBehaviour {
    public static float timeInterval = 0.1f;
    public float deltaTime;

    public Vector2 beginTouch;
    public bool touchCanceled;
    public float moveCancelBound = 50f;

    // Use this for initialization
    void Start () {
        gameObject.GetComponent<Animator>().speed = 0.2f;
    }
	
	// Update is called once per frame
	void Update () {
        // Drops 0.01 per frame, so returning from 2 to about 0.2 takes around 180 frames, about 3
        // seconds at 60 fps.
        if (gameObject.GetComponent<Animator>().speed > 0.2f)
        {
            gameObject.GetComponent<Animator>().speed -= 0.01f;
        }
        // Counts down the timeInterval set by each accepted tap and stops at or just below zero.
        if (deltaTime > 0f)
            deltaTime -= Time.deltaTime;
    }

    public void OnMouseUp()
    {
        List<Touch> InputTouchList = new List<Touch>();

        InputTouchList.AddRange(Input.touches);

        if (InputTouchList.Count > 0)
        {
            // A touch released over a UI element is ignored and clears the cancel flag. Without
            // touches, as with a mouse, this check is skipped.
            if (EventSystem.current.IsPointerOverGameObject(InputTouchList[0].fingerId))
            {
                touchCanceled = false;
                return;
            }
        }


        if (!touchCanceled)
        {
            if (Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
                return;
            if(Singleton<GameController>.Instance.CurrentControlState != ControlState.ECS_None
                && Singleton<GameController>.Instance.CurrentControlState != ControlState.ECS_ControlRain)
                return;

            gameObject.GetComponent<Animator>().speed = 2;
            Vector3 pos = Camera.main.WorldToViewportPoint(gameObject.transform.position);       
            Vector3 screenPos = new Vector3(pos.x * Camera.main.pixelWidth, pos.y * Camera.main.pixelHeight, 0);
            // Random.Range with ints excludes its upper bound, so the effect shows 2 to 4,
            // whatever energy is actually granted below.
            Singleton<UIManager>.Instance.PlayEnergyEffect(screenPos, Random.Range(2, 5));

            Singleton<AudioManager>.Instance.PlayWindmillSoundEffect();

            // achievement check
            int _clickGainEffect = Singleton<GlobalDefine>.Instance.EnergyGainPerClickWindmill[Singleton<Player>.Instance._playerData.WindmillLevel - 1];
            // The gain is read at WindmillLevel minus one, so level 1 uses entry 0. The same
            // amount feeds both the achievement counter and gainEnergy.
            Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.Power_With_Love] += _clickGainEffect;
            Singleton<Player>.Instance.achievementChecker(AchievementCounter.Power_With_Love);


            Singleton<Player>.Instance.gainEnergy(_clickGainEffect);
            deltaTime = timeInterval;
        }
        // Cleared after every release, so a cancelled drag does not block the next tap.
        touchCanceled = false;
    }

    public void OnMouseDrag()
    {
        if (Input.touchCount > 0)
        {
            if (touchCanceled == false)
            {
                // Distance is measured from the touch-down point. With the default bound of 50, a
                // touch 30 right and 40 up from its start sits at exactly 50 and does not cancel.
                if (moveCancelBound < Vector2.Distance(beginTouch, Input.GetTouch(0).position))
                {
                    touchCanceled = true;
                }
            }
        }
    }

    public void OnMouseDown()
    {
        if (Input.touchCount > 0)
        {
            beginTouch = Input.GetTouch(0).position;
            touchCanceled = false;
        }
    }

    public void SetOpeningAnimation(bool isOpening)
    {
        gameObject.GetComponent<Animator>().SetBool("IsOpening", isOpening);
    }
}
