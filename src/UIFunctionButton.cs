/*
 * Drives the home screen's function buttons, chiefly the rain (watering) toggle, and a hint bar
 * that follows the game controller's current control state. Update polls that state each frame and
 * calls UpdateHint only when it differs from the last state seen, so hint text and rain button
 * animator flags change once per transition. onClickWatering moves from no mode to rain mode, or
 * from rain or any other mode back to none. Each exit path closes the ground info panel,
 * re-enables monster touch, hides the grid around the camera and removes the rain cover.
 * CloseWatering repeats that cleanup without touching the control state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UIFunctionButton : BasicUIController
{
    private bool OpenState = false;
    public Animator rainButtonAnimator;
    public Animator FunctionButtonAnimator;
    public Text HintText;
    public Image HintImage;

    /// <summary>
    /// Last control state the hint was refreshed for; compared against the controller's state every
    /// frame.
    /// </summary>
    ControlState CurrentHintState;

    public static int degree = 35;
    public void init()
    {
    }
    // Start is called before the first frame update
    public void Start()
    {
    }


    // Update is called once per frame
    public void Update()
    {
        // The hint refresh runs before the cache is updated, and UpdateHint reads the live state
        // itself rather than the cached one.
        if (Singleton<GameController>.Instance.CurrentControlState != CurrentHintState)
        {
            UpdateHint();
            CurrentHintState = Singleton<GameController>.Instance.CurrentControlState;
        }
    }
    public void onClickWatering()
    {
        // From no mode, enters rain mode: monster touch colliders are disabled and the grid around
        // the camera and the rain cover are shown.
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_None)
        {
            Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_ControlRain;
            Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(false);
            // Camera position is divided by fixed per-axis factors and truncated toward zero; e.g.
            // x 4.5 gives 3 and y -2.0 gives -1.
            int pointX = (int)(UnityEngine.Camera.main.transform.position.x / 1.49f);
            int pointY = (int)(UnityEngine.Camera.main.transform.position.y / 1.71f);
            // The last argument shows the grid here and hides it on every exit path.
            Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(pointX, pointY, true);
            Singleton<UIManager>.Instance.setRainStateCover(true);
            // The analytics event carries current energy and is sent only while the game state is
            // gameplay.
            if (Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Gameplay)
            {
                Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Map, "ClickRainSkill", "on", Singleton<Player>.Instance._playerData.Energy);
            }
            // Cloud dialogue is triggered only when entering rain mode.
            Singleton<CloudManager>.Instance.TalkWhenWatering();
        }
        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlRain)
        {
            // Leaving rain mode reverses everything shown on entry and logs an off event during
            // gameplay.
            Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;
            UIGroundInfoPanel groundInfo = Singleton<UIManager>.Instance.GetUIController<UIGroundInfoPanel>(UITAG.GroundInfo);
            // isOpened is checked first so CloseUI is called only on an open panel.
            if (groundInfo.isOpened())
            {
                groundInfo.CloseUI();
            }
            Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);
            int pointX = (int)(UnityEngine.Camera.main.transform.position.x / 1.49f);
            int pointY = (int)(UnityEngine.Camera.main.transform.position.y / 1.71f);
            Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(pointX, pointY, false);
            Singleton<UIManager>.Instance.setRainStateCover(false);
            if (Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Gameplay)
            {
                Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Map, "ClickRainSkill", "off", Singleton<Player>.Instance._playerData.Energy);
            }
        }
        else
        {
            // Any other mode is cancelled to no mode with the same cleanup, plus HideHomeScreen
            // with all flags false; no analytics event is sent on this path.
            Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;
            UIGroundInfoPanel groundInfo = Singleton<UIManager>.Instance.GetUIController<UIGroundInfoPanel>(UITAG.GroundInfo);
            if (groundInfo.isOpened())
            {
                groundInfo.CloseUI();
            }
            Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);
            int pointX = (int)(UnityEngine.Camera.main.transform.position.x / 1.49f);
            int pointY = (int)(UnityEngine.Camera.main.transform.position.y / 1.71f);
            Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(pointX, pointY, false);
            Singleton<UIManager>.Instance.setRainStateCover(false);
            Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);
        }
    }
    public void CloseWatering()
    {
        // Performs the rain-off cleanup and logging but leaves CurrentControlState as it is.
        UIGroundInfoPanel groundInfo = Singleton<UIManager>.Instance.GetUIController<UIGroundInfoPanel>(UITAG.GroundInfo);
        if (groundInfo.isOpened())
        {
            groundInfo.CloseUI();
        }
        Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(true);
        int pointX = (int)(UnityEngine.Camera.main.transform.position.x / 1.49f);
        int pointY = (int)(UnityEngine.Camera.main.transform.position.y / 1.71f);
        Singleton<UIManager>.Instance.worldMapGrid.DisplayVisibleGrid(pointX, pointY, false);
        Singleton<UIManager>.Instance.setRainStateCover(false);
        if (Singleton<GameController>.Instance.CurrentGameState == GameState.EGS_Gameplay)
        {
            // Logs the same off event as leaving rain mode through the button.
            Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Map, "ClickRainSkill", "off", Singleton<Player>.Instance._playerData.Energy);
        }
    }
    public void HideButton(bool isHide)
    {
        // Only sets the Hide bool on the function button animator.
        FunctionButtonAnimator.SetBool("Hide", isHide);

    }

    public void UpdateHint()
    {
        // Each listed mode except combine-ground shows the hint with its own localized text in the
        // current language.
        TableManager t = Singleton<TableManager>.Instance;
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_None)
        {           
            // No mode hides the hint and clears both rain button flags.
            HintImage.gameObject.SetActive(false);
            rainButtonAnimator.SetBool("Raining", false);
            rainButtonAnimator.SetBool("Close", false);

        }
        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlRain)
        {
            HintImage.gameObject.SetActive(true);
            // Rain mode is the only state that sets Raining.
            rainButtonAnimator.SetBool("Raining", true);
            rainButtonAnimator.SetBool("Close", false);
            HintText.text = t._LocalizationTextTable[2024].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }

        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor)
        {
            HintImage.gameObject.SetActive(true);
            // Other active modes put the rain button in its Close state with Raining cleared.
            rainButtonAnimator.SetBool("Raining", false);
            rainButtonAnimator.SetBool("Close", true);
            HintText.text = t._LocalizationTextTable[2032].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlStoreDNA)
        {
            HintImage.gameObject.SetActive(true);
            rainButtonAnimator.SetBool("Raining", false);
            rainButtonAnimator.SetBool("Close", true);
            HintText.text = t._LocalizationTextTable[2100].textDic[Singleton<Player>.Instance._CurrentLanguage];

        }
        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_Poison)
        {
            HintImage.gameObject.SetActive(true);
            rainButtonAnimator.SetBool("Raining", false);
            rainButtonAnimator.SetBool("Close", true);
            HintText.text = t._LocalizationTextTable[2101].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_Snowman_Revive)
        {
            HintImage.gameObject.SetActive(true);
            rainButtonAnimator.SetBool("Raining", false);
            rainButtonAnimator.SetBool("Close", true);
            HintText.text = t._LocalizationTextTable[2132].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_DecorationObject)
        {
            HintImage.gameObject.SetActive(true);
            rainButtonAnimator.SetBool("Raining", false);
            rainButtonAnimator.SetBool("Close", true);
            HintText.text = t._LocalizationTextTable[2133].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlCleaner)
        {
            HintImage.gameObject.SetActive(true);
            rainButtonAnimator.SetBool("Raining", false);
            rainButtonAnimator.SetBool("Close", true);
            HintText.text = t._LocalizationTextTable[2068].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_SearchMonster)
        {
            HintImage.gameObject.SetActive(true);
            rainButtonAnimator.SetBool("Raining", false);
            rainButtonAnimator.SetBool("Close", true);
            HintText.text = t._LocalizationTextTable[2139].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
        else if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_CombineGound)
        {
            // Combine-ground sets Close like the other modes but shows no hint.
            HintImage.gameObject.SetActive(false);
            rainButtonAnimator.SetBool("Raining", false);
            rainButtonAnimator.SetBool("Close", true);
        }
        else
        {
            // Unlisted states only hide the hint and leave the animator flags as the previous
            // state set them.
            HintImage.gameObject.SetActive(false);
        }
    }
}
