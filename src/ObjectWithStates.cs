using UnityEngine;

// visual aid for making programming easier. 
public class ObjectWithStates : MonoBehaviour
{
    // objects that when activated, the object is ready for interaction
    public GameObject[] m_stateReadyObjects;
    // objects that when activated, the object is not ready for interaction
    public GameObject[] m_stateNotReadyObjects;

    /// <summary>
    /// Ready and not-ready groups are always set to opposite states, so only one group is visible.
    /// </summary>
    public void SetReadiness(bool ready)
    {
        for (int i = 0; i < m_stateReadyObjects.Length; i ++)
        {
            m_stateReadyObjects[i].SetActive(ready);
        }
        for (int i = 0; i < m_stateNotReadyObjects.Length; i ++)
        {
            m_stateNotReadyObjects[i].SetActive(! ready);
        }
    }
}
