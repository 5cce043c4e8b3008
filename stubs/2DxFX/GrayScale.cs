// Stand-in for 2DxFX's grey-scale effect: sets its object's sprite colours to their grey.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
    private void OnEnable()
    {
        foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>())
        {
            Color c = r.color;
            float grey = 0.299f * c.r + 0.587f * c.g + 0.114f * c.b;
            r.color = new Color(grey, grey, grey, c.a);
        }
    }
}
