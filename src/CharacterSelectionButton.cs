/*
 * Keeps a live copy of the currently chosen character under m_characterNode, rebuilt on Start and
 * each time the selection page closes. Each rebuild destroys the previous copy and instantiates
 * CharacterLibrary's current character. It then fits the copy to the node using m_scale, sets it
 * up for menu use and starts its idle animation. OnEnable only resumes idle on a copy that already
 * exists.
 */
using UnityEngine;
public class CharacterSelectionButton : MonoBehaviour
{
    public Transform m_characterNode;
    Character m_character;
    GameObject m_characterObj;
    CharacterAnimController m_animController;
    public float m_scale = 1.0f;
    void Start()
    {
        InitializeCharacter();
    }
    protected void OnEnable()
    {
        CharacterSelectionPage.OnPageClosed += InitializeCharacter;

        if (m_animController != null)
        {
            m_animController.PlayIdle();
        }
    }
    protected void OnDisable()
    {
        CharacterSelectionPage.OnPageClosed -= InitializeCharacter;
    }
    public void InitializeCharacter()
    {
        Destroy(m_characterObj);

        m_character = CharacterLibrary.CurrentCharacter;

        m_characterObj = GameObject.Instantiate(m_character.gameObject, m_characterNode.position, Quaternion.identity);
        m_characterObj.transform.parent = m_characterNode;
        m_characterObj.transform.localScale = new Vector3(m_scale, m_scale, m_scale);
        m_characterObj.transform.localPosition = Vector3.zero;
        m_characterObj.transform.localRotation = Quaternion.identity;

        // The Character is re-read from the new instance so that InitializeMenu acts on the copy
        // and not on the library prefab.
        m_character = m_characterObj.GetComponent<Character>();

        m_character.InitializeMenu();

        m_animController = m_characterObj.GetComponent<CharacterAnimController>();
        m_animController.Initialize();
        m_animController.PlayIdle();

        // Moves this object and its children, including the new copy, onto the "UI" layer.
        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            child.gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }
}
