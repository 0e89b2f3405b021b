/*
 * A Master instance copies every off mesh link object in the scene under itself at start. A Sub
 * instance turns its own link off on each frame that an agent occupies it, and back on when it is
 * free.
 */
using UnityEngine;

// checks if the link is occupied, if it is disables the model. 
public class OffMeshLinkExt : MonoBehaviour
{
	public Type m_type;
	private UnityEngine.AI.OffMeshLink m_link;

	public enum Type
	{
		Master, Sub
	}

	void Start()
	{
		if (m_type == Type.Master)
		{
			UnityEngine.AI.OffMeshLink[] links = FindObjectsOfType<UnityEngine.AI.OffMeshLink>();
			for(int i = 0; i < links.Length; i ++)
			{
				Transform t = links[i].transform;
				GameObject _linkModel = Instantiate(links[i].gameObject, t.position, t.rotation);
				_linkModel.transform.parent = transform;
				_linkModel.name = "OffMeshLink-Duplicate";
			}
		}
		else
		{
			m_link = GetComponent<UnityEngine.AI.OffMeshLink>();
		}
	}

	void Update()
	{
		if (m_type == Type.Sub)
		{
		    m_link.activated = ! m_link.occupied;
		}
    }
}
