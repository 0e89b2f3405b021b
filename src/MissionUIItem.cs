/*
 * Fills a mission entry in the UI from a MissionDefinition and switches between its achieved and
 * not achieved content. Initialize copies the label, icon, scale and count into every assigned
 * text and image. UpdateTexts then shows progress against the stored target. The overload that
 * takes a completed flag can show the achieved state without its particle effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionUIItem : MonoBehaviour
{
    public Text[] m_descText;
    public Image[] m_descIcon;
    public Text[] m_descCount;
    public GameObject m_contentAchieved, m_contentNotAchieved;
    public ParticleSystem m_activationParticle;

    public MissionDefinition Mission { get; private set; }

    public void Initialize(MissionDefinition mDef)
    {
        for (int i = 0; i < m_descText.Length; i += 1)
        {
            m_descText [i].text = mDef.Text;
        }

        for (int i = 0; i < m_descIcon.Length; i += 1)
        {
            m_descIcon [i].gameObject.SetActive (mDef.ShowIcon);
            m_descIcon [i].sprite = mDef.Sprite;
            m_descIcon [i].transform.localScale = new Vector3 (mDef.IconScaleFactor, mDef.IconScaleFactor, mDef.IconScaleFactor);
        }

        for (int i = 0; i < m_descCount.Length; i += 1)
        {
            m_descCount [i].gameObject.SetActive (mDef.ShowCount);
            // Shows the target count on its own until UpdateTexts replaces it with progress.
            m_descCount [i].text = mDef.Count.ToString();
        }

        // Stored last; UpdateTexts reads Mission.Count, so Initialize must run before it.
        Mission = mDef;
    }

    public void Initialize(MissionDefinition mDef, bool completed)
    {
        Initialize(mDef);
        if (completed)
        {
            // An already completed mission is shown as achieved without playing the activation
            // particle.
            ShowCompleteVisuals (false);
        }
        else
        {
            ShowNotCompleteVisuals();
        }
    }

    public void UpdateTexts(int newCount)
    {
        // Overwrites every count text regardless of ShowCount, so hidden counts are updated too.
        for (int i = 0; i < m_descCount.Length; i += 1)
        {
            // text displays count like 1/3
            m_descCount[i].text = newCount + "/" + Mission.Count.ToString();
        }
    }

    public void ShowNotCompleteVisuals()
    {
        m_contentAchieved.SetActive (false);
        m_contentNotAchieved.SetActive (true);
    }

    public void ShowCompleteVisuals(bool animate)
    {
        m_contentAchieved.SetActive (true);
        m_contentNotAchieved.SetActive (false);
        // The particle is optional; it plays only when it is assigned and animate is true.
        if (m_activationParticle && animate)
        {
            m_activationParticle.Play();
        }
    }
}
