/*
 * Title menu where Play loads "MenuDifficulty", Settings loads "MenuSettings" and Escape quits,
 * each loading on click without fading or highlighting.
 */
using UnityEngine;

public class MenuMain : MonoBehaviour
{
	[SerializeField] private Button m_play;
	[SerializeField] private Button m_settings;

	private void Start()
	{
		m_play.Click += PlayClick;
		m_settings.Click += SettingsClick;
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	private void PlayClick( Button button, Vector3 pointer)
	{
		Application.LoadLevel("MenuDifficulty");
	}

	private void SettingsClick( Button button, Vector3 pointer )
	{
		Application.LoadLevel("MenuSettings");
	}
}
