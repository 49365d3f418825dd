/*
 * A wall-clock combination puzzle. Ten buttons step the month, day, hour, minute and second
 * values, and each press turns the matching dial with a tween. Update builds a
 * day/month/hour/minute/second string every frame and compares it with correctCombination. On a
 * match it blocks the buttons, sends OnCorrect and starts a repeating door-and-hand cycle.
 * Grabbing the card during that cycle sends OnCompleted; if the cycle runs out, the actor sends
 * OnMissed. Every reply reuses returnPacket, so EventFromDirector must run before the combination
 * is reached.
 */
using UnityEngine;
public class Corridor1DClockCustomActor : SceneActorEvent
{
    public ItemObservationClick MonthPlus;
    public ItemObservationClick MonthMinus;
    public ItemObservationClick DayPlus;
    public ItemObservationClick DayMinus;
    public ItemObservationClick HourPlus;
    public ItemObservationClick HourMinus;
    public ItemObservationClick MinutePlus;
    public ItemObservationClick MinutesMinus;
    public ItemObservationClick SecondsPlus;
    public ItemObservationClick SecondsMinus;
    /// <summary>
    /// The two small doors rotate about their local forward axis and the hand slides on local X,
    /// all driven by DoorAnimation.
    /// </summary>
    public GameObject littleDoorL, littleDoorR, hand;
    public PuzzleModelInteractuable cardCollider;
    public GameObject cardObject;
    public GameObject monthObj, dayObj, hourObj, minuteObj, secondObj;
    /// <summary>
    /// EventFromDirector rebuilds this packet, and every later reply changes only its portName
    /// before sending it back to the same node.
    /// </summary>
    private FlowDirector.Nodes.Custom.Corridor1DClockCustomNode.Packet returnPacket;
    /// <summary>
    /// Set when Update finds the combination and cleared when DoorAnimation's count reaches zero.
    /// While it is true, every dial button is ignored, and it is the only state in which GrabCard
    /// finishes the puzzle.
    /// </summary>
    public bool isHandAnimating;
    /// <summary>
    /// Rotate sets this flag and its tween's completion clears it, so a press is dropped while a
    /// dial is still turning.
    /// </summary>
    private bool isRotating;
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        // These removals use the same method groups that Start assigned, and they must run before
        // the references below are set to null.
        MonthPlus.onPress -= PlusMonth;
        MonthMinus.onPress -= MinusMonth;
        DayPlus.onPress -= PlusDay;
        DayMinus.onPress -= MinusDay;
        HourPlus.onPress -= PlusHour;
        HourMinus.onPress -= MinusHour;
        MinutePlus.onPress -= PlusMinute;
        MinutesMinus.onPress -= MinusMinute;
        SecondsPlus.onPress -= PlusSecond;
        SecondsMinus.onPress -= MinusSecond;
        cardCollider.PointerPressModelEvent -= GrabCard;

