/*
 * Keeps the windmill scene in step with the player's windmill level. Start fills BladeSprite from
 * the Christmas or the normal blade list, depending on whether the Christmas campaign is running,
 * and shows the center piece only during it. Update polls the level every frame. SetWindmillLevel
 * redraws only when the level differs from the one cached in displayLevel. Higher levels switch to
 * later windmill and blade sprites and add decorations in a fixed order: flag, balcony, street
 * light, plants, then dog house and dog together.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindmillView : MonoBehaviour {
    public GameObject StreetLight;
    public GameObject Plants;
    public GameObject Balcony;
    public GameObject Flag;
    public GameObject DogHouse;
    public GameObject Dog;
    public SpriteRenderer Windmill;
    public SpriteRenderer Blade;
    public List<Sprite> NormalBlade;
    public List<Sprite> XmasBlade;

    public List<Sprite> WindmillSprite;
    public List<Sprite> BladeSprite;
    public GameObject WindmillCenter;
    /// <summary>
    /// Starts at -1, so the first Update redraws for any level other than -1.
    /// </summary>
    private int displayLevel = -1;

    // Use this for initialization
    void Start () {
	    
        // BladeSprite is overwritten in place by index, so XmasBlade and NormalBlade need at least
        // as many entries as BladeSprite. If BladeSprite is empty, the loop never runs and the
        // center piece keeps its scene state.
        for(int i = 0; i < BladeSprite.Count; ++i)
        {
            if (Singleton<GlobalDefine>.Instance.IsDuringXmasCampaigh())
            {
                BladeSprite[i] = XmasBlade[i];
                WindmillCenter.SetActive(true);
            }
            else
            {
                BladeSprite[i] = NormalBlade[i];
                WindmillCenter.SetActive(false);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {

        // A level change shows on the next frame. On frames without a change, the cached level
        // reduces this to one comparison.
        SetWindmillLevel(Singleton<Player>.Instance._playerData.WindmillLevel);
        
    }

    private void SetWindmillLevel(int level)
    {
        // Returning early keeps the six objects and two sprites from being set again every frame.
        if (displayLevel == level)
        {
            return;
        }
        // Windmill sprite index by level: 1 uses 0, 2 and 3 use 1, 4 uses 2, and 5 and up use 3.
        // Blade index: levels 1 and 2 use 0, and 3 and up use 1. For example, level 4 draws
        // WindmillSprite[2] with BladeSprite[1].
        switch (level)
        {
            case 1:
                StreetLight.SetActive(false);
                Plants.SetActive(false);
                Balcony.SetActive(false);
                Flag.SetActive(false);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                // These lookups need at least four WindmillSprite entries and two BladeSprite
                // entries.
                Windmill.sprite = WindmillSprite[0];
                Blade.sprite = BladeSprite[0];
                break;
            case 2:
                StreetLight.SetActive(false);
                Plants.SetActive(false);
                Balcony.SetActive(false);
                Flag.SetActive(false);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                Windmill.sprite = WindmillSprite[1];
                Blade.sprite = BladeSprite[0];
                break;
            case 3:
                StreetLight.SetActive(false);
                Plants.SetActive(false);
                Balcony.SetActive(false);
                Flag.SetActive(false);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                Windmill.sprite = WindmillSprite[1];
                Blade.sprite = BladeSprite[1];
                break;
            case 4:
                StreetLight.SetActive(false);
                Plants.SetActive(false);
                Balcony.SetActive(false);
                Flag.SetActive(false);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                Windmill.sprite = WindmillSprite[2];
                Blade.sprite = BladeSprite[1];
                break;
            // From level 5 on, both sprites stay the same; higher levels differ only in which
            // decorations are active.
            case 5:
                StreetLight.SetActive(false);
                Plants.SetActive(false);
                Balcony.SetActive(false);
                Flag.SetActive(false);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                Windmill.sprite = WindmillSprite[3];
                Blade.sprite = BladeSprite[1];
                break;
            // Level 6 is the first level that shows any decoration.
            case 6:
                StreetLight.SetActive(false);
                Plants.SetActive(false);
                Balcony.SetActive(false);
                Flag.SetActive(true);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                Windmill.sprite = WindmillSprite[3];
                Blade.sprite = BladeSprite[1];
                break;
            case 7:
                StreetLight.SetActive(false);
                Plants.SetActive(false);
                Balcony.SetActive(true);
                Flag.SetActive(true);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                Windmill.sprite = WindmillSprite[3];
                Blade.sprite = BladeSprite[1];
                break;
            case 8:
                StreetLight.SetActive(true);
                Plants.SetActive(false);
                Balcony.SetActive(true);
                Flag.SetActive(true);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                Windmill.sprite = WindmillSprite[3];
                Blade.sprite = BladeSprite[1];
                break;
            case 9:
                StreetLight.SetActive(true);
                Plants.SetActive(true);
                Balcony.SetActive(true);
                Flag.SetActive(true);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                Windmill.sprite = WindmillSprite[3];
                Blade.sprite = BladeSprite[1];
                break;
            case 10:
                StreetLight.SetActive(true);
                Plants.SetActive(true);
                Balcony.SetActive(true);
                Flag.SetActive(true);
                // The dog house and the dog appear together, and only at level 10.
                DogHouse.SetActive(true);
                Dog.SetActive(true);
                Windmill.sprite = WindmillSprite[3];
                Blade.sprite = BladeSprite[1];
                break;
            // A level below 1 or above 10 gets the level 1 look, so a level past 10 hides all
            // decorations again.
            default:
                StreetLight.SetActive(false);
                Plants.SetActive(false);
                Balcony.SetActive(false);
                Flag.SetActive(false);
                DogHouse.SetActive(false);
                Dog.SetActive(false);
                Windmill.sprite = WindmillSprite[0];
                Blade.sprite = BladeSprite[0];
                break;
        }
        // The level is stored only after drawing, so later frames at the same level skip the
        // switch.
        displayLevel = level;
    }

}
