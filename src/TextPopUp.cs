/*
 * Shows a text pop-up with one or two buttons and runs the stored yes or no callback on a click.
 * Every show overload funnels into the full one, which opens the UI if needed and picks the button
 * layout by animator trigger.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TextPopUp : BasicUIController {
	public Text content;
	public Button yesButton;
	public Button noButton;

	private Action yesAction;
	private Action noAction;

	public Animator TextPopUpAnimator;

	private bool AutoClose = false;
	private bool backgroundClose = false;

	public void show(string text, Action yes, Action no, bool autoClose, bool OneOption, bool backgroundClose = true) {
		if (!gameObject.activeSelf) {
			OpenUI();
		}
		content.text = text;
		yesAction = yes;
		noAction = no;
		AutoClose = autoClose;
		this.backgroundClose = backgroundClose;
		if (OneOption) {
			TextPopUpAnimator.SetTrigger("One");
		} else {
			TextPopUpAnimator.SetTrigger("Two");
		}
	}

	public void show(string text) {
		// Message-only form: one button, no callbacks, closes on click.
		show(text, null, null, true, true);
	}

	public void show(string text, Action yes, Action no = null) {
		// Omitting the no callback selects the one-button layout.
		show(text, yes, no, true, no == null);
	}

	public void yesActionFunc() {
		if (yesAction != null) {
			yesAction.Invoke();
		}
		if (AutoClose) {
			CloseUI();
		}
	}

	public void noActionFunc() {
		if (noAction != null) {
			noAction.Invoke();
		}
		if (AutoClose) {
			CloseUI();
		}
	}

	public void OnClickBackground() {
		if (backgroundClose) {
			CloseUI();
		}
	}

	/// <summary>
	/// Clearing callbacks stops a later click from running the previous caller's action.
	/// </summary>
	public override bool CloseUI() {
		yesAction = null;
		noAction = null;
		base.CloseUI();
		return true;
	}
}
