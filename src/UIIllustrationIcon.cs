using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single field guide grid cell showing a creature's number or icon by discovery state.
/// </summary>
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

	
	/// <summary>
	/// Sets the Animator every frame so "Shining" follows the latest state; only Appear shines.
	/// </summary>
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
				// Appear uses the undiscovered artwork; ids are padded to three digits, e.g.
				// Icon_007_Undiscover.
				string resURL1 = string.Format("MonsterIcon/Icon_{0:000}_Undiscover", monsterID);
				Sprite icon = Resources.Load<Sprite>(resURL1);
				// A missing resource keeps the previous sprite instead of blanking the icon.
				if (icon) IconImage.sprite = icon;
				break;
			// Disappear and Undiscover both show the number over the empty sprite.
			case MonsterState.Disappear:
				NumberText.gameObject.SetActive(true);
				IconImage.sprite = EmptySprite;
				break;
			case MonsterState.Discover:
				NumberText.gameObject.SetActive(false);
				string resURL3 = string.Format("MonsterIcon/Icon_{0:000}", monsterID);
				Sprite icon2 = Resources.Load<Sprite>(resURL3);
				if (icon2) IconImage.sprite = icon2;
				break;
			case MonsterState.Extinct:
				NumberText.gameObject.SetActive(false);
				string resURL4 = string.Format("MonsterIcon/Icon_{0:000}_Extinct", monsterID);
				Sprite icon3 = Resources.Load<Sprite>(resURL4);
				if (icon3) IconImage.sprite = icon3;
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
