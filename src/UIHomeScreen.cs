/*
 * Drives the home screen HUD: energy and coin counters that count towards new totals in up to 20
 * timed steps, the slide-out menu and hide animations, and buttons that open other UI panels
 * through UIManager. SetTargetEnergy and SetTargetCoin only set up the counting state, and Update
 * advances each counter one step at a time. The navigation handlers first check the
 * GameController's game and control states and return early when these disallow the action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UIHomeScreen : BasicUIController
{

    public Text _EnergyText;
    public Text _CoinText;

    public GameObject iphoneXShift;

    /// <summary>
    /// Final values the counters end on; the last step snaps to them, so rounding in the per-step
    /// amount never shows.
    /// </summary>
    private int _TargetEnergy;
    private int _TargetCoin;

    /// <summary>
    /// Values currently displayed, moved by one per-step amount on each step.
    /// </summary>
    private int _CurrentEnergy;
    private int _CurrentCoin;

    /// <summary>
    /// Steps still to run; Update does nothing for a counter while this is 0.
    /// </summary>
    private int _EnergyCountingStep = 0;
    private int _CoinCountingStep = 0;

    /// <summary>
    /// Amount added per step: the difference divided by 20, truncated as integer division.
    /// </summary>
    private int _EnergyPerStep;
    private int _CoinPerStep;

    /// <summary>
    /// Minimum seconds between steps; the accumulated time must exceed it before a step is taken.
    /// </summary>
    private float _EnergyStepSpeedBound = 0;
    private float _EnergyStepDeltatime = 0;

    private float _CoinStepSpeedBound = 0;
    private float _CoinStepDeltatime = 0;

    public Animator _MenuAnimator;
    public Animator _HideAnimator;

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if(_EnergyCountingStep > 0)
        {
            // The bound is subtracted rather than the time being zeroed, so leftover time carries
            // into the next step; at most one step runs per frame.
            _EnergyStepDeltatime += Time.deltaTime;
            if (_EnergyStepDeltatime > _EnergyStepSpeedBound)
            {
                _EnergyStepDeltatime -= _EnergyStepSpeedBound;
                _CurrentEnergy += _EnergyPerStep;
                _EnergyCountingStep--;

                // The final step replaces the running value with the target, which absorbs any
                // truncation in _EnergyPerStep.
                if (_EnergyCountingStep <= 0)
                    _CurrentEnergy = _TargetEnergy;
                

                _EnergyText.text = _CurrentEnergy.ToString();
            }
        }

        if (_CoinCountingStep > 0)
        {
            // Coin counting follows the same timing and snapping rules as energy.
            _CoinStepDeltatime += Time.deltaTime;
            if (_CoinStepDeltatime > _CoinStepSpeedBound)
            {
                _CoinStepDeltatime -= _CoinStepSpeedBound;
                _CurrentCoin += _CoinPerStep;
                _CoinCountingStep--;

                if (_CoinCountingStep <= 0)
                    _CurrentCoin = _TargetCoin;
                
                _CoinText.text = _CurrentCoin.ToString();
            }
        }
    }

    public void SetTargetEnergy(int target)
    {
        _TargetEnergy = target;
        // The distance decides between an instant update and a 20-step count. For example, from 0
        // to 105 each step adds 5, and after about 20 × 0.05 s the last step sets 105 instead of
        // 100.
        var step = Mathf.Abs(_TargetEnergy - _CurrentEnergy);
        if(step < 20)
        {
            // Small changes set the value at once. The single remaining step makes Update refresh
            // the label; it first adds the old per-step amount, but the snap on the last step
            // restores the target.
            _EnergyStepSpeedBound = 0.05f;
            _EnergyStepDeltatime = 0;
            _EnergyCountingStep = 1;
            _CurrentEnergy = _TargetEnergy;
        }
        else
        {
            _EnergyStepSpeedBound = 0.05f;
            _EnergyStepDeltatime = 0;
            _EnergyCountingStep = 20;
            // Negative when the total drops, so the counter counts down.
            _EnergyPerStep = (_TargetEnergy - _CurrentEnergy) / 20;
        }
    }

    public void SetTargetCoin(int target)
    {
        _TargetCoin = target;

        // Same rule as energy: totals under 20 apart update at once, otherwise the count runs in
        // 20 steps of (target − current) / 20.
        var step = Mathf.Abs(_TargetCoin - _CurrentCoin);
        if (step < 20)
        {
            _CoinStepSpeedBound = 0.05f;
            _CoinStepDeltatime = 0;

            _CurrentCoin = _TargetCoin;
            _CoinCountingStep = 1;
        }
        else
        {
            _CoinStepSpeedBound = 0.05f;
            _CoinStepDeltatime = 0;
            _CoinCountingStep = 20;
            _CoinPerStep = (_TargetCoin - _CurrentCoin) / 20;
        }
    }

    public void OpenMenu()
    {
        _MenuAnimator.SetBool("Open", true);
        // The left function buttons stay hidden while the menu is open, and CloseMenu shows them
        // again.
        Singleton<UIManager>.Instance.GetUIController<UILeftFunctionButton>(UITAG.LeftfunctionButton).HideButton(true);
    }

    public void CloseMenu()
    {
        _MenuAnimator.SetBool("Open", false);
        Singleton<UIManager>.Instance.GetUIController<UILeftFunctionButton>(UITAG.LeftfunctionButton).HideButton(false);
    }

    public void HideMainScreen(bool hide)
    {
        if (hide)
        {
            // CloseMenu shows the left buttons again, so the HideButton call below must come after
            // it to leave them hidden.
            CloseMenu();
        }
        _HideAnimator.SetBool("Hide", hide);
        Singleton<UIManager>.Instance.GetUIController<UILeftFunctionButton>(UITAG.LeftfunctionButton).HideButton(hide);
    }

    public void onClickCamera()
    {
        // Navigation works only during gameplay and is blocked while the meteor or cleaner control
        // state is active.
        if (Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
            return;

        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor) return;
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlCleaner) return;

        var CameraLayoutController = Singleton<UIManager>.Instance.GetUIController<UICameraLayoutControllr>(UITAG.Camrea);
        CameraLayoutController.OpenUI();
    }

    public void onClickAchievement()
    {
        if (Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
            return;

        // Only the meteor state blocks the achievement panel; the cleaner state does not.
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor) return;

        var _achievementUI = Singleton<UIManager>.Instance.GetUIController<UIAchievement>(UITAG.Achievement);
        _achievementUI.OpenUI();
    }

    public void onClickStore()
    {
        if (Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
            return;

        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor) return;
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlCleaner) return;

        var _storeUI = Singleton<UIManager>.Instance.GetUIController<UIStore>(UITAG.Store);
        _storeUI.OpenUI();
        // This opens page 1, onClickDiamondStore opens page 0, and RedirectToStore sets no page.
        _storeUI.SetPage(1);
    }

    public void onClickDiamondStore()
    {
        if (Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
            return;

        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor) return;
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlCleaner) return;

        var _storeUI = Singleton<UIManager>.Instance.GetUIController<UIStore>(UITAG.Store);
        _storeUI.OpenUI();
        _storeUI.SetPage(0);
    }

    public void onClickIllustration()
    {
        if (Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
            return;

        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor) return;
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlCleaner) return;

        var _illustrationUI = Singleton<UIManager>.Instance.GetUIController<UIIllustration>(UITAG.Illustration);
        _illustrationUI.OpenUI();
    }

    public void onClickSetting()
    {
        if (Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
            return;

        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor) return;
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlCleaner) return;

        var _settingUI = Singleton<UIManager>.Instance.GetUIController<UISetting>(UITAG.Setting);
        _settingUI.OpenUI();
    }

    public void OnClickItembag()
    {
        if (Singleton<GameController>.Instance.CurrentGameState != GameState.EGS_Gameplay)
            return;

        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlMeteor) return;
        if (Singleton<GameController>.Instance.CurrentControlState == ControlState.ECS_ControlCleaner) return;


        // Check item contains
        bool hasItem = false;
        // Any item with a count above zero is enough to open the bag; an empty or all-zero bag
        // shows a popup instead.
        foreach (var item in Singleton<Player>.Instance._playerData.ItemBag)
        {
            if (item.Value > 0)
            {
                hasItem = true;
                break;
            }
        }

        if (hasItem)
        {
            var itembagUI = Singleton<UIManager>.Instance.GetUIController<UIItemBag>(UITAG.ItemBag);
            itembagUI.OpenUI();
        }
        else
        {
            var _PopUpUI = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            _PopUpUI.OpenUI();
            // RedirectToStore is passed as the popup's callback, so the store can be opened from
            // the popup.
            _PopUpUI.show(Singleton<TableManager>.Instance._LocalizationTextTable[2186].textDic[Singleton<Player>.Instance._CurrentLanguage], RedirectToStore, null, true, false, true);
        }
    }

    public void RedirectToStore()
    {
        var _storeUI = Singleton<UIManager>.Instance.GetUIController<UIStore>(UITAG.Store);
        _storeUI.OpenUI();
    }

    public void SetMenuVisible(bool visible)
    {
        // Toggles the menu animator's whole GameObject, so hiding it also hides everything under
        // it.
        _MenuAnimator.gameObject.SetActive(visible);
    }

}
