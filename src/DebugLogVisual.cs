/*
 * Appends each Unity log message as a new line in a UI text; Toggle shows or hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugLogVisual : MonoBehaviour 
{
	public GameObject m_content;
	private bool m_isActive;
	public Text m_text;

	void OnEnable() {
		Application.logMessageReceived += HandleLog;
	}
	void OnDisable() {
		Application.logMessageReceived -= HandleLog;
	}

	/// <summary>
	/// Toggles the visibility of the log output
	/// </summary>
	public void Toggle()
	{
		m_isActive = !m_isActive;
		m_content.SetActive(m_isActive);
	}

	/// <summary>
	/// Stack trace and type are dropped, and the text grows for as long as this component is
	/// enabled.
	/// </summary>
	void HandleLog(string log, string stack, LogType type) {
		m_text.text += "\n";
		m_text.text += log;
	}
}
