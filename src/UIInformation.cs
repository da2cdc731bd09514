/*
 * A nine-page information screen. Closing it outside gameplay asks for confirmation and then runs
 * the tutorial follow-up; during gameplay it returns to the settings screen.
 */
using UnityEngine;


public class UIInformation : BasicUIController
{
	public UIPageView pageview;
	public override bool OpenUI()
	{
		base.OpenUI();
		UpdateUI();
		return true;

	}

	public override bool CloseUI()
	{
		base.CloseUI();
		return true;
	}

	public void OnClickConfirmClose()
	{
		GameController.Instance.AfterTutorialInfomation();
		CloseUI();
	}

	public void UpdateUI()
	{
		int totalPage = 9;
		pageview.SetMaxPage(totalPage);
		// Each open resets the view to the first page.
		pageview.MoveToPage(0);
	}

	public void OnClickClose()
	{
		if (GameController.Instance.CurrentGameState != GameState.EGS_Gameplay)
		{
			TextPopUp tpu = UIManager.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
			tpu.OpenUI();
			// The popup shows localization entry 2195, and confirming it runs OnClickConfirmClose.
			tpu.show(TableManager.Instance._LocalizationTextTable[2195].textDic[Player.Instance._CurrentLanguage], OnClickConfirmClose);
		}
		else
		{
			UIManager.Instance.GetUIController<UISetting>(UITAG.Setting).OpenUI();
			CloseUI();
		}
	}
}
