/*
 * Draws a full-screen overlay of one colour and fades it toward a target. StartFade sets the
 * target and a per-second colour delta; OnGUI advances the colour by that delta on each repaint
 * and snaps to the target once the alpha gap is under one step. The overlay is a 1x1 texture
 * rewritten on each colour change and drawn only while its alpha is above zero.
 */
using UnityEngine;

public class FadeCamera : MonoBehaviour {
	
	Texture2D m_FadeTexture;
	
	GUIStyle m_BackgroundStyle = new GUIStyle();
	
	Color m_CurrentScreenOverlayColor = new Color(0f, 0f, 0f, 0f);
	Color m_TargetScreenOverlayColor  = new Color(0f, 0f, 0f, 0f);
	Color m_DeltaColor  = new Color(0f, 0f, 0f, 0f);
	
	int m_FadeGUIDepth = -1000;

	bool m_isFadingVar = false;
	
	void Awake()
	{
		m_FadeTexture = new Texture2D(1, 1);

		m_BackgroundStyle.normal.background = m_FadeTexture;

		SetScreenOverlayColor(m_CurrentScreenOverlayColor);
	}
	
	void OnGUI()
	{
		if(m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor && Event.current.type == EventType.Repaint)
		{
			// Example: alpha 0 to 1 over 0.5 s gives a delta of 2 per second, about 0.033 per step
			// at 60 fps.
			if(Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a) < Mathf.Abs(m_DeltaColor.a) * Time.deltaTime)
			{
				m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
				SetScreenOverlayColor(m_CurrentScreenOverlayColor);
				m_DeltaColor = new Color(0f,0f,0f,0f);
				m_isFadingVar = false;
			}
			else
			{
				SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * Time.deltaTime);
			}
		}
		
		if(m_CurrentScreenOverlayColor.a > 0f)
		{
			GUI.depth = m_FadeGUIDepth;
			GUI.Label(new Rect(-10, -10, Screen.width+10, Screen.height+10), m_FadeTexture, m_BackgroundStyle);
		}
	}
	
	public void SetScreenOverlayColor(Color newScreenOverlayColor)
	{
		m_CurrentScreenOverlayColor = newScreenOverlayColor;
		m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
		m_FadeTexture.Apply();
	}
	
	public void StartFade(Color newScreenOverlayColor, float fadeDuration)
	{
		m_isFadingVar = true;
		if(fadeDuration <= 0.0f)
		{
			m_TargetScreenOverlayColor = newScreenOverlayColor;
			SetScreenOverlayColor(newScreenOverlayColor);
			m_isFadingVar = false;
		}
		else
		{
			m_TargetScreenOverlayColor = newScreenOverlayColor;
			m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / fadeDuration;
		}
	}

	public bool isFading()
	{
		return m_isFadingVar;
	}
}
