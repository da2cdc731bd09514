using UnityEngine;

/// <summary>
/// The newbie steps after the opening: tap the cloud, see the energy, rain on a ground, watch it
/// grow and a creature come; then the game goes on as GameController.AfterOpening says.
/// </summary>
public class NewbieManager : MonoBehaviour
{
    public NewbieStepType Step;

    public void StartNewbie()
    {
        Step = NewbieStepType.Step1_WaitClickCloud;
        Singleton<CloudManager>.Instance.moveInScreen();
        Singleton<CloudManager>.Instance.Talk(Singleton<TableManager>.Instance._LocalizationTextTable[Singleton<GlobalDefine>.Instance.cloudReactionStart].textDic[Singleton<Player>.Instance._CurrentLanguage], 10f);
    }

    /// <summary>
    /// The cloud is tapped: it shows the windmill's energy, then the rain button opens.
    /// </summary>
    public void OnClickCloud()
    {
        if (Step != NewbieStepType.Step1_WaitClickCloud)
            return;
        Step = NewbieStepType.Step2_GainEnergy;
        Singleton<Player>.Instance.gainEnergy(Singleton<GlobalDefine>.Instance.EnergyGainPerClickWindmill[0]);
        Singleton<UIManager>.Instance.PlayEnergyEffect(new Vector3(Screen.width / 2, Screen.height / 2, 0), 3);
        Step = NewbieStepType.Step3_Rain;
        Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;
        Singleton<UIManager>.Instance.GetUIController<UIFunctionButton>(UITAG.FunctionButton).OpenUI();
        Singleton<CloudManager>.Instance.TalkWhenWatering();
    }

    /// <summary>
    /// The first rain: time runs a tick so the ground grows, a creature comes to the tile, and the
    /// newbie steps end.
    /// </summary>
    public void OnFirstRain(TileGround tile)
    {
        if (Step != NewbieStepType.Step3_Rain)
            return;
        Step = NewbieStepType.Step4_TimeSpeed;
        Singleton<Player>.Instance.OnNewbieGroundUpdate();
        Step = NewbieStepType.Step5_CollectAnimal;
        MonsterData monster = tile.MonsterBorn(true);
        if (monster != null)
        {
            tile._TileGroundData._monsters.Add(monster);
            Singleton<MonsterViewManager>.Instance.CreateSearchResultViewByData(monster);
        }
        Step = NewbieStepType.Step6_End;
        Singleton<GameController>.Instance.IsJustEndNewbie = true;
        Singleton<GameController>.Instance.AfterOpening();
    }

    public void DestroyNewbieManager()
    {
        Destroy(gameObject);
    }
}
