/*
 * Deactivates its own GameObject at Start, so the button is hidden; Share forwards to
 * ShareToServices.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonShareToServices : MonoBehaviour {

    public void Start()
    {
        this.gameObject.SetActive(false);
    }

	private void Share()
    {
		ShareToServices.Instance.Share();
	}

}
