/*
 * Help popup with a main page and a list of tabs. Start wires each tab's button to OnTabButton
 * with that tab's index. Opening a tab swaps the main root for the tab root, shows the tab's
 * content and localized title, and resets the scroll view. OnBackButton closes an open tab first
 * and only closes the popup from the main page.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HowToPlayPopup : BaseNGUIPopup
{
	[SerializeField]
	private List<HowToPlayTab> tabs;
	[SerializeField]
	private UILabel tabTitleLabel;
	[SerializeField]
	private UIToggle closeButtonToggle;
	[SerializeField]
	private GameObject mainTabRoot;
	[SerializeField]
	private GameObject tabRoot;
	[SerializeField]
	private UIScrollView contentScrollView;

	/// <summary>
	/// Non-null exactly while a tab is open; OnBackButton uses it to decide what to close.
	/// </summary>
	private HowToPlayTab activeTab;

	protected override void Start()
	{
		base.Start();

		for (var i = 0; i < tabs.Count; i++) {
			// Copies the index per iteration: a for-loop variable is shared, so lambdas capturing
			// i would all see tabs.Count.
			var _i = i;
			tabs[i].Button.onClick.Add (new EventDelegate (() => { OnTabButton(_i); }));		
		}
	}

	private void OnTabButton(int i)
	{
		var tab = tabs [i];
		activeTab = tab;

		tabTitleLabel.text = Localization.Get (tab.Title);

		mainTabRoot.SetActive (false);
		tabRoot.SetActive (true);
		tab.Content.SetActive (true);

		contentScrollView.ResetPosition ();

		// The close toggle is off while a tab is shown and set back on in CloseActiveTab.
		closeButtonToggle.value = false;
	}

	public void OnBackButton()
	{
		if (activeTab != null)
		{
			CloseActiveTab ();
		}
		else
		{
			onCloseButton ();
		}
	}

	private void CloseActiveTab()
	{
		mainTabRoot.SetActive (true);
		tabRoot.SetActive (false);
		// Only the open tab's content was activated, so only that one is hidden.
		activeTab.Content.SetActive (false);
		closeButtonToggle.value = true;
		activeTab = null;
	}

	[Serializable]
	public class HowToPlayTab
	{
		public string Title;
		public GameObject Content;
		public UIButton Button;
	}
}
