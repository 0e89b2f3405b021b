/*
 * Tints sprites, UI images and texts with m_color, which Update copies to every target each frame
 * while a coroutine changes it. ColorChangeSequence lerps from m_startColor to m_endColor over
 * m_fadeTime seconds. With m_pingPong it lerps back and restarts, looping until disabled;
 * otherwise it can switch the targets off at the end. OnEnable resets the color and switches the
 * targets back on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class ColorFadeEffect : MonoBehaviour 
{
    [Header("Objects to fade:")]
    public SpriteRenderer[] m_sprites;
    public Image[] m_images;
    public Text[] m_texts;

    Color m_color;
    
    [Header("Colors:")]
    public Color m_startColor = Color.red;
    public Color m_endColor = Color.yellow;
    
    [Header("Properties:")]
    public float m_fadeTime = 1.0f;
    public bool m_disableObjectsAfter;

    [Space(20)]
    public bool m_pingPong;
    public bool m_startOnEnable;

    void OnEnable()
    {
        m_color = m_startColor;
		// Update is called directly so the targets take the start color at once rather than on the
		// next frame.
		Update();
        if (m_startOnEnable)
        {
            StartSequence();
        }
        if (m_disableObjectsAfter)
        {
            SetObjectsEnabled(true);
        }
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }

    public void StartSequence(){
        // Stopping first keeps a single sequence writing m_color; ping-pong mode also restarts
        // itself through this call.
        StopAllCoroutines();
        StartCoroutine(ColorChangeSequence());
    }

    void SetObjectsEnabled(bool enabled)
    {
        for (int i = 0; i < m_sprites.Length; i++){
            m_sprites[i].enabled = enabled;
        }
        for (int i = 0; i < m_images.Length; i++){
            m_images[i].enabled = enabled;
        }
        for (int i = 0; i < m_texts.Length; i++){
            m_texts[i].enabled = enabled;
        }
    }

    void Update()
    {
		for (int i = 0; i < m_sprites.Length; i++){
			m_sprites[i].color = m_color;
		}
		for (int i = 0; i < m_images.Length; i++){
			m_images[i].color = m_color;
		}
		for (int i = 0; i < m_texts.Length; i++){
			m_texts[i].color = m_color;
		}
    }

	IEnumerator ColorChangeSequence()
    {
        float _time = 0;
        while(_time < 1)
        {
            m_color = Color.Lerp(m_startColor, m_endColor, _time);
            // With m_fadeTime = 2 at 60 fps, _time grows by about 0.0083 per frame and reaches 1
            // after about 120 frames; the loop then exits without assigning the exact end color.
            _time += Time.deltaTime / m_fadeTime;
            yield return null;
        }
        if(m_pingPong){
            _time = 0;
            while(_time < 1)
            {
                m_color = Color.Lerp(m_endColor, m_startColor, _time);
                _time += Time.deltaTime / m_fadeTime;
                yield return null;
            }
            StartSequence();
        }
        else{
            if (m_disableObjectsAfter)
            {
                SetObjectsEnabled(false);
            }
        }
	}
}
