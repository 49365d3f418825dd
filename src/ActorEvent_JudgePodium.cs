/*
 * Runs a barrel puzzle for the director graph. Each entry in monkeys pairs a button with a barrel
 * that turns in 60-degree steps, and each barrel angle maps to one of six states written as a
 * digit. A director packet sets the barrels once from a combination string, turns button presses
 * on or off, and can start a random re-roll. When a press or re-roll finishes, the barrel angles
 * are read back into a new digit string and sent to the node in returnPacket. A press gets no
 * reply until EventFromDirector has run, because only that method sets m_rollingAllowed and
 * creates returnPacket.
 */
using System;
using FlowDirector.Nodes.ActorController;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// One barrel slot: the button that turns it, the barrel object, and the forward direction saved at
/// startup that GetMonkeyStatus measures rotation against.
/// </summary>
[Serializable]
public class PodiumMonkey
{
    public ActorEvent_JudgePodium.MonkeyStates CorrectState;
    public GenericButton Button;
    public GameObject Barrel;
    [HideInInspector] public Vector3 originalForward;
}

public class ActorEvent_JudgePodium : SceneActorEvent
{
    /// <summary>
    /// The int values 0 to 5 are the digits of the combination string, and each value is one
    /// 60-degree step in SetMonkeyStatus.
    /// </summary>
    public enum MonkeyStates
    {
        Mute,
        Baby,
        Nose,
        Blind,
        Deaf,
        Beheaded
    }
    [Header("Barrel times")]
    public float rotateBarrelTime = 0.5f;
    public float reRollTime = 2f;
    /// <summary>
    /// Random.Range with ints excludes the max, so the defaults give 5 to 9 steps of 60 degrees.
    /// </summary>
    public int minReRollRandomRotation = 5;
    public int maxReRollRandomRotation = 10;

    [Header("Sounds")] 
    public string buttonSoundId = "";
    public string barrelMoveSoundId = "";
    public string reRollSoundId = "";

    /// <summary>
    /// Holds the last band matched by GetMonkeyStatus, so an angle outside every band returns the
    /// state left by the previous barrel.
    /// </summary>
    private MonkeyStates m_monkeyState;
    private string m_combination = "";
    
    /// <summary>
    /// Created again by each director event and reused by SendReturnPackage, so replies carry the
    /// nodeID of the latest event.
    /// </summary>
    private ActorJudgePodium.Packet returnPacket;
    public PodiumMonkey[] monkeys;

    private Vector3 originalPosForward;
    private Vector3 originalPosRight;

    private bool m_rollingAllowed;
    private bool initialized;
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        foreach (var monkey in monkeys)
        {
            monkey.Button.OnButtonPressedInt -= OnButtonPressed;
        }

        returnPacket = null;
        monkeys = null;
        
        buttonSoundId = null;
        barrelMoveSoundId = null;
        reRollSoundId = null;

