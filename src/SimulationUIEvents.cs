/*
 * Connects a simulation panel to SimulationManager and ParameterFacade. A button runs one large
 * fixed game update, a toggle switches auto-simulation, a dropdown lists recipes and applies the
 * chosen one, and another button cycles the background music. Start hides all of these controls
 * and the debug node, so they stay hidden until reactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class SimulationUIEvents : MonoBehaviour {

    public GameObject btn8hrs;
    public Toggle toggleIsSimulate;
    public GameObject worldMap;
    public Dropdown dropDown;
    public Button musicButton;
    public AudioSource audioSource;

    public GameObject DebugNode;

    public List<AudioClip> musics;

    // Use this for initialization
    void Start () {
        btn8hrs.SetActive(false);
        toggleIsSimulate.gameObject.SetActive(false);
        dropDown.gameObject.SetActive(false);
        musicButton.gameObject.SetActive(false);

        DebugNode.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void on8HrsButtonClicked() {
        // Makes a single ParameterFacade.GameUpdate call with the fixed amount 19200.
        Singleton<ParameterFacade>.Instance.GameUpdate(19200);        
    }

    public void onIsSimulateButtonToggled()
    {
        if (toggleIsSimulate.isOn)
        {            
            Singleton<SimulationManager>.Instance.isAutoSimulate = true;
        }
        else {            
            Singleton<SimulationManager>.Instance.isAutoSimulate = false;
        }
    }

    public void resetStrategyOption()
    {
        var S = Singleton<SimulationManager>.Instance;

        // Options are added in recipe order, so each option's index equals its recipe index, which
        // onSelectSimulateStrategy relies on.
        dropDown.ClearOptions();

        var s = new List<string>();
        Debug.Log("Recipe Count : " + S.simprop.recipe.Count);
        for (int i = 0; i < S.simprop.recipe.Count; i++)
        {
            s.Add( S.simprop.recipe[i].memo );
        }


        dropDown.AddOptions(s);
    }

    public void onSelectSimulateStrategy(int index)
    {
        var S = Singleton<SimulationManager>.Instance;
        Debug.Log("on select simulate strategy : value " + dropDown.value);

        // Reads dropDown.value rather than the index argument. CheckRecipe must follow the index
        // change so the strategy matches the new recipe.
        S.simprop.selected_recipe = dropDown.value;
        S.CheckRecipe();

        // Copies the selected recipe's river and desert water values, a constant and a rate for
        // each, into GlobalDefine.
        GlobalDefine.Instance.WaterConsumeSubtractionRiverEffect = S.simprop.recipe[S.simprop.selected_recipe].water_inc_const_river;
        GlobalDefine.Instance.WaterConsumeMultiplierRiverEffect = S.simprop.recipe[S.simprop.selected_recipe].water_inc_rate_river;
        GlobalDefine.Instance.WaterConsumeAddendDesertEffect = S.simprop.recipe[S.simprop.selected_recipe].water_dec_const_desert;
        GlobalDefine.Instance.WaterConsumeMultiplierDesertEffect = S.simprop.recipe[S.simprop.selected_recipe].water_dec_rate_desert;
    }

    public void onChangeMusic()
    {
        // i ends at the position after the current clip. With three clips and the second playing,
        // i is 2 and the third plays. If the last clip is playing, or the clip is not in the list,
        // i equals the count and playback wraps to the first clip.
        int i = 0;
        foreach (var c in musics)
        {
            ++i;
            if (audioSource.clip == c) {
                break;                    
            }
        }

        if (i == musics.Count)
        {
            audioSource.clip = musics[0];
        }
        else {
            audioSource.clip = musics[i];
        }
        // Looping is set each time, so the chosen clip repeats until the button is pressed again.
        audioSource.loop = true;
        audioSource.Play();

        // The label shows i, the value computed by the loop above.
        musicButton.GetComponentInChildren<Text>().text = "Current:" + i;
    }
}
