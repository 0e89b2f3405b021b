/*
 * Spawns a copy of a character prefab under a menu node and resets its local transform, so it sits
 * exactly at the node. It then prepares the copy for the menu, with shadows hidden and its
 * animation controller ready to play idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterDisplay : MonoBehaviour
{
	public Transform m_characterNode;

    public int Index { get; private set; }

	Character m_character;
	GameObject m_characterObj;

	CharacterAnimController m_animController;

	public void Initialize(Character character, int index)
	{
        Index = index;
		m_character = character;

		m_characterObj = Instantiate(m_character.gameObject, m_characterNode.position, Quaternion.identity);
		m_characterObj.transform.parent = m_characterNode;
		m_characterObj.transform.localScale = Vector3.one;
		m_characterObj.transform.localPosition = Vector3.zero;
		m_characterObj.transform.localRotation = Quaternion.identity;

		// From here on, m_character refers to the spawned copy, not the prefab passed in.
		m_character = m_characterObj.GetComponent<Character>();
		m_character.InitializeMenu();

		m_animController = m_character.GetComponent<CharacterAnimController>();
		m_animController.Initialize();
	}

	public void PlayIdle()
	{
		m_animController.PlayIdle();
	}
}
