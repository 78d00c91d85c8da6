/*
 * Serializable pair of a GameObject and a float Speed, so values of this type can be edited in the
 * Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public struct NodeListClass {
    public GameObject Node;
    public float Speed;
}
