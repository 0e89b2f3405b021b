/*
 * Component holding a single status string; its Start and Update are empty.
 */
using UnityEngine;

public class PlatData : MonoBehaviour
{
    public string status;

    void Start()
    {

    }

    void Update()
    {

    }
}
