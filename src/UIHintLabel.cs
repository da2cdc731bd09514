/*
 * Shows queued hint messages one at a time with a slide-in animation. Update dequeues a message
 * only while nextEvent is set, and not during the opening or a snapshot. DelaySlideOut triggers
 * the leave animation two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHintLabel : MonoBehaviour {
  Queue<string> eventQueue = new Queue<string>();
  public Text content;
  public Text title;
  public Animator animator;
  /// <summary>
  /// Starts true so the first queued message shows at once.
  /// </summary>
  bool nextEvent = true;


  public void addEvent(string content) {
    eventQueue.Enqueue(content);
  }

  public void SlideIn() {
    animator.SetTrigger("SlideIn");
  }

  public void DelaySlideOut() {
    StartCoroutine(SlideOut());
  }

  public IEnumerator SlideOut() {
    yield return new WaitForSeconds(2f);
    animator.SetTrigger("Leave");
  }

  public void endOfEvent() {
    nextEvent = true;
  }

  void Update() {
    if (nextEvent && eventQueue.Count > 0 && Singleton<GameController>.Instance._CurrentGameState != GameState.EGS_Opening && Singleton<GameController>.Instance._ControlState != ControlState.ECS_Snapshot) {
      string e = eventQueue.Dequeue();
      title.gameObject.GetComponent<TextAdjustment>().ReEnable();
      content.text = e;
      // Later messages wait in the queue until endOfEvent sets this back.
      nextEvent = false;
      SlideIn();
    }
  }



}