        MonthPlus = null;
        MonthMinus = null;
        DayPlus = null;
        DayMinus = null;
        HourPlus = null;
        HourMinus = null;
        MinutePlus = null;
        MinutesMinus = null;
        SecondsPlus = null;
        SecondsMinus = null;
        littleDoorL = null;
        littleDoorR = null;
        hand = null;
        cardCollider = null;
        cardObject = null;
        monthObj = null;
        dayObj = null;
        hourObj = null;
        minuteObj = null;
        secondObj = null;
        returnPacket = null;
        correctCombination =null;
    }

    private float speedTweenTime = 0.5f;
    private bool active = true;
    /// <summary>
    /// The button handlers keep month in 1..12, day in 1..30, hour in 0..11, and minute and second
    /// in 0..55 in steps of 5.
    /// </summary>
    public int month = 1, day = 1, hour = 0, minute = 0, second = 0;
    public string correctCombination = "6/6/6/30/30"; // non-zero padding
    /// <summary>
    /// A pressed button moves to this local X offset over buttonTime seconds.
    /// </summary>
    private float maxDistance = -0.27f;
    private float buttonTime = 0.1f;
    /// <summary>
    /// Holds the id of the timer tween that starts the next DoorAnimation cycle, so FinishPuzzle
    /// can cancel it.
    /// </summary>
    private int finalTween;
    

    
   
    
    void Start()
    {
        // Only the hour, minute and second dials are aligned to their starting values, at 30
        // degrees per step. Minute and second are divided by 5 with integer division, so minute 30
        // gives 6 steps, or 180 degrees. The month and day dials are left as placed.
        Rotate(30 * hour, hourObj);
        Rotate(30 * (minute/5), minuteObj);
        Rotate(30 * (second/5), secondObj);
        // Assigning with = replaces any handler the button already held, and OnDestroy later
        // removes these same handlers.
        MonthPlus.onPress = PlusMonth;
        MonthMinus.onPress = MinusMonth;
        DayPlus.onPress = PlusDay;
        DayMinus.onPress = MinusDay;
        HourPlus.onPress = PlusHour;
        HourMinus.onPress = MinusHour;
        MinutePlus.onPress = PlusMinute;
        MinutesMinus.onPress = MinusMinute;
        SecondsPlus.onPress = PlusSecond;
        SecondsMinus.onPress = MinusSecond;
        cardCollider.PointerPressModelEvent = GrabCard;
        cardCollider.SetActive(true);
    }

    public override void EventFromDirector(object payload)
    {
	    // Any packet of the clock node type, whatever its port, replaces returnPacket with a copy
	    // of its nodeID, portName and data. Other payload types are ignored.
	    var myPayload = payload as FlowDirector.Nodes.Custom.Corridor1DClockCustomNode.Packet;
    
	    if (myPayload != null) 
	    { 
            returnPacket = new FlowDirector.Nodes.Custom.Corridor1DClockCustomNode.Packet();		
            returnPacket.nodeID = myPayload.nodeID ;	
            returnPacket.portName = myPayload.portName ;	
            returnPacket.data = myPayload.data ;
            ProcessInput();
        }
    }

    void ProcessInput(string dummy1 = "", string dummy2 = "")
    {

    }

    void PlusMonth(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }
        // Mathf.Repeat wraps the value into 0..12, so 12+1 becomes 0 and is then raised to 1. The
        // dial turns 30 degrees per month.
        month = (int)Mathf.Repeat(month + 1,13);
        if(month == 0)
        {
            month = 1;
        }
        Rotate(30, monthObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        // The button slides to maxDistance over 0.1 s and ping-pongs back once, about 0.2 s in all
        // with the defaults.
        LeanTween.moveLocalX(MonthPlus.gameObject, maxDistance, buttonTime).setLoopPingPong(1);
    }
    void MinusMonth(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }
        // From 1, the result 0 is replaced by 12, which undoes PlusMonth.
        month = (int)Mathf.Repeat(month-1,13);
        if(month == 0)
        {
            month = 12;
        }
        Rotate(-30, monthObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        LeanTween.moveLocalX(MonthMinus.gameObject, maxDistance, buttonTime).setLoopPingPong(1);
    }
    void PlusDay(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }
        // Wrapping over 31 turns 30+1 into 0 and then 1, so days run 1..30. At 12 degrees per
        // step, 30 steps make one full turn of the day dial.
        day = (int)Mathf.Repeat(day + 1,31);
        if(day == 0)
        {
            day = 1;
        }
        Rotate(12, dayObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        LeanTween.moveLocalX(DayPlus.gameObject, maxDistance, buttonTime).setLoopPingPong(1);
    }
    void MinusDay(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }
        // From 1, the result 0 becomes 30.
        day = (int)Mathf.Repeat(day-1,31);
        if(day == 0)
        {
            day = 30;
        }
        Rotate(-12, dayObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        LeanTween.moveLocalX(DayMinus.gameObject, maxDistance, buttonTime).setLoopPingPong(1);
    }
    void PlusHour(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }
        // Hours need no zero fix-up: 11+1 wraps to 0, and MinusHour takes 0 to 11.
        hour = (int)Mathf.Repeat(hour + 1,12) ;
        Rotate(30, hourObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        LeanTween.moveLocalX(HourPlus.gameObject, maxDistance, buttonTime).setLoopPingPong(1);
    }
    void MinusHour(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }
        hour = (int)Mathf.Repeat(hour - 1,12) ;
        Rotate(-30, hourObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        LeanTween.moveLocalX(HourMinus.gameObject, maxDistance, buttonTime).setLoopPingPong(1);
    }
    void PlusMinute(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }
        // Minutes step by 5, and 55+5 wraps to 0. At 30 degrees per step, 12 steps turn the dial
        // once.
        minute = (int)Mathf.Repeat(minute + 5,60);
        Rotate(30, minuteObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        LeanTween.moveLocalX(MinutePlus.gameObject, maxDistance, buttonTime).setLoopPingPong(1);
    }
    void MinusMinute(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }
        minute = (int)Mathf.Repeat(minute - 5,60);
        Rotate(-30, minuteObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        LeanTween.moveLocalX(MinutesMinus.gameObject, maxDistance, buttonTime).setLoopPingPong(1);
    }
    void PlusSecond(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }
        // Seconds use the same stepping as minutes: 5 units and 30 degrees per press.
        second = (int)Mathf.Repeat(second + 5,60);
        Rotate(30, secondObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        LeanTween.moveLocalX(SecondsPlus.gameObject , maxDistance, buttonTime).setLoopPingPong(1);
    }
    void MinusSecond(string dummy1 = "", string dummy2 = "")
    {
        if(isHandAnimating)
        {
           return;
        }
        if(isRotating)
        {
           return;
        }   
        second = (int)Mathf.Repeat(second - 5,60);
        Rotate(-30, secondObj);
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Button", this.gameObject);
        LeanTween.moveLocalX(SecondsMinus.gameObject, maxDistance, buttonTime).setLoopPingPong(1);
    }
    
    /// <summary>
    /// Turns obj by angle degrees about a local axis (right by default) over t seconds. The
    /// completion of any tween started here clears isRotating.
    /// </summary>
    void Rotate(float angle, GameObject obj, Vector3? axis = null, float t = 0.3f, LeanTweenType ease = LeanTweenType.linear)
    {
        if(axis == null)
        {
            axis = Vector3.right;
        }
        isRotating = true;
        LeanTween.rotateAroundLocal(obj, (Vector3)axis, angle,t).setOnComplete(() => {isRotating = false;}).setEase(ease);
    }

    void Update()
    {
        // The key order is day, month, hour, minute, second, with no padding. For example, day 6,
        // month 6, hour 6, minute 30 and second 30 give "6/6/6/30/30". Testing isHandAnimating
        // makes the match fire once and not again on each frame while the animation runs.
        if($"{day}/{month}/{hour}/{minute}/{second}" == correctCombination && !isHandAnimating)
        {
            Debug.Log("Combinacion Correcta!!! Esperando a obtener objeto" );
            isHandAnimating = true;
            // This also blocks the buttons, and only a Rotate tween finishing clears it again.
            isRotating = true;
            // With t 0.6 and pause 0.3, each cycle is scheduled 1.5 s after the previous one.
            // Eleven cycles give about 16.5 s before the miss path runs.
            DoorAnimation(0.6f,0.3f, 11);
            returnPacket.portName="OnCorrect";
            SendEvent(returnPacket);
        }
    }

    /// <summary>
    /// Each call opens both doors by 100 degrees and extends the hand 0.132, reverses them after t,
    /// and schedules itself with count-1 after 2t+pause. At zero it clears isHandAnimating, sends
    /// OnMissed and calls PlusSecond. If PlusSecond's guards allow, that call changes second, so
    /// the combination stops matching.
    /// </summary>
    public void DoorAnimation(float t = 1.0f, float pause = 1f, int count = 0)
    {
        if(count <=0)
        {
            Debug.Log("Objeto no obtenido!!!" );
            isHandAnimating = false;
            returnPacket.portName="OnMissed";
            SendEvent(returnPacket);
            PlusSecond();
            return;
        }
        SFXManagerProxy.Instance.PlaySFXWithLocation("Corridor1D_Cuckoo", this.gameObject);
        LeanTween.rotateAroundLocal(littleDoorL, Vector3.forward, 100f, t).setEase(LeanTweenType.easeOutBack);
        LeanTween.rotateAroundLocal(littleDoorR, Vector3.forward, -100f, t).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveLocalX(hand, 0.132f, t).setEase(LeanTweenType.easeOutBack);

        // A value tween from 0 to 1 serves only as a t-second timer before the closing motion.
        LeanTween.value(this.gameObject, 0, 1, t).setOnComplete(() => {
            LeanTween.rotateAroundLocal(littleDoorL, Vector3.forward, -100f, t).setEase(LeanTweenType.easeOutBack);
            LeanTween.rotateAroundLocal(littleDoorR, Vector3.forward, 100f, t).setEase(LeanTweenType.easeOutBack);
            LeanTween.moveLocalX(hand, -0.132f, t).setEase(LeanTweenType.easeOutBack);
        });

        // Only this timer's id is kept, so cancelling it stops later cycles but lets the tweens
        // already running finish.
        finalTween = LeanTween.value(this.gameObject, 0, 1, 2*t + pause).setOnComplete(() => DoorAnimation(t, pause, count-1)).id; 
    }

    public void FinishPuzzle()
    {
        // FinishPuzzle is reached from GrabCard while the cycle is running, and cancelling the
        // timer means OnMissed is not sent afterwards.
        cardObject.SetActive(false);
        cardCollider.SetActive(false);
        LeanTween.cancel(finalTween);
        returnPacket.portName="OnCompleted";
        SendEvent(returnPacket);
    }

    public void GrabCard(string dumm1 = "", string dumm2 = "")
    {
        // A grab counts only while the hand cycle runs after a correct combination; otherwise it
        // is only logged.
        if(isHandAnimating)
        {
           FinishPuzzle();
           return;
        }
        Debug.Log("Intentaste agarrar la tarjeta en estado invalido!");
    }
}
