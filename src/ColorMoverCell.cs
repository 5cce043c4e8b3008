/*
 * Shows one grid cell as a stack of colour sprites. Setting ColorIndex only stores an in-range
 * value, and Update, which also runs in edit mode, notices the change and cross-fades from the old
 * sprite to the new one. transitioning stays true while that fade runs. DisableColor marks the
 * cell cleared and fades all of its sprites out.
 */
using DG.Tweening;
using UnityEngine;

[ExecuteInEditMode]
public class ColorMoverCell : MonoBehaviour
{
    public SpriteRenderer[] colors;
    public SpriteRenderer highlight;
    [SerializeField] private int colorIndex = 0;
    public float transitionDuration = 0.5f;
    public bool clickable = true;
    private int oldColorIndex;
    public int ColorIndex
    {
        get { return colorIndex; }
        set
        {
            // Out-of-range values are dropped without notice; with four sprites, setting 5 leaves
            // the colour unchanged.
            if (value >= 0 && value < colors.Length)
            {
                colorIndex = value;
            }
        }
    }
    public bool transitioning;
    void Update()
    {
        if (colorIndex != oldColorIndex)
        {
            if (colorIndex >= 0 && colorIndex < colors.Length)
            {
                renderColor(oldColorIndex, colorIndex);
                oldColorIndex = colorIndex;
            }
            else
            {
                // The serialized field can be edited directly, so an out-of-range value is put
                // back to the last one rendered.
                colorIndex = oldColorIndex;
            }

        }
    }

    void renderColor(int from, int to)
    {
        transitioning = true;
        Color transparent = new Color(1, 1, 1, 0);
        Color normal = new Color(1, 1, 1, 1);
        // The incoming sprite starts fully transparent so that it fades in rather than popping in.
        colors[to].color = transparent;
        colors[to].gameObject.SetActive(true);
        colors[from].DOColor(transparent, transitionDuration).SetEase(Ease.Linear);
        colors[to].DOColor(normal, transitionDuration).SetEase(Ease.Linear).OnComplete(() =>
        {
            // Only the incoming fade clears the flag.
            transitioning = false;
        });
    }


    public void DisableColor()
    {
        clickable = false;
        Color transparent = new Color(1, 1, 1, 0);
        foreach (SpriteRenderer c in colors)
        {
            c.DOColor(transparent, transitionDuration).SetEase(Ease.Linear);
        }
    }


}
