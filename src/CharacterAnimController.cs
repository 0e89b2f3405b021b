/*
 * Plays character clips through two Animation components, one for the body and one for hops, and
 * stages a death for each cause. Burning darkens every child material and then flattens the model.
 * Squishing flattens it at once. Cutting hides the model and plays a particle. Every death also
 * swaps the show and hide object sets, and the first one detaches the listed rigidbodies and
 * blasts them outward. Revive stops running sequences and restores colour, scale and visibility,
 * but leaves the detached rigidbodies where they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CharacterAnimations
{
    public AnimationClip Idle;
    public AnimationClip WalkLeft;
    public AnimationClip WalkRight;
    public AnimationClip HopStill;
    public AnimationClip HopWalk;

    public ParticleSystem DieByBurningParticle;
    public ParticleSystem DieByCutParticle;
}

public class CharacterAnimController : MonoBehaviour
{
    [SerializeField]
    CharacterAnimations Animations;

    public GameObject m_characterAnimParent;
    public GameObject m_hopAnimParent;

    Animation m_characterAnimator;
    Animation m_hopAnimator;

    public GameObject[] m_objectsToShowOnDeath;
    public GameObject[] m_objectsToHideOnDeath;

    public Rigidbody[] m_physicObjects;
    
    bool m_hasExploded;
    bool m_initialized;

    Renderer[] m_renderers;

    Character m_myCharacter;

    void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        // Awake already runs this, and CharacterDisplay calls it again after instantiating; the
        // flag makes repeat calls do nothing.
        if (m_initialized)
            return;

        m_initialized = true;
        

        m_characterAnimator = m_characterAnimParent.GetComponent<Animation>();
        m_hopAnimator = m_hopAnimParent.GetComponent<Animation>();
        // Renderers are collected once, so objects added later are not recoloured by
        // SetAllChildMaterialsColor.
        m_renderers = GetComponentsInChildren<Renderer>();
        m_myCharacter = GetComponent<Character>();
    }
    
    public void PlayIdle()
    {
        PlayAnimation(Animations.Idle);
    }

    public void PlayWalkLeft()
    {
        PlayAnimation(Animations.WalkLeft, 0.2f);
    }

    public void PlayWalkRight()
    {
        PlayAnimation(Animations.WalkRight, 0.2f);
    }

    public void PlayHop(bool walkHop = false)
    {
        if(!walkHop)
        {
            // A still hop plays on the hop animator directly; a walking hop first stops that
            // animator and then cross-fades over 0.15 s.
            m_hopAnimator.Play(Animations.HopStill.name);
        }
        else
        {
            m_hopAnimator.Stop();
            m_hopAnimator.CrossFade(Animations.HopWalk.name, 0.15f);
        }
    }

    public bool IsHopping()
    {
        // Only the hop animator counts, so walk clips playing on the body animator do not make
        // this true.
        return m_hopAnimator.isPlaying;
    }

    public void PlayDie(PlayerCharacter.DeathCause cause)
    {
        StopAnimations();

        SetExtraObjectsVisibility(true);

        // NotOnGround only returns to idle. Causes not listed here get only the shared steps
        // before and after.
        if (cause == PlayerCharacter.DeathCause.NotOnGround)
        {
            PlayAnimation(Animations.Idle);
        }
        else if (cause == PlayerCharacter.DeathCause.Burnt)
        {
            StartCoroutine(DeathBurnSequence());
            Animations.DieByBurningParticle.Play();
            SingletonBehaviour<PlayerCharacter>.Instance.ResetTilt();
        }
        else if(cause == PlayerCharacter.DeathCause.Squished)
        {
            // With zero delay and zero scale time, ScaleDownSequence raises the time to 0.01 s, so
            // the model flattens within about a frame.
            StartCoroutine(ScaleDownSequence(0, 0));
            SingletonBehaviour<PlayerCharacter>.Instance.ResetTilt();
        }
        else if(cause == PlayerCharacter.DeathCause.Cut)
        {
            SetCharacterVisibility(false);
            Animations.DieByCutParticle.Play();
            SingletonBehaviour<PlayerCharacter>.Instance.ResetTilt();
        }

        // m_hasExploded is never cleared, so parts only fly off on the first death.
        if(!m_hasExploded)
            ExplodePhysicsObjects();
    }

    void ExplodePhysicsObjects()
    {
        for (int i = 0; i < m_physicObjects.Length; i++)
        {
            Rigidbody rigid = m_physicObjects[i];
            // Unparenting lets each piece fall on its own. Setting the piece and all its children
            // to "Untagged" means tag checks no longer match them.
            rigid.transform.parent = null;
            rigid.isKinematic = false;

            // Force 200, applied from one unit above the character's pivot, with radius 100.
            rigid.AddExplosionForce(200, transform.position + (Vector3.up * 1), 100);

            Transform[] children = m_physicObjects[i].GetComponentsInChildren<Transform>();

            for (int y = 0; y < children.Length; y++)
            {
                children[y].tag = "Untagged";
            }

            m_physicObjects[i].gameObject.tag = "Untagged";
        }

        m_hasExploded = true;
    }

    void StopAnimations()
    {
        m_hopAnimator.Stop();
        m_characterAnimator.Stop();
    }

    void PlayAnimation(AnimationClip clip, float fadeTime = 0.25f)
    {
        m_characterAnimator.CrossFade(clip.name, fadeTime);
    }

    void SetCharacterVisibility(bool visible)
    {
        // Hiding the hop parent hides the visible model; the shadow projectors follow the same
        // flag.
        m_hopAnimParent.SetActive(visible);
        m_myCharacter.SetShadowProjectorVisibility(visible);
    }

    void SetExtraObjectsVisibility(bool visible)
    {
        for (int i = 0; i < m_objectsToShowOnDeath.Length; i++)
        {
            m_objectsToShowOnDeath[i].SetActive(visible);
        }

        for (int i = 0; i < m_objectsToHideOnDeath.Length; i++)
        {
            m_objectsToHideOnDeath[i].SetActive(!visible);
        }
    }

    public void Revive()
    {
        StopAllCoroutines();

        SetAllChildMaterialsColor(Color.white);
        transform.localScale = Vector3.one;

        SetExtraObjectsVisibility(false);
        SetCharacterVisibility(true);
    }

    #region Death Sequence

    IEnumerator DeathBurnSequence()
    {
        yield return new WaitForSeconds(0.1f);

        // time rises by deltaTime/0.5, so after a 0.1 s wait the white-to-black fade takes about
        // 0.5 s. Then the model waits 0.75 s and flattens over 0.25 s.
        float time = 0;
        float fadeTime = 0.5f;
        while (time <= 1)
        {
            SetAllChildMaterialsColor(Color.Lerp(Color.white, Color.black, time));

            time += Time.deltaTime / fadeTime;
            yield return null;
        }

        SetAllChildMaterialsColor(Color.black);
        StartCoroutine(ScaleDownSequence(0.75f, 0.25f));
    }

    IEnumerator ScaleDownSequence(float delay, float scaleTime)
    {
        yield return new WaitForSeconds(delay);
        
        Vector3 startScale = Vector3.one;
        // The flatten always starts from unit scale and ends 1.2 wide on x and z and 0.1 tall.
        Vector3 endScale = new Vector3(1.2f, 0.1f, 1.2f);
        float time = 0;

        // A zero scale time would divide by zero; 0.01 s makes the loop end after about one frame.
        if (scaleTime <= 0)
            scaleTime = 0.01f;

        while (time <= 1)
        {
            transform.localScale = Vector3.Lerp(startScale, endScale, time);
            time += Time.deltaTime / scaleTime;
            yield return null;
        }

        // The loop exits with time just past 1, so the exact end scale is set afterwards.
        transform.localScale = endScale;
    }

    void SetAllChildMaterialsColor(Color c)
    {
        for (int i = 0; i < m_renderers.Length; i++)
        {
            m_renderers[i].material.color = c;
        }
    }
    #endregion
}
