// Stand-in for the Soft Mask UI asset (a mask whose edges follow a texture's alpha): keeps the mask texture it is given and masks nothing.
using UnityEngine;

public class SoftMask : MonoBehaviour
{
    /// <summary>The texture whose alpha is the mask.</summary>
    public Texture2D AlphaMask { get; set; }
}
