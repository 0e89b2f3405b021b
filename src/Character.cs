/*
 * Holds a character's name and shadow projectors. Menu setup hides the projectors. In-game setup
 * detaches them to the scene root and shows them, so they no longer move with this transform.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
	public float m_stepTilt = 7f;
	
	public GameObject[] m_shadowProjectors;

	CharacterAnimController m_animController;

	public string m_name;

	public void InitializeMenu()
	{
		SetShadowProjectorVisibility(false);
	}
	
	public void InitializeIngame()
	{
		for (int i = 0; i < m_shadowProjectors.Length; i++)
		{
			m_shadowProjectors[i].transform.parent = null;
		}
		SetShadowProjectorVisibility(true);
	}

	public void SetShadowProjectorVisibility(bool visible)
	{
		for (int i = 0; i < m_shadowProjectors.Length; i++)
		{
			m_shadowProjectors[i].SetActive(visible);
		}
	}
}
