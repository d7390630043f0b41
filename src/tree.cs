/*
 * Only exposes a ground layer mask in the inspector and has no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class tree : MonoBehaviour
{
    public LayerMask groundLayer = default(LayerMask);
}