        m_combination = null;
    }

    void Start()
    {
        InitializeButtons();
        // Needs at least one monkey. The first barrel's right vector is the one reference axis for
        // the sign of every barrel's angle.
        originalPosForward = monkeys[0].Barrel.transform.forward;
        originalPosRight = monkeys[0].Barrel.transform.right;
    }

    void InitializeButtons()
    {
        foreach (var monkey in monkeys)
        {
            monkey.originalForward =monkey.Barrel.transform.forward;
            monkey.Button.OnButtonPressedInt += OnButtonPressed;
            monkey.Button.buttonSoundId = buttonSoundId;
        }
    }

    /// <summary>
    /// The combination needs one character per monkey or combination[i] throws. Each digit places
    /// its barrel at once, with no animation.
    /// </summary>
    void InitializeBarrelPosition(string combination)
    {
        Debug.Log("initialize combination: " +combination);
        for (int i = 0; i < monkeys.Length; i++)
        {
            MonkeyStates state= GetStateFromChar(combination[i]);
            Debug.Log("i: " +i +" char: " +combination[i]+ " monkey state: "+state.ToString());
            SetMonkeyStatus(monkeys[i],state);
        }
    }

    /// <summary>
    /// Reverses GenerateNewCombination. Any character other than '0' to '5' falls back to Mute.
    /// </summary>
    MonkeyStates GetStateFromChar(char number)
    {
        if (number == '0')
            return MonkeyStates.Mute;
        if (number == '1')
            return MonkeyStates.Baby;
        if (number == '2')
            return MonkeyStates.Nose;
        if (number == '3')
            return MonkeyStates.Blind;
        if (number == '4')
            return MonkeyStates.Deaf;
        if (number == '5')
            return MonkeyStates.Beheaded;

        return MonkeyStates.Mute;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
        }
    }

    private void OnButtonPressed(int barrelIndex)
    {
        // Each press turns one 60-degree step, so six presses bring a barrel back to the same
        // state.
        RotateBarrel(barrelIndex, 60f, rotateBarrelTime);
    }

    void PlaySFX(string sfxId)
    {
        SFXManagerProxy.Instance.PlaySFX(sfxId, 1f);
    }

    void GenerateNewCombination()
    {
        m_combination = "";
        for (int i = 0; i < monkeys.Length; i++)
        {
            // For example, three barrels reading Baby, Mute and Deaf give "104".
            m_combination += GetMonkeyStatus(monkeys[i]).ToString();
        }
        Debug.Log("new combination: " + m_combination);
    }

    private void RotateBarrel(int index, float degrees, float time)
    {
        // Presses are ignored until a director packet allows rolling.
        if (!m_rollingAllowed) return;
        // The button stays locked until the tween completes, and the reply is sent only then, so
        // the angle read back is the settled one.
        LockButton(index);
        Debug.Log("index: " +index);
        LeanTween.rotateAroundLocal(monkeys[index].Barrel, Vector3.right, degrees, time)
            .setEaseInOutBack()
            .setOnComplete(() =>
            {
                SendReturnPackage();
                UnLockButton(index);
            });
        PlaySFX(barrelMoveSoundId);
    }

    private void SetMonkeyStatus(PodiumMonkey monkey,MonkeyStates state)
    {
        float angle = 0f;
        if (state == MonkeyStates.Mute)
            angle = 0f;
        if (state == MonkeyStates.Baby)
            angle = 60f;
        if (state == MonkeyStates.Nose)
            angle = 120f;
        if (state == MonkeyStates.Blind)
            angle = 180f;
        if (state == MonkeyStates.Deaf)
            angle = 240f;
        if (state == MonkeyStates.Beheaded)
            angle = 300f;

        // The rotation is relative to the barrel's current local orientation, and a duration of 0
        // applies it immediately.
        angle += 180;
        LeanTween.rotateAroundLocal(monkey.Barrel, Vector3.right, angle, 0);
    }

    private int GetMonkeyStatus(PodiumMonkey monkey)
    {
        // The angle is measured from this barrel's saved forward, around the first barrel's right
        // axis, and rounded to whole degrees before the bands are checked.
        float angle = SignedAngleBetween(monkey.originalForward, monkey.Barrel.transform.forward, originalPosRight);
        angle = Mathf.Round(angle);
        Debug.Log("monkey angle: " +angle);
        // Each band spans plus or minus 10 degrees around a multiple of 60. Mute covers both ends
        // because the angle wraps at 360.
        if (angle >= 0 && angle <= 10 || angle >= 350 && angle <= 360)
            m_monkeyState = MonkeyStates.Mute;
        if (angle >= 50 && angle <= 70)
            m_monkeyState = MonkeyStates.Baby;
        if (angle >= 110 && angle <= 130)
            m_monkeyState = MonkeyStates.Nose;
        if (angle >= 170 && angle <= 190)
            m_monkeyState = MonkeyStates.Blind;
        if (angle >= 230 && angle <= 250)
            m_monkeyState = MonkeyStates.Deaf;
        if (angle >= 290 && angle <= 310)
            m_monkeyState = MonkeyStates.Beheaded;

        Debug.Log("Monkey state: " +m_monkeyState.ToString());
        return (int) m_monkeyState;
    }

    float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
    {
        // Vector3.Angle gives 0 to 180 and the cross product sets the sign, so the result falls in
        // 0 to 360. For example, 60 degrees with sign -1 gives (-60 + 180) % 360 = 120, and 0
        // degrees gives 180.
        float angle = Vector3.Angle(a, b);
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
        float signed_angle = angle * sign;
        return (signed_angle + 180) % 360;
    }

    void LockButton(int index)
    {
        monkeys[index].Button.LockCompletely(true);
    }

    void UnLockButton(int index)
    {
        monkeys[index].Button.LockCompletely(false);
    }

    void LockAllButtons(bool value)
    {
        foreach (var monkey in monkeys)
        {
            monkey.Button.LockCompletely(value);
        }
    }

    void ReRollAllBarrels()
    {
        Debug.Log("rerollbarrels");
        for (int i = 0; i < monkeys.Length; i++)
        {
            // A whole number of 60-degree steps keeps every barrel aligned with a state band after
            // a re-roll.
            int degrees = 60 *UnityEngine.Random.Range(minReRollRandomRotation, maxReRollRandomRotation);
            LockButton(i);
            // A for-loop variable is shared across iterations, so the closure captures this
            // per-iteration copy.
            int currentIndex = i;
            LeanTween.rotateAroundLocal(monkeys[currentIndex].Barrel, Vector3.right, degrees, reRollTime)
                .setEaseOutBounce()
                .setOnComplete((() =>
                {
                    UnLockButton(currentIndex);
                }));
        }
        
        PlaySFX(reRollSoundId);
        // A single reply is sent after every re-roll tween has had time to finish. A re-roll is
        // not gated by m_rollingAllowed.
        LeanTween.delayedCall(reRollTime + 0.1f, SendReturnPackage);
    }

    public override void EventFromDirector(object payload)
    {
        ActorJudgePodium.Packet data = payload as ActorJudgePodium.Packet;
        if (data != null)
        {
            m_combination = data.Combination;
            // The combination sets the barrels only on the first activation. Later events just
            // overwrite m_combination.
            if (data.activationSignal && !initialized)
            {
                initialized = true;
                InitializeBarrelPosition(m_combination);
            }
            returnPacket = new ActorJudgePodium.Packet();
            returnPacket.nodeID = data.nodeID;

            if (data.reRoll)
            {
                ReRollAllBarrels();
            }

            // This is applied after the re-roll, so the new value affects only later button
            // presses.
            m_rollingAllowed = data.rollingAllowed;
        }
    }

    void SendReturnPackage()
    {
        // The combination is recalculated from the barrel angles instead of reusing the incoming
        // one.
        GenerateNewCombination();
        returnPacket.Combination = m_combination;
        SendEvent(returnPacket);
    }
}
