/*
 * Base for puzzles that keeps four host callbacks for subclasses to call: mouse-over, item opened,
 * puzzle ready, and item clicked. EnablePuzzle stores all four.
 */
using System;
using UnityEngine;

public class BasePuzzleBehaviour : MonoBehaviour {


    protected Action<bool> OnMouseOverItemCallback;

    protected Action<string> OnItemOpenCallback;

    protected Action OnPuzzleReadyCallback;
    /// <summary>
    /// Takes an item id plus a reply callback that receives a bool and a string.
    /// </summary>
    protected Action<string, Action<bool, string>> OnItemClickedCallback;
    
    public virtual void EnablePuzzle(
        Action<bool> OnMouseOverItemCallback,
        Action<string> OnItemOpenCallback,
        Action OnPuzzleReadyCallback,
        Action<string, Action<bool, string>> OnItemClickedCallback
    ) {
        this.OnPuzzleReadyCallback = OnPuzzleReadyCallback;
        this.OnMouseOverItemCallback = OnMouseOverItemCallback;
        this.OnItemOpenCallback = OnItemOpenCallback;
        this.OnItemClickedCallback = OnItemClickedCallback;
    }

    /// <summary>
    /// Only the mouse-over and item-open callbacks are cleared; the ready and click callbacks stay
    /// set.
    /// </summary>
    public virtual void DisablePuzzle() {
        OnMouseOverItemCallback = null;
        OnItemOpenCallback = null;
    }

    public virtual void ExternalObservationPuzzleReady(string itemPuzzleId) {
    }
}
