/*
 * Pairs a letter index with an image index in public fields.
 */
using UnityEngine;

public class IcePair
{
    public int letterIndex;
    public int imageIndex;

    public IcePair(int letterIndex, int imageIndex)
    {
        this.letterIndex = letterIndex;
        this.imageIndex = imageIndex;
    }
}
