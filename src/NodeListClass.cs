/*
 * A serializable pair of a GameObject and a speed, editable in Unity's Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public struct NodeListClass
{
    public GameObject Node;
    public float Speed;
}
