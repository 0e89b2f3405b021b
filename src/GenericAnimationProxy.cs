using System;
using UnityEngine;

/// <summary>
/// Sits beside an Animation; its clips' animation events call Action01..03, which raise
/// OnAction01..03 for the scripts that listen.
/// </summary>
public class GenericAnimationProxy : MonoBehaviour
{
    public Action OnAction01, OnAction02, OnAction03;

    public void Action01()
    {
        if (OnAction01 != null)
            OnAction01();
    }

    public void Action02()
    {
        if (OnAction02 != null)
            OnAction02();
    }

    public void Action03()
    {
        if (OnAction03 != null)
            OnAction03();
    }
}
