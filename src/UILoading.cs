/*
 * Shows a full-screen loading panel and hides it with a fade. OpenUI activates the panel, restores
 * the text alpha, and picks one of the first three animal and colour pairs plus a random tip.
 * CloseUI sets the animal's "End" flag and starts FadeOutUI, which deactivates the panel once the
 * alpha has dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILoading : MonoBehaviour
{
	public Image background;
	public Text loadingText;
	public Text tipsText;

	public GameObject animalLocate;

	public List<GameObject> loadingAnimal;
	public List<Color> loadingBgColor;

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// The index must be valid in both lists; otherwise the previous animal and colour stay.
	/// Assigning the list colour also restores the background alpha that FadeOutUI lowered.
	/// </summary>
	void SetLoadingType(int index)
	{
		if (loadingAnimal.Count <= index || loadingBgColor.Count <= index)
		{
			return;
		}
		
		if(animalLocate.transform.childCount > 0)
		{
			foreach(Transform child in animalLocate.transform)
			{
				Destroy(child.gameObject);
			}

		}

		background.color = loadingBgColor[index];
		Instantiate(loadingAnimal[index], animalLocate.transform);
	}

	public void OpenUI()
	{
		gameObject.SetActive(true);

		// A fade-out at the last close left the texts transparent.
		var loadingTextColor = loadingText.color;
		loadingTextColor.a = 1;
		loadingText.color = loadingTextColor;
		var tipsColor = tipsText.color;
		tipsColor.a = 1;
		tipsText.color = tipsColor;

		SetLoadingType(UnityEngine.Random.Range(0, 3));

		int tipTableCount = 0;

		// Counts the tip keys from 5001 to 5999 that are present. With 5001–5010 present the count
		// is 10, and the draw below picks 5001–5010. A gap in the keys lets a draw miss, which the
		// ContainsKey check turns into an empty tip.
		for (int i = 1; i < 1000; i++)
		{
			if (Singleton<TableManager>.Instance._LocalizationTextTable.ContainsKey(5000 + i))
			{
				tipTableCount += 1;
			}
		}

		int tipID = UnityEngine.Random.Range(5001, 5001 + tipTableCount);

		if (Singleton<TableManager>.Instance._LocalizationTextTable.ContainsKey(tipID))
		{
			tipsText.GetComponent<UITextTypeEffect>().SetText(Singleton<TableManager>.Instance._LocalizationTextTable[tipID].textDic[Singleton<Player>.Instance._CurrentLanguage]);
		}
		else
		{
			tipsText.GetComponent<UITextTypeEffect>().SetText(string.Empty);
		}


	}

	public void CloseUI()
	{
		var animal = animalLocate.GetComponentInChildren<Animator>();
		if (animal != null)
		{
			animal.SetBool("End", true);
		}
		StartCoroutine(FadeOutUI());
	}

	IEnumerator FadeOutUI()
	{
		// Twenty steps of 0.05 alpha take a full alpha of 1 down to 0 in about one second.
		for (int i = 0; i < 20; i++)
		{
			var bgColor = background.color;
			bgColor.a -= 0.05f;
			background.color = bgColor;

            var loadingTextColor = loadingText.color;
            loadingTextColor.a -= 0.05f;
            loadingText.color = loadingTextColor;

            var tipsColor = tipsText.color;
            tipsColor.a -= 0.05f;
            tipsText.color = tipsColor;

			yield return new WaitForSeconds(0.05f);
		}

		gameObject.SetActive(false);
	}
}
