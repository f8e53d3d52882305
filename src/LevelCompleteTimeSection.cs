/*
 * Counts the shown completion time up from zero to the run's time, then reveals the previous best
 * time when the star event fires or the section is skipped.
 */
using UnityEngine;

public class LevelCompleteTimeSection : LevelCompleteSection {
  public GameObject TitleBest;
  public GameObject TitleBestValue;
  
  private bool done;
  
  public override void Start() {
    base.Start();
    
    Title.GetComponent<SimpleText>().SetStringID("YOUR TIME");
    TitleBest.GetComponent<SimpleText>().SetStringID("YOUR BEST TIME");
    TitleBestValue.GetComponent<SimpleText>().SetText(ToTimeString(LevelCompleteScreen.PreviousBestCompletionTime));
    TitleBest.active = false;
    TitleBestValue.active = false;
    EventStar += OnStar;
  }

  private void OnDisable() {
    EventStar -= OnStar;
  }

  public override void SetComplete() {
    base.SetComplete();

    OnStar(true);
  }

  private void OnStar(bool big) {
      TitleBest.active = true;
      TitleBest.renderer.enabled = true;
      TitleBestValue.active = true;
      TitleBestValue.renderer.enabled = true;
  }
  
  public override void Update() {
    base.Update();
    // A startTime of 0 means the animation hasn't begun.
    if (startTime == 0 || done) { return; }
    
    float t = Time.time - startTime;
    // Progress is clamped at 1, so the last frame shows exactly CompletionTime and updates then
    // stop.
    float progress = Mathf.Min(1.0f, t / TickDuration);
    float shownTime = LevelCompleteScreen.Result.CompletionTime * progress;
    
    Value.GetComponent<SimpleText>().SetText(ToTimeString(shownTime));
    
    if (progress == 1.0f) {
      done = true;
    }
  }
  
  public static string ToTimeString(float time) {
    // For example, 84.24 gives sec 24.24 and one minute, which formats as "01:24.240".
    float sec = time % 60;
    return ((int)((time - sec) / 60)).ToString("D2") + ":" + sec.ToString("00.000"); 
  }
}
