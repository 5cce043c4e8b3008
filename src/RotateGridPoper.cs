/*
 * Runs one rotatable grid level. Faces are parented to grid cells by their x,y. Clicking a face
 * flood-fills matching neighbours and removes groups of three or more that are not index 0. The
 * two buttons turn the grid 90 degrees. After a pop or a turn, the faces slide toward one edge
 * chosen by the grid's angle. putQ then reopens input while some index still has three faces, or
 * otherwise raises LevelDone(0) two seconds later. DoSound raises 1 for a pop and 2 for a button
 * press.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;

public class RotateGridPoper : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of each 90-degree grid rotation tween.
    /// </summary>
    public float rotateSpeed = 2;
    /// <summary>
    /// Second argument of the TimeCalculator used for slide durations.
    /// </summary>
    public float timeCalcSpeed = 0.1f;
    public ObjectSequence parrotMouth;
    public GridRep grid;
    /// <summary>
    /// Every face, walls included; each one needs an ObjectController holding its starting cell.
    /// </summary>
    public ObjectSequence[] smileyFaces;
    public GameObject[] buttons;
    /// <summary>
    /// Gates both faces and buttons. It is cleared while a rotation or slide runs and set again by
    /// putQ.
    /// </summary>
    public bool canClick;
    /// <summary>
    /// Quadrant 0 to 3 for 0, 90, 180 or 270 degrees. It keeps its previous value if the angle
    /// falls outside all four windows.
    /// </summary>
    int gridPosition;
    TimeCalculator timeCalc;
    List<GameObject> smileyFacesToRemove;

    public event UnityAction<int> LevelDone;
    public event UnityAction<int> DoSound;

    //se inicializeaza butoanele pentru a avea functionalitate, si custom evente pentru smiley faces
    private void Start()
    {
        // Built in Start rather than at the field, so it uses the inspector value of
        // timeCalcSpeed.
        timeCalc = new TimeCalculator(1, timeCalcSpeed);
        foreach (GameObject g in buttons)
        {
            g.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonClicked;
        }
        foreach (ObjectSequence obj in smileyFaces)
        {
            GameObject g = obj.gameObject;
            g.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += SmileyFaceClicked;
            ObjectController controll = g.GetComponent<ObjectController>();
            // Later code finds a cell's face as its first child, so each face must sit directly
            // under its cell, centred there.
            controll.transform.parent = grid[controll.x][controll.y].transform;
            controll.transform.localPosition = Vector3.zero;
        }
        // Opens input only if a move exists from the start.
        putQ();
    }
    //se calculeaza numarul de smiley faces reale din grid, ignorand peretii
    private int NumberOfRealFaces()
    {
        int count = 0;
        foreach (ObjectSequence obj in smileyFaces)
        {
            GameObject g = obj.gameObject;
            ObjectController controll = g.GetComponent<ObjectController>();
            if (!controll.isWall)
                count++;
        }
        return count;
    }

    // Pentru fiecare Smiley Face clicked, se verifica vecinii si se bagat in lista smileyFacesToremove
    //daca lista are cel putin 3 elemente se sterg
    private void SmileyFaceClicked(ObjectSequence target, MouseEventType type)
    {
        if(type == MouseEventType.MouseDown && canClick)
        {
            // Rebuilt on every click and filled by the recursive flood fill.
            smileyFacesToRemove = new List<GameObject>();
            CheckNeighbours(target.gameObject);
            // A group smaller than three, or of walls (index 0), is left in place and only gets the
            // parrot's other mouth frame.
            if (smileyFacesToRemove.Count >= 3 && target.CurrentChildIndex != 0)
            {
                // Input stays closed until the slide finishes and putQ runs.
                canClick = false;
                DoSound?.Invoke(1);
                StartCoroutine(ParrotMouthMove(1));
                foreach (GameObject obj in smileyFacesToRemove)
                {
                    // The handler is removed before the face is destroyed.
                    obj.GetComponent<SequenceMouseEvent>().MouseEvent -= SmileyFaceClicked;
                    obj.transform.parent = null;
                    Transform child = obj.GetComponent<ObjectSequence>().CurrentChild.transform;
                    // An object under the face's current child is detached and shown, so it
                    // survives when the face is destroyed.
                    if (child.childCount > 0)
                    {
                        GameObject prefabChild = child.GetChild(0).gameObject;
                        prefabChild.transform.parent = null;
                        prefabChild.SetActive(true);
                    }
                    Destroy(obj);
                }
                // Gaps are closed by the same slide used after a rotation, which also ends by
                // calling putQ.
                MoveSmileyFacesAfterGridRotate();
            }
            else
            {
                StartCoroutine(ParrotMouthMove(2));
            }
        }
    }

    /// <summary>
    /// Shows mouth frame index for half a second, then goes back to frame 0: frame 1 after a pop,
    /// frame 2 after a click that removes nothing.
    /// </summary>
    IEnumerator ParrotMouthMove(int index)
    {
        parrotMouth.setCurrentChildIndex(index);
        yield return new WaitForSeconds(0.5f);
        parrotMouth.setCurrentChildIndex(0);
    }


    //se face o lista cu id-urile smiley faceurilor clickable si se verifica daca se mai pot face 
    private bool MoreMoves()
    {
        bool verif = false;
        // Counts faces per child index 1 to 5 across the whole board, not per connected group. For
        // example, three faces of index 2 far apart still return true.
        int[] moves = new int[5];

        foreach (ObjectSequence obj in smileyFaces)
        {
            // Removed faces stay in the array but compare equal to null after Destroy, so they are
            // skipped; walls are skipped too.
            if (obj != null && obj.CurrentChildIndex != 0)
            {
                moves[(int)obj.CurrentChildIndex - 1]++;
                if (moves[(int)obj.CurrentChildIndex - 1] >= 3)
                {
                    verif = true;
                    break;
                }
            }

        }
        return verif;
    }

    //metoda ce se repeta recursiv pentru a verifica pentru fiecare smiley face clicked daca sunt in echipa
    //si daca sunt se adauga in lista smileyFacesToRemove
    private void CheckNeighbours(GameObject target)
    {
        smileyFacesToRemove.Add(target);
        
        ObjectController controll = target.GetComponent<ObjectController>();
        ObjectSequence targetObject = target.GetComponent<ObjectSequence>();

        // x is checked against grid.rows and y against grid.cols, and an empty cell is skipped
        // before GetChild(0) is read.
        if (controll.x - 1 >= 0 && grid[controll.x - 1][controll.y].transform.childCount > 0)
        {
            GameObject newTarget = grid[controll.x - 1][controll.y].transform.GetChild(0).gameObject;
            if (!smileyFacesToRemove.Contains(newTarget) &&
                newTarget.GetComponent<ObjectSequence>().CurrentChildIndex == targetObject.CurrentChildIndex)
                CheckNeighbours(newTarget);
        }
        if (controll.y + 1 < grid.cols && grid[controll.x][controll.y + 1].transform.childCount > 0)
        {
            GameObject newTarget = grid[controll.x][controll.y + 1].transform.GetChild(0).gameObject;
            if (!smileyFacesToRemove.Contains(newTarget) &&
                newTarget.GetComponent<ObjectSequence>().CurrentChildIndex == targetObject.CurrentChildIndex)
                CheckNeighbours(newTarget);
        }
        if (controll.x + 1 < grid.rows && grid[controll.x + 1][controll.y].transform.childCount > 0)
        {
            GameObject newTarget = grid[controll.x + 1][controll.y].transform.GetChild(0).gameObject;
            if (!smileyFacesToRemove.Contains(newTarget) &&
                newTarget.GetComponent<ObjectSequence>().CurrentChildIndex == targetObject.CurrentChildIndex)
                CheckNeighbours(newTarget);
        }
        if (controll.y - 1 >= 0 && grid[controll.x][controll.y - 1].transform.childCount > 0)
        {
            GameObject newTarget = grid[controll.x][controll.y - 1].transform.GetChild(0).gameObject;
            if (!smileyFacesToRemove.Contains(newTarget) &&
                newTarget.GetComponent<ObjectSequence>().CurrentChildIndex == targetObject.CurrentChildIndex)
                CheckNeighbours(newTarget);
        }
    }


    //pentru buton se instantiaza animatia cu tweenig si apoi se fac mutarile folosind o functie pentru fiecare pozitie
    //dupa mutari se verifica daca sunt mutari posibile, si daca nu se schimba nivelul.
    private void ButtonClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.MouseDown && canClick)
        {
            canClick = false;
            // Button 0 turns the grid by +90 degrees, and any other button by -90.
            int buttonIndex = Array.IndexOf(buttons, target);
            DoSound?.Invoke(2);
            switch (buttonIndex)
            {
                case 0:
                    canClick = false;
                    // The target angle comes from the current z, so at 270 the button 0 target is
                    // 360. OnComplete starts the slide once the tween ends.
                    grid.transform
                        .DORotate(new Vector3(0, 0, grid.transform.rotation.eulerAngles.z + 90), rotateSpeed)
                        .SetEase(Ease.OutBounce)
                        .OnComplete(MoveSmileyFacesAfterGridRotate);
                    break;
                default:
                    canClick = false;
                    grid.transform
                        .DORotate(new Vector3(0, 0, grid.transform.rotation.eulerAngles.z - 90), rotateSpeed)
                        .SetEase(Ease.OutBounce)
                        .OnComplete(MoveSmileyFacesAfterGridRotate);
                    break;
            }
        }
    }

    /// <summary>
    /// Slides every face that is not index 0 toward the edge for the current angle, then schedules
    /// putQ after the longest slide.
    /// </summary>
    private void MoveSmileyFacesAfterGridRotate()
    {
        //verifica daca gridul se afla intr-un unghi X;
        if ((grid.transform.rotation.eulerAngles.z >= -1 && grid.transform.rotation.eulerAngles.z <= 1) || grid.transform.rotation.eulerAngles.z >= 359)
        {
            gridPosition = 0;
        }
        if (grid.transform.rotation.eulerAngles.z >= 89 && grid.transform.rotation.eulerAngles.z <= 91)
        {
            gridPosition = 1;
        }
        if (grid.transform.rotation.eulerAngles.z >= 179 && grid.transform.rotation.eulerAngles.z <= 181)
        {
            gridPosition = 2;
        }
        if (grid.transform.rotation.eulerAngles.z >= 269 && grid.transform.rotation.eulerAngles.z <= 271)
        {
            gridPosition = 3;
        }

        float longestTimeToAnimate = 0;
        float timeToAnimate = 0;

        //se efectueaza miscarile smiley faceurilor in functie de unde se afla, sus, jos, stanga, dreapta
        switch (gridPosition)
        {
            default:
                for (int i = grid.Length - 1; i >= 0; i--)
                {
                    for (int j = grid[i].elements.Length - 1; j >= 0; j--)
                    {
                        // Empty cells are skipped; index 0 faces never move and block the faces
                        // behind them.
                        if (grid[i][j].transform.childCount == 0) continue;

                        Transform obj = grid[i][j].transform.GetChild(0);
                        if (obj.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex != 0)
                        {
                            int toSwapElement = i;
                            // Walks toward the edge while cells are empty. A face at row 2 with
                            // rows 3 and 4 empty and row 5 occupied ends at toSwapElement 4.
                            for (int k = toSwapElement + 1; k < grid.Length; k++)
                            {
                                if (grid[k][j].transform.childCount > 0)
                                    break;

                                toSwapElement++;
                            }

                            if (toSwapElement > i)
                            {
                                // The new parent keeps the world position, so localPosition
                                // becomes the offset to the new cell and tweening it to zero
                                // animates the slide. The updated x keeps CheckNeighbours in step
                                // with the cell.
                                obj.parent = grid[toSwapElement][j].transform;
                                obj.gameObject.GetComponent<ObjectController>().x = toSwapElement;
                                // The longest duration is kept so putQ waits until every face has
                                // landed.
                                timeToAnimate = timeCalc.calcTime(obj.localPosition, Vector3.zero);
                                if (timeToAnimate > longestTimeToAnimate)
                                    longestTimeToAnimate = timeToAnimate;

                                obj.DOLocalMove(Vector3.zero, timeToAnimate).SetEase(Ease.InQuad);

                            }
                        }
                    }
                }
                break;
            case 1:
                for (int j = 0; j < grid[0].elements.Length; j++)
                {
                    for (int i = 0; i < grid.Length; i++)
                    {
                        if (grid[i][j].transform.childCount == 0) continue;

                        Transform obj = grid[i][j].transform.GetChild(0);
                        if (obj.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex != 0)
                        {
                            int toSwapElement = j;

                            for (int k = toSwapElement - 1; k >= 0; k--)
                            {
                                if (grid[i][k].transform.childCount > 0)
                                    break;

                                toSwapElement--;
                            }

                            if (toSwapElement < j)
                            {
                                // Same move along columns; y is updated so later neighbour checks
                                // read the new cell.
                                obj.parent = grid[i][toSwapElement].transform;
                                obj.gameObject.GetComponent<ObjectController>().y = toSwapElement;

                                timeToAnimate = timeCalc.calcTime(obj.localPosition, Vector3.zero);
                                if (timeToAnimate > longestTimeToAnimate)
                                    longestTimeToAnimate = timeToAnimate;

                                obj.DOLocalMove(Vector3.zero, timeToAnimate).SetEase(Ease.InQuad);

                            }
                        }
                    }
                }
                break;
            case 2:
                for (int i = 0; i < grid.Length; i++)
                {
                    for (int j = grid[i].elements.Length - 1; j >= 0; j--)
                    {
                        if (grid[i][j].transform.childCount == 0) continue;

                        Transform obj = grid[i][j].transform.GetChild(0);
                        if (obj.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex != 0)
                        {
                            int toSwapElement = i;

                            for (int k = toSwapElement - 1; k >= 0; k--)
                            {
                                if (grid[k][j].transform.childCount > 0)
                                    break;

                                toSwapElement--;
                            }

                            if (toSwapElement < i)
                            {
                                // Same as the default case but toward row 0, updating x.
                                obj.parent = grid[toSwapElement][j].transform;
                                obj.gameObject.GetComponent<ObjectController>().x = toSwapElement;
                                timeToAnimate = timeCalc.calcTime(obj.localPosition, Vector3.zero);
                                if (timeToAnimate > longestTimeToAnimate)
                                    longestTimeToAnimate = timeToAnimate;

                                obj.DOLocalMove(Vector3.zero, timeToAnimate).SetEase(Ease.InQuad);

                            }
                        }
                    }
                }
                break;
            case 3:
                for (int j = grid[0].elements.Length - 1; j >= 0; j--)
                {
                    for (int i = 0; i < grid.Length; i++)
                    {
                        if (grid[i][j].transform.childCount == 0) continue;

                        Transform obj = grid[i][j].transform.GetChild(0);
                        if (obj.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex != 0)
                        {
                            int toSwapElement = j;

                            for (int k = toSwapElement + 1; k < grid[0].elements.Length; k++)
                            {
                                if (grid[i][k].transform.childCount > 0)
                                    break;

                                toSwapElement++;
                            }

                            if (toSwapElement > j)
                            {
                                // Same as case 1 but toward the last column, updating y.
                                obj.parent = grid[i][toSwapElement].transform;
                                obj.gameObject.GetComponent<ObjectController>().y = toSwapElement;

                                timeToAnimate = timeCalc.calcTime(obj.localPosition, Vector3.zero);
                                if (timeToAnimate > longestTimeToAnimate)
                                    longestTimeToAnimate = timeToAnimate;

                                obj.DOLocalMove(Vector3.zero, timeToAnimate).SetEase(Ease.InQuad);
                            }
                        }
                    }
                }
                break;
        }
        // If nothing moved, the delay is 0 and putQ runs on the next Invoke check.
        Invoke("putQ", longestTimeToAnimate);
    }
    //se verifica mutarile posibile, si daca nu se mai pot face, se schmba nivelul
    private void putQ()
    {
        if (!MoreMoves())
        {
            canClick = false;
            Debug.Log("NO MORE MOVES, END LEVEL");
            // Input stays closed, and ChangeLevel runs two seconds later.
            Invoke("ChangeLevel", 2);
        }
        else canClick = true;
    }
    private void ChangeLevel()
    {
        // Raises 0, which the level manager treats as advance to the next level.
        LevelDone?.Invoke(0);
    }
}
