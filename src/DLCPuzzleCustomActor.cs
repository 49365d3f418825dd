/*
 * Scene actor for a four-ring combination puzzle driven by DLCPuzzleCustomNode packets. A "Setup"
 * packet stores a reply packet, and "Ring1" to "Ring4" packets each turn one ring by one 45-degree
 * step. After every packet the combination is compared with the password, and once they match
 * "OnCompleted" is sent back and further packets are ignored. The rings are turned to their
 * starting combination at Start.
 */
using System.Linq;
using UnityEngine;

public class DLCPuzzleCustomActor : SceneActorEvent
{
    public GameObject Ring1;
    public GameObject Ring2;
    public GameObject Ring3;
    public GameObject Ring4;

    FlowDirector.Nodes.Custom.DLCPuzzleCustomNode.Packet returnPacket;
    private bool puzzleCompleted = false;
    /// <summary>
    /// Each entry is one ring's step, from 0 to 7, where each step is a 45-degree turn; the puzzle
    /// is solved when it equals password element by element.
    /// </summary>
    public int[] combination = new int[] {5, 7, 2, 1};
    public int[] password = new int[] {1, 2, 3, 4};

    public override void OnDestroy()
    {
        base.OnDestroy();

        Ring1 = null;
        Ring2 = null;
        Ring3 = null;
        Ring4 = null;
        returnPacket = null;
        combination = null;
        password = null;
    }


    public override void EventFromDirector(object payload)
    {
        if (puzzleCompleted)
            return;

        var p = payload as FlowDirector.Nodes.Custom.DLCPuzzleCustomNode.Packet;
        if (p != null)
        {

            if (p.portName == "Setup")
            {
                // The reply copies the incoming nodeID, so the node's uid check accepts it when it
                // comes back.
                returnPacket = new FlowDirector.Nodes.Custom.DLCPuzzleCustomNode.Packet();
                returnPacket.nodeID = p.nodeID;
                returnPacket.portName = p.portName;
                returnPacket.data = p.data;
            }

            if (p.portName == "Ring1")
                OnDiscClicked(Ring1, 0);

            if (p.portName == "Ring2")
                OnDiscClicked(Ring2, 1);

            if(p.portName == "Ring3")
                OnDiscClicked(Ring3, 2);

            if (p.portName == "Ring4")
                OnDiscClicked(Ring4, 3);

            // The match check runs after any packet, including Setup.
            if (Enumerable.SequenceEqual(combination, password))
            {
                puzzleCompleted = true;
                returnPacket.portName = "OnCompleted";
                SendEvent(returnPacket);
            }


        }
    }

    /// <summary>
    /// Set while a click tween runs so further clicks are ignored; it is cleared in the tween's
    /// completion callback.
    /// </summary>
    bool isRotating;

    private void OnDiscClicked(GameObject ring, int idx)
    {       
        if (puzzleCompleted)
            return; 
        
        if(isRotating)
            return;

        isRotating = true;
        Rotate(-45, ring);
        SFXManagerProxy.Instance.PlaySFX("maternity-M-hatch-unlocked");
        // Wraps at a full turn: 7 + 1 = 8, and 8 % 8 = 0, matching eight 45-degree rotations.
        combination[idx] = (combination[idx] + 1) % 8;
    }

    void Rotate(float angle, GameObject obj, float t = 0.5f)
	{
		LeanTween.rotateAroundLocal(obj, Vector3.forward, angle, t).setOnComplete(() =>
		{
			isRotating = false;
		});
	}

    /// <summary>
    /// Turns each ring -45 degrees per stored step; for example, a value of 5 gives -225 degrees.
    /// </summary>
    void InitialRotation()
    {
        Rotate(-45 * combination[0], Ring1);
		Rotate(-45 * combination[1], Ring2);
		Rotate(-45 * combination[2], Ring3);
		Rotate(-45 * combination[3], Ring4);
	}

    void Start()
    {
        InitialRotation();
    }
}
