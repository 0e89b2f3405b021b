/*
 * Runs a character selection screen. Open activates the content, waits a frame, builds the display
 * list and snap scroller from CharacterLibrary once, and turns on the page's camera. While the
 * page is active, a mouse release schedules ChangePage 0.2 s later. ChangePage reads the snapped
 * page, picks the matching library item and refreshes the action button, the arrows and the
 * typed-out name. UseCharacter saves the choice, and Close raises the static OnPageClosed so that
 * listeners can rebuild from the new current character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
public class CharacterSelectionPage : SingletonBehaviour<CharacterSelectionPage>
{
    /// <summary>
    /// Raised by Close and null when nobody has subscribed, which is why it is checked before it is
    /// invoked.
    /// </summary>
    public static System.Action OnPageClosed;
    public GameObject m_content;

    public CharacterSelectionActionButton m_actionButton;

    CharacterLibraryItem[] m_characters;

    public CharacterDisplayList m_displayList;
    public Text[] m_nameText;

    public AudioClipData m_typeWriterAudio;

    /// <summary>
    /// Set by the first Initialize, so the library, display list and snap position are built once;
    /// later opens only replay the idles.
    /// </summary>
    bool m_initialized;

    CharacterLibraryItem m_currentSelectedCharacter;
    int m_currentSelectedIndex;

    public bool m_active;

    /// <summary>
    /// Becomes true while the list is dragged, so the release sound plays once per drag.
    /// </summary>
    bool m_canPlayAudio;
    public AudioClipData m_onReleaseAudio;

    public HorizontalScrollSnap m_snapRect;

    public GameObject m_arrowLeft;
    public GameObject m_arrowRight;

    Camera m_camera;

    /// <summary>
    /// Seconds since OpenSequence last finished; Update ignores mouse releases until this passes
    /// 0.2.
    /// </summary>
    float m_openTimer;

    Coroutine m_changePageRoutine;
    public override void Awake()
    {
        base.Awake();
        // The page's Camera lives on this same object and stays off until OpenSequence enables it.
        m_camera = GetComponent<Camera>();
        m_camera.enabled = false;
        SetName(string.Empty);
    }
    public void Open()
    {
        AnalyticsManager.ReportCustomEvent("CharacterStoreOpened");
        m_canPlayAudio = false;

        m_active = true;
        m_content.SetActive(true);
        m_content.transform.localScale = new Vector3(1, 1, 1);
        StartCoroutine(OpenSequence());
    }
    IEnumerator OpenSequence()
    {
        // Initialize runs one frame after m_content has been activated in Open.
        yield return null;
        Initialize();
        UpdateArrows();
        m_camera.enabled = true;
        m_openTimer = 0;
    }
    public void Close()
    {
        m_active = false;
        m_content.SetActive(false);

        if (OnPageClosed != null)
            OnPageClosed();

        m_camera.enabled = false;
    }
    public void Initialize()
    {
        if (!m_initialized)
        {
            m_characters = CharacterLibrary.Instance.Characters;

            m_displayList.Initialize(m_characters);

            // The saved index is used directly as an array index, so it must be within the range
            // of the library's Characters.
            m_currentSelectedIndex = SaveData.GetCurrentCharacterIndex();
            m_currentSelectedCharacter = m_characters[m_currentSelectedIndex];

            SetName(m_currentSelectedCharacter.Name);
            UpdateButtonParameters();

            // Moves the scroller to the saved page so the visible item matches
            // m_currentSelectedIndex.
            m_snapRect.SnapToPage(SaveData.GetCurrentCharacterIndex());

            m_initialized = true;
        }
        else
        {
            m_displayList.PlayIdles();
        }

    }

    public void NextPage()
    {
        m_snapRect.NextScreen();
    }

    public void PreviousScreen()
    {
        m_snapRect.PreviousScreen();
    }
    void Update()
    {
        if (!m_active)
        {
            return;
        }

        // Only a left-button release counts, and only once the page has been open for more than
        // 0.2 s.
        if (Input.GetMouseButtonUp(0) && m_openTimer > 0.2f)
        {
            if (m_canPlayAudio)
            {
                m_canPlayAudio = false;
                AudioManager.Instance.PlaySFX(m_onReleaseAudio);
            }

            // Each release restarts the delay, so several releases within 0.2 s produce a single
            // ChangePage call.
            if (m_changePageRoutine != null)
            {
                StopCoroutine(m_changePageRoutine);
            }
            m_changePageRoutine = StartCoroutine(CoroutineExtensions.DelayAction(ChangePage, 0.2f));
        }

        // The action button stays hidden during a drag until ChangePage shows it again.
        if (m_displayList.IsDragging)
        {
            m_canPlayAudio = true;
            m_actionButton.Hide();
        }

        m_openTimer += Time.deltaTime;
    }

    public void ChangePage()
    {
        // The selection follows the display list's page index, and that index is used to look up
        // m_characters.
        m_currentSelectedIndex = m_displayList.GetCurrentPageIndex();
        m_currentSelectedCharacter = m_characters[m_currentSelectedIndex];

        UpdateButtonParameters();
        UpdateArrows();
        m_actionButton.Show();
    }

    void UpdateArrows()
    {
        // With 5 screens, screen 0 hides the left arrow, screen 4 hides the right arrow, and
        // screens 1 to 3 show both.
        bool isLeftScreen = m_snapRect.CurrentScreen() <= 0;
        m_arrowLeft.SetActive(!isLeftScreen);

        bool is_right_screen = m_snapRect.CurrentScreen() >= m_snapRect.ScreenCount - 1;
        m_arrowRight.SetActive(!is_right_screen);
    }

    void UpdateButtonParameters()
    {
        // Free or already unlocked items get the Use button; otherwise the unlock type picks the
        // ad, purchase or SC button, and an unmatched type leaves the button unchanged.
        if (m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.Free ||
            SaveData.IsCharacterUnlocked(m_currentSelectedCharacter))
        {
            m_actionButton.InitUse();
        }

        else if (m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.Ad)
        {
            m_actionButton.InitAd();
        }

        else if (m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.IAP)
        {
            m_actionButton.InitIAP("$1.99");
        }

        else if (m_currentSelectedCharacter.Unlock == CharacterLibraryItem.UnlockType.SC)
        {
            m_actionButton.InitSC();
        }


        WriteName();
    }

    public void UnlockCharacter()
    {
        // After the unlock is saved, UpdateButtonParameters takes the unlocked branch and switches
        // the button to Use.
        SaveData.UnlockCharacter(m_currentSelectedCharacter);
        UpdateButtonParameters();
    }

    public void UseCharacter()
    {
        // Both the character and its index are stored before Close fires OnPageClosed, so
        // listeners read the new current character.
        CharacterLibrary.SetCurrentCharacter(m_currentSelectedCharacter.Character);
        SaveData.SetCurrentCharacterIndex(m_currentSelectedIndex);
        Close();
    }

    void WriteName()
    {
        // Skips retyping when the first label already shows this name, for example after releasing
        // on the same page.
        if (m_nameText[0].text == m_currentSelectedCharacter.Name)
        {
            return;
        }

        // Stops any typing in progress so that two sequences never write the labels at the same
        // time.
        if (m_nameWriteSequence != null)
        {
            StopCoroutine(m_nameWriteSequence);
        }
        m_nameWriteSequence = StartCoroutine(WriteNameSequence());
    }

    Coroutine m_nameWriteSequence;
    IEnumerator WriteNameSequence()
    {
        // Starts the typewriter sound looping and stops it after the last letter.
        AudioSource aSource = AudioManager.Instance.PlaySFX(m_typeWriterAudio, true);

        SetName(string.Empty);
        int _currentPosition = 0; //my current position in text
        string _text = m_currentSelectedCharacter.Name;
        float _typeDelay = 0.05f; //my delay between typing letters                                       
        string _previous = string.Empty;
        // Adds one letter every 0.05 s: for "Rex" the labels show "R", "Re", "Rex" over about 0.15
        // s.
        while (_currentPosition < _text.Length)
        {
            if (_currentPosition < _text.Length)
            {
                _previous += _text[_currentPosition++];
                SetName(_previous);
            }
            yield return new WaitForSeconds(_typeDelay);
        }
        aSource.Stop();
    }

    /// <summary>
    /// Writes the same string into every label in m_nameText.
    /// </summary>
    void SetName(string str)
    {
        for (int i = 0; i < m_nameText.Length; i++)
        {
            m_nameText[i].text = str;
        }
    }
}
