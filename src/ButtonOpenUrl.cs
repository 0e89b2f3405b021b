/*
 * Registers Open as the attached Button's click listener when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonOpenUrl : MonoBehaviour
{

	public string m_urlIOS;
	public string m_urlAndroid;

	void Start()
	{
		GetComponent<Button>().onClick.AddListener(Open);
	}

	public void Open()
	{ 
	}
}
