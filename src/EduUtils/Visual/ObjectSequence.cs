using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Shows exactly one of its direct children. Works before Awake and on inactive objects:
    /// the children are read from the hierarchy on each use and the index is kept in a field.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        uint currentIndex;
        bool indexSet;

        public GameObject[] children
        {
            get
            {
                GameObject[] result = new GameObject[transform.childCount];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = transform.GetChild(i).gameObject;
                }
                return result;
            }
        }

        /// <summary>
        /// Until an index is set, the first active child (0 if none).
        /// </summary>
        public uint CurrentChildIndex
        {
            get
            {
                if (indexSet)
                {
                    return currentIndex;
                }
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).gameObject.activeSelf)
                    {
                        return (uint)i;
                    }
                }
                return 0;
            }
        }

        public GameObject CurrentChild
        {
            get
            {
                uint i = CurrentChildIndex;
                return i < transform.childCount ? transform.GetChild((int)i).gameObject : null;
            }
        }

        /// <summary>
        /// Activates child index and deactivates the others, at once.
        /// </summary>
        public void setCurrentChildIndex(int index)
        {
            GameObject[] all = children;
            if (index < 0 || index >= all.Length)
            {
                Debug.LogError(name + ": no child " + index + " (" + all.Length + " children)");
                return;
            }
            for (int i = 0; i < all.Length; i++)
            {
                all[i].SetActive(i == index);
            }
            currentIndex = (uint)index;
            indexSet = true;
        }

        public void setCurrentChildIndex(uint index)
        {
            setCurrentChildIndex((int)index);
        }

        public void setRandomCurrentChildIndex()
        {
            setCurrentChildIndex(Random.Range(0, transform.childCount));
        }
    }
}
