using UnityEngine;

// for things like hazards in levels where you want a level to switch things up.
public class OptionalObject : MonoBehaviour
{
	void Start()
	{
		// The int overload excludes the max, so it returns 0 or 1 and the object is hidden half
		// the time.
		if (Random.Range(0, 2) == 0) // 50 percent stay hidden.
		{
            gameObject.SetActive(false);
		}
	}
}
