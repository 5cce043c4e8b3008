/*
 * Holds nine arrays of picture objects, one per letter, and shows exactly one picture chosen by an
 * IcePair. The pair's letterIndex selects the array and imageIndex selects the object within it.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class IgluImage : MonoBehaviour
{
    public GameObject[] A_Images;
    public GameObject[] B_Images;
    public GameObject[] C_Images;
    public GameObject[] F_Images;
    public GameObject[] G_Images;
    public GameObject[] L_Images;
    public GameObject[] M_Images;
    public GameObject[] P_Images;
    public GameObject[] S_Images;
    private IcePair currentPair;
    /// <summary>
    /// Indexed by IcePair.letterIndex in the order Awake adds the arrays: 0 is A_Images, through 8
    /// for S_Images.
    /// </summary>
    public List<GameObject[]> allImages = new List<GameObject[]>();

    public IcePair CurrentPair
    {
        get
        {
            return currentPair;
        }
    }

    void Awake()
    {
        allImages.Add(A_Images);
        allImages.Add(B_Images);
        allImages.Add(C_Images);
        allImages.Add(F_Images);
        allImages.Add(G_Images);
        allImages.Add(L_Images);
        allImages.Add(M_Images);
        allImages.Add(P_Images);
        allImages.Add(S_Images);
    }

    /// <summary>
    /// Hides every picture of every letter first, so only the pair's picture stays visible. The
    /// pair must index inside allImages and inside the chosen array.
    /// </summary>
    public void activateImage(IcePair pair)
    {
        foreach(GameObject[] arr in allImages)
        {
            foreach(GameObject go in arr)
            {
                go.SetActive(false);
            }
        }
        allImages[pair.letterIndex][pair.imageIndex].SetActive(true);
        currentPair = pair;
    }




}
