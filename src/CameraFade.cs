/*
 * Draws a full-screen coloured overlay through OnGUI and fades it toward a target colour in real
 * time, then raises FadeComplete. StartFade records the target colour and a per-second colour
 * step. Each OnGUI call advances the current colour by that step, scaled by the real time since
 * the previous call, and snaps to the target once the remaining alpha gap is smaller than one
 * step. Separately, Update compares the clock with fadeCompleteTime, fires the event once and
 * resets the time to NaN.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour {
	public delegate void CompleteHandler();
	public event CompleteHandler FadeComplete;
	Texture2D m_FadeTexture;
	GUIStyle m_BackgroundStyle = new GUIStyle();
	Color m_CurrentScreenOverlayColor = new Color(0, 0, 0, 0);
	Color m_TargetScreenOverlayColor = new Color(0, 0, 0, 0);
	Color m_DeltaColor = new Color(0, 0, 0, 0);
	int m_FadeGUIDepth = -1000;
	float lastFrameTime;
	/// <summary>
	/// NaN means no fade is pending, and Update raises FadeComplete only while this holds a time.
	/// </summary>
	float fadeCompleteTime = Mathf.NaN;
	
	
	void Awake() {
		m_FadeTexture = new Texture2D(1, 1);
		m_BackgroundStyle.normal.background = m_FadeTexture;
		SetScreenOverlayColor(m_CurrentScreenOverlayColor);
	}
	
	void OnGUI() {
		float deltaTime = Time.realtimeSinceStartup - lastFrameTime;
		lastFrameTime = Time.realtimeSinceStartup;
		if (m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor) {
			// Only alpha decides the snap. For example, a fade from alpha 0 to 1 over 0.5 s gives
			// a delta alpha of 2 per second, so with a 0.1 s frame the colour snaps to the target
			// once the gap drops below 0.2.
			if (Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a) < Mathf.Abs(m_DeltaColor.a) * deltaTime ) {
				m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
				SetScreenOverlayColor(m_CurrentScreenOverlayColor);
				m_DeltaColor = new Color(0, 0, 0, 0);
			} else {
				SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * deltaTime);
			}
		}
		if (m_CurrentScreenOverlayColor.a > 0) {
			GUI.depth = m_FadeGUIDepth;
			// The rectangle starts 10 pixels beyond the left and top edges.
			GUI.Label(new Rect(-10, -10, Screen.width +10, Screen.height + 10), m_FadeTexture, m_BackgroundStyle);
		}
	}
	
	/// Sets the color of the screen overlay and immediately shows it on the screen
	public void SetScreenOverlayColor(Color newScreenOverlayColor) {
		m_CurrentScreenOverlayColor = newScreenOverlayColor;
		m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
		m_FadeTexture.Apply();
	}
	
	public void StartFade(Color newScreenOverlayColor, float fadeDuration) {
		lastFrameTime = Time.realtimeSinceStartup;
		fadeCompleteTime = lastFrameTime + fadeDuration;
		m_TargetScreenOverlayColor = newScreenOverlayColor;
		if (fadeDuration <= 0.0f) {
			SetScreenOverlayColor(newScreenOverlayColor);
		} else {
			m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
		}
	}

	void Update() {
		if (!float.IsNaN(fadeCompleteTime) && (fadeCompleteTime < Time.realtimeSinceStartup)) {
			fadeCompleteTime = Mathf.NaN;
			if (FadeComplete != null) {
				FadeComplete();
			}
		}
	}
	
	//Simple functions
	public void FadeOut(){
		StartFade(Color.black,0.5F);
	}
	public void FadeOut(float time){
		StartFade(Color.black,time);
	}
	public void FadeIn(){
		FadeIn(0.5F);
	}
	public void FadeIn(float time){
		// Starting from opaque black makes the fade always run from fully covered to clear,
		// whatever was showing before.
		SetScreenOverlayColor(new Color(0,0,0,1));
		StartFade(new Color(0,0,0,0),time);
	}
}
