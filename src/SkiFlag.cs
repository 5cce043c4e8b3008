/*
 * Shows only the arrow child picked by direction and hides the rest, running in edit mode so
 * changes show in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SkiFlag : MonoBehaviour
{
    public enum ArrowDirection
    {
        Left = 0,
        Right
    }

    public ArrowDirection direction;

    public GameObject[] arrows;

    /// <summary>
    /// Starting at Right means only a flag set to Left is refreshed on its first Update.
    /// </summary>
    private ArrowDirection oldDirection = ArrowDirection.Right;

    void Update () 
    {
        if (oldDirection == direction)
        {
            return;
        }

        oldDirection = direction;

        foreach (var arrow in arrows)
        {
            arrow.SetActive(false);
        }

        // The enum value is used as the index, so arrow 0 must be Left and arrow 1 Right.
        arrows[(int) direction].SetActive(true);
    }

    public Collider2D getCurrentFlagCollider()
    {
        //-- get current arrow
        return arrows[(int) direction].GetComponent<Collider2D>();
    }
}
