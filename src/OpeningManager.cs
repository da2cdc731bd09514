using System.Collections;
using UnityEngine;

/// <summary>
/// The opening of a new game. When it has played (or is skipped) the newbie steps follow; skipping
/// skips them too and goes on as GameController.AfterOpening says.
/// </summary>
public class OpeningManager : MonoBehaviour
{
    public float OpeningSeconds = 20f;
    public Animator OpeningAnimator;

    private bool _Playing;

    public void PlayOpening()
    {
        _Playing = true;
        OpeningAnimator.SetTrigger("Play");
        Singleton<GameController>.Instance.CurrentControlState = ControlState.EGS_Opening;
        StartCoroutine(Opening());
    }

    IEnumerator Opening()
    {
        yield return new WaitForSeconds(OpeningSeconds);
        if (!_Playing)
            yield break;
        _Playing = false;
        NewbieManager newbie = Singleton<GameController>.Instance.newbieManager;
        if (newbie != null)
            newbie.StartNewbie();
        else
            Singleton<GameController>.Instance.AfterOpening();
    }

    public void Skip()
    {
        _Playing = false;
        Singleton<GameController>.Instance.AfterOpening();
    }

    public void DestroyOpening()
    {
        Destroy(gameObject);
    }
}
