/*
 * Clicking a cell moves it to the next kind and shows the matching texture, and SetKind applies a
 * kind from loaded data.
 */
using System;
using UnityEngine;

[Serializable]
public class KGItem : MonoBehaviour
{
    public Texture2D[] Textures;

    public void Start()
    {
    }
    public int kind;
    public int GetKind() { return kind; }
    public void SetKind(int k) { kind = k; ApplyKind(); }

    public void OnMouseUp()
    {
        kind++;
        ApplyKind();
    }
    public void ApplyKind()
    {
        // With three textures, clicking kind 2 wraps it to 0.
        if (kind >= Textures.Length) kind = 0;
        renderer.material.mainTexture = Textures[kind];
    }
}
