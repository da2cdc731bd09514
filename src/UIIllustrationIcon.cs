/*
 * Shows one field guide icon for a monster. SetMonsterByID must come before SetMonsterState,
 * because the sprite paths are built from monsterID. Appear, Discover and Extinct load matching
 * icons from Resources, while Disappear and Undiscover show the number over EmptySprite. Update
 * keeps the animator's Shining flag on only in Appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIllustrationIcon : MonoBehaviour
{
	public Sprite EmptySprite;
	public Text NumberText;
	public Image IconImage;
	public Material grayscaleMaterial;
	private MonsterState MonsterState;

	public int monsterID;

	
	void Start()
	{

	}

	
	void Update()
	{
		if (MonsterState == MonsterState.Appear)
		{
			gameObject.GetComponent<Animator>().SetBool("Shining", true);
		}
		else
		{
			gameObject.GetComponent<Animator>().SetBool("Shining", false);
		}
	}

	public void SetMonsterByID(int ID)
	{
		NumberText.text = ID.ToString();
		monsterID = ID;
	}

	public void SetMonsterState(MonsterState state)
	{
		MonsterState = state;
		switch (MonsterState)
		{
			case MonsterState.Appear:
				NumberText.gameObject.SetActive(false);
				// With monsterID 7 this loads "MonsterIcon/Icon_007_Undiscover". If the load
				// fails, the previous sprite is kept.
				string appearPath = string.Format("MonsterIcon/Icon_{0:000}_Undiscover", monsterID);
				Sprite appearIcon = Resources.Load<Sprite>(appearPath);
				if (appearIcon) IconImage.sprite = appearIcon;
				break;
			case MonsterState.Disappear:
				NumberText.gameObject.SetActive(true);
				IconImage.sprite = EmptySprite;
				break;
			case MonsterState.Discover:
				NumberText.gameObject.SetActive(false);
				string discoverPath = string.Format("MonsterIcon/Icon_{0:000}", monsterID);
				Sprite discoverIcon = Resources.Load<Sprite>(discoverPath);
				if (discoverIcon) IconImage.sprite = discoverIcon;
				break;
			case MonsterState.Extinct:
				NumberText.gameObject.SetActive(false);
				string extinctPath = string.Format("MonsterIcon/Icon_{0:000}_Extinct", monsterID);
				Sprite extinctIcon = Resources.Load<Sprite>(extinctPath);
				if (extinctIcon) IconImage.sprite = extinctIcon;
				break;
			case MonsterState.Undiscover:
				NumberText.gameObject.SetActive(true);
				IconImage.sprite = EmptySprite;
				break;
			default:
				break;
		}
	}




}
