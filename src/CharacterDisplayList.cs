/*
 * Builds one display per library character inside the content parent, giving each its array
 * position as Index. It starts every idle animation and then initializes the horizontal snap
 * scroller. The current page index and drag state are read straight from that scroller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class CharacterDisplayList : MonoBehaviour
{
	public Transform m_contentParent;

	List<CharacterDisplay> m_displays = new List<CharacterDisplay>();
    HorizontalScrollSnap m_scrollView;

	public CharacterDisplay m_displayPrefab;



	#region Control state
	public bool IsDragging
    {
        // Reports false until Initialize has found the scroller.
        get { return m_scrollView != null && m_scrollView.IsDragging; }
    }
	#endregion

	public void Initialize(CharacterLibraryItem[] characters)
	{
        for (int i = 0; i < characters.Length; i++)
		{
			GameObject disp = Instantiate(m_displayPrefab.gameObject, transform.position, Quaternion.identity);
			disp.transform.SetParent(m_contentParent);
			disp.transform.localScale = Vector3.one;

			CharacterDisplay display = disp.GetComponent<CharacterDisplay>();
			m_displays.Add(display);

			display.Initialize(characters[i].Character, i);
		}

		PlayIdles();

        m_scrollView = GetComponent<HorizontalScrollSnap>();
        m_scrollView.Initialize();
	}

	public void PlayIdles()
	{
		for (int i = 0; i < m_displays.Count; i++)
		{
			m_displays[i].PlayIdle();
		}
	}
    
	public int GetCurrentPageIndex()
	{
		return m_scrollView.CurrentScreen();
	}
}
