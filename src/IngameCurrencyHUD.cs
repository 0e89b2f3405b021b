/*
 * Shows the soft-currency counter during play. Each CollectSC flies a coin from the HUD's origin
 * to the currency icon and refreshes and highlights the amount when the coin arrives. If the panel
 * is hidden, it is revealed for about three seconds. m_delay is shared between CollectSC and
 * ShowSequence so that pickups stretch the visible window. OnGameOver subscribes the text to
 * amount changes, and OnDisable unsubscribes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IngameCurrencyHUD : MonoBehaviour {

    public Text m_scAmountText;

    public GameObject m_scContent;
    public Animation m_scParentAnimator;
    public Animation m_scHighlightAnimator;

    public AnimationClip m_highlightClip;
    public AnimationClip m_scClipAppear;
    public AnimationClip m_scClipDisappear;

    public GameObject m_scPrefab;

    public RectTransform m_scIcon;

    public GameObject m_moreButton;
    public GameObject m_iapStoreInputArea;

    public float m_animSpeed;

    private RectTransform m_parentRect;

    private bool m_visible;
    private float m_delay;

    private void Start() {
        m_parentRect = GetComponent<RectTransform>();
        m_scContent.SetActive( false );
        m_scAmountText.text = ResourceManager.CurrentSCAmount.ToString();

        m_moreButton.SetActive( false );
        m_iapStoreInputArea.SetActive( false );
    }

    public void OnGameOver() {
        // Live amount updates are hooked up only from game over onwards; before that, the text
        // changes only when a collected coin lands.
        ResourceManager.OnSCAmountChanged += UpdateCurrencyText;
    }

    private void OnDisable() {
        ResourceManager.OnSCAmountChanged -= UpdateCurrencyText;
    }

    public void ShowCurrencyButton() {
        m_moreButton.SetActive( true );
        m_iapStoreInputArea.SetActive( true );
    }

    public void CollectSC() {
        // needed, when collecting SC while display is showing
        m_delay++;

        StartCoroutine( AnimationSequence() );
        // A new show starts only when no show is running, because Hide is what clears m_visible.
        if ( !m_visible ) {
            StartCoroutine( ShowSequence() );
        }
    }

    private IEnumerator AnimationSequence() {
        var obj = Instantiate( m_scPrefab, Vector3.zero, Quaternion.identity );
        // After parenting, local position zero puts the coin at the HUD's origin before it flies.
        obj.transform.SetParent( m_parentRect );
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        Vector3 startPos = obj.transform.position;
        float time = 0f;

        while ( time <= 1f ) {
            // The target is read every frame, so the coin follows the icon if it moves. With
            // m_animSpeed 2, the flight takes about half a second.
            obj.transform.position = Vector3.Lerp( startPos, m_scIcon.position, time );
            time += Time.deltaTime * m_animSpeed;

            yield return null;
        }

        Destroy( obj );
        // The amount refreshes when each coin lands, not when it is collected.
        UpdateCurrencyText();
    }

    private IEnumerator ShowSequence() {
        Show();
        // The delay resets to 3 at the start of each show; two pickups during it extend the show
        // to 5 seconds.
        m_delay = 3f;

        float time = 0f;

        while ( time <= m_delay ) {
            time += Time.deltaTime;
            yield return null;
        }

        Hide();
    }

    private void UpdateCurrencyText() {
        m_scAmountText.text = ResourceManager.CurrentSCAmount.ToString();
        m_scHighlightAnimator.Play( m_highlightClip.name );
    }

    public void Show() {
        m_visible = true;
        m_scContent.SetActive( true );
        m_scParentAnimator.Play( m_scClipAppear.name );
    }

    private void Hide() {
        // Only the disappear clip plays here; m_scContent stays active.
        m_scParentAnimator.Play( m_scClipDisappear.name );
        m_visible = false;
    }
}
