using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// TWEEN SETUP STEPS
/// A tween has multiples moving objects, meant to be reusable - Instantiate and put all objects in single position
/// You can define a list of objects which slightly ofset to a original position
/// A way to change the tween of an object is to change it by the invoke data
/// With a single object in the list the invoke data is ignored; with more objects, null data does nothing
/// </summary>
public class TweenAnimationMoveObjects : BaseTweenAnimation
{
    public List<GameObject> objects;
    public float time;
    public Vector3 localMoveTo;
    public int loopCount = 1;
    private List<Vector3> startPositions = new List<Vector3>();
    /// <summary>
    /// Start positions are captured once, by index, so objects and startPositions must stay
    /// aligned. Objects added later have no start position.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        foreach (var obj in objects)
        {
            startPositions.Add(obj.transform.localPosition);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        objects?.Clear();
        objects = null;
        startPositions?.Clear();
        startPositions = null;
    }

    /// <summary>
    /// With one object, data is ignored and index 0 moves. With several, data must parse as an
    /// index, e.g. "2" moves objects[2], and null returns without moving.
    /// </summary>
    public override void RunTween(string data)
    {
        int indexToMove = 0;
        
        if(data == null && objects.Count > 1) return;
        
        if(objects.Count > 1)
        {
            indexToMove = int.Parse(data);
        }

        // Cancelling and snapping back to the start means repeated calls never stack offsets.
        LeanTween.cancel(currentTween);
        objects[indexToMove].transform.localPosition = startPositions[indexToMove];
        isTweening = true;
        // The target is start plus localMoveTo, e.g. (0,1,0) + (0,0.5,0) = (0,1.5,0).
        LTDescr obj = LeanTween.moveLocal(objects[indexToMove], startPositions[indexToMove] + localMoveTo, time).setOnComplete(()=> isTweening = false);
        if (shouldLoop)
        {
            obj.setLoopPingPong(-1);
        }
        else
        {
            obj.setLoopPingPong(loopCount);
        }
        currentTween = obj.id;
    }

    public override void EndTween()
    {
        base.EndTween();
    }
}
