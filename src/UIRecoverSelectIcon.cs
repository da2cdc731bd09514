/*
 * Renders one entry of the recovery list: the monster's ID, the held count, and a sprite chosen
 * from the monster's discovery state. UIRecoverSelect calls SetMonsterByID first, then SetCount,
 * and then SetMonsterState when the player has an illustration record for the monster.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRecoverSelectIcon : MonoBehaviour
{
    public Sprite EmptySprite = null;
    public Text NumberText = null;
    public Image IconImage = null;
    public Material grayscaleMaterial = null;
    MonsterState MonsterState;
    public int monsterID;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //直接用ID 改變icon 顯示
    public void SetMonsterByID(int ID)
    {
        // SetCount overwrites this text when it is called next.
        NumberText.text = ID.ToString();
        monsterID = ID;
    }
    public void SetCount(int count)
    {
		NumberText.text = "X" + count.ToString();
    }

    /// <summary>
    /// The monster ID is padded to three digits in resource paths, so ID 7 loads
    /// "MonsterIcon/Icon_007".
    /// </summary>
    public void SetMonsterState(MonsterState state)
    {
        this.MonsterState = state;
        switch (this.MonsterState)
        {
            case MonsterState.Appear:
                {
                    string Path = string.Format("MonsterIcon/Icon_{0:000}_Undiscover", this.monsterID);
                    // Resources.Load returns null when the path is missing, and that null is
                    // assigned directly here and in the Extinct case.
                    IconImage.sprite = Resources.Load<Sprite>(Path);
                }
                break;
            case MonsterState.Disappear:
                {
                    IconImage.sprite = EmptySprite;
                }
                break;
            case MonsterState.Discover:
                {
                    string Path = string.Format("MonsterIcon/Icon_{0:000}", this.monsterID);
                    Sprite sp = Resources.Load<Sprite>(Path);
                    // The sprite is replaced only if it loaded, so a missing discovered icon keeps
                    // the current sprite.
                    if(sp)
                        IconImage.sprite = sp;
                }
                break;
            case MonsterState.Extinct:
                {
                    string Path = string.Format("MonsterIcon/Icon_{0:000}_Extinct", this.monsterID);
                    IconImage.sprite = Resources.Load<Sprite>(Path);
                }
                break;
            case MonsterState.Undiscover:
                {
                    IconImage.sprite = EmptySprite;
                }
                break;
        }
    }
}
