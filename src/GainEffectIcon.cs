/*
 * Moves an object along a quadratic curve from a start point to a target and then destroys it.
 */
using UnityEngine;

public class GainEffectIcon : MonoBehaviour
{
  Vector3 TargetPosition;
  Vector3 ThirdPosition;
  Vector3 BeginPosition;
  float DurationTime;
  float deltatime;
  bool start;

  // Use this for initialization
  void Start () {
		
  }

  // Update is called once per frame
  void Update () {
    // Nothing moves until PlayEffect sets start.
    if( start )
    {
      deltatime += Time.deltaTime;
      float ratio = deltatime / DurationTime;
      // Quadratic Bezier with ThirdPosition as the control point; a ratio of 0.5 weights begin
      // 0.25, control 0.5 and target 0.25.
      this.gameObject.transform.position = BeginPosition * (1 - ratio) * (1 - ratio) + ThirdPosition * (1 - ratio) * ratio * 2 + TargetPosition * ratio * ratio;
      if( DurationTime < deltatime ) Destroy(this.gameObject);
    }
  }

  public void PlayEffect(Vector3 begin, Vector3 Target, float duration)
  {
    TargetPosition = Target;
    BeginPosition = begin;
    // The offset of up to 250 units makes each icon arc differently.
    ThirdPosition = begin + new Vector3(Random.Range(-250.0f,250.0f), Random.Range(-250.0f, 250.0f),0);
    DurationTime = duration;
    start = true;
  }
}
