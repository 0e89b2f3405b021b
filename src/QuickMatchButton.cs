/*
 * Component with a public Quickmatch method whose body is empty.
 */
using UnityEngine;

public class QuickMatchButton : MonoBehaviour
{
    public void Quickmatch()
    {
    }


}
