using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What a player does and sees: finds objects by name and reads what they show.
/// </summary>
public static class Player
{
    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, "no object " + name);
        return go;
    }

    // The frame an ObjectSequence shows, or the name of the picture shown on an object.
    public static string Shows(string name)
    {
        GameObject go = Find(name);
        ObjectSequence sequence = go.GetComponent<ObjectSequence>();
        if (sequence != null)
            return sequence.CurrentChild.name;
        return go.GetComponentsInChildren<SpriteRenderer>().Select(r => r.gameObject)
            .First(g => g != go && g.transform.childCount == 0 && g.name != "outline").name;
    }
}
