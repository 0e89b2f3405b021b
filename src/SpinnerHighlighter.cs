/*
 * Tags a GameObject with a Spinner.Highlight value set in the Inspector.
 */
using UnityEngine;

public class SpinnerHighlighter : MonoBehaviour 
{
    public Spinner.Highlight m_type;
}
