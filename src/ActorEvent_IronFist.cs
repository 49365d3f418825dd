/*
 * Judges a knock rhythm. Each director packet records a knock at the current time and answers
 * whether the sequence is now complete. knockSequence gives the expected gap in seconds before
 * each knock, indexed by how many knocks have matched, with missRange seconds of tolerance either
 * way. A mistimed knock starts a new attempt in which it counts as the first knock; reaching
 * knockSequence.Length knocks reports true and restarts.
 */
using FlowDirector.Nodes.ActorController;
using UnityEngine;

public class ActorEvent_IronFist : SceneActorEvent
{
  private ActorIronFist.Packet returnPacket;

  [Tooltip("El los segundos donde se debiese hacer click, el primero no se considera")]
  public float[] knockSequence;
  /// <summary>
  /// Starts at 1 after a restart, so element 0 of knockSequence is never read.
  /// </summary>
  private int m_currentKnockCount;
  /// <summary>
  /// Null until the first knock, so the first knock always starts an attempt.
  /// </summary>
  private KnockTime m_lastKnockByPlayer = null;
  private KnockTime m_currentKnockByPlayer;
  [System.Serializable] public class KnockTime
  {
    public bool knockCorrect;
    public float knockTime;
  }
  /// <summary>
  /// Allowed error in seconds on either side of the expected time; both bounds are exclusive.
  /// </summary>
  public float missRange = 0.5f;


  public override void OnDestroy()
  {
    base.OnDestroy();

    knockSequence = null;
    m_lastKnockByPlayer = null;
    m_currentKnockByPlayer = null;
    returnPacket = null;
  }

  void Update()
  {
  }

  void TestSequence()
  {
    AddNewKnock();

    if(IsSequenceCorrect())
    {
      Debug.Log("SEQUENCE CORRECT!!!");
    }
  }

  private bool IsSequenceCorrect()
  {
    if(IsInCorrectTime())
    {
      m_lastKnockByPlayer.knockCorrect = true;
      m_currentKnockCount++;
    }
    else
    {
      RestartKnock();
    }
    // The next expected time is measured from this knock, whether it matched or started a new
    // attempt.
    m_lastKnockByPlayer.knockTime = m_currentKnockByPlayer.knockTime;

    return ValidKnockQuantity();

  }

  private void RestartKnock()
  {
    m_lastKnockByPlayer = new KnockTime();
    m_lastKnockByPlayer.knockTime = Time.time;
    m_lastKnockByPlayer.knockCorrect = true;
    m_currentKnockCount = 1;
  }

  private bool IsInCorrectTime()
  {
    if(m_lastKnockByPlayer == null)
    {
      return false;
    }
    // With knockSequence {0, 1, 0.5} and missRange 0.5: a knock at 10 starts an attempt; 11.2 lies
    // in 10.5..11.5 and counts; the next is due at 11.7, so 11.8 counts and reaches 3.
    float targetKnockTime = m_lastKnockByPlayer.knockTime + knockSequence[m_currentKnockCount];
    bool checkRange = m_currentKnockByPlayer.knockTime < targetKnockTime + missRange;
    bool checkRange2 = m_currentKnockByPlayer.knockTime > targetKnockTime - missRange;
    

    if(checkRange && checkRange2)
    {
      return true;
    }
    return false;
  }

  private bool ValidKnockQuantity()
  {
    if(m_currentKnockCount >= knockSequence.Length)
    {
      // The completing knock becomes the first knock of the next attempt.
      RestartKnock();
      
      return true;
    }
    return false;
  }

   private void SendReturnPackage()
  {
    // The knock state is advanced here, so each director packet moves the sequence on exactly
    // once.
    returnPacket.SequenceCorrect = IsSequenceCorrect();
    Debug.Log("sending back: " + returnPacket.SequenceCorrect);
    SendEvent(returnPacket);
  }

  public override void EventFromDirector(object payload)
  {
    var newPayload = payload as ActorIronFist.Packet;
    if(newPayload != null)
    {
      returnPacket = new ActorIronFist.Packet();
      returnPacket.nodeID = newPayload.nodeID;
      // The knock time is taken when the packet arrives.
      AddNewKnock();
      SendReturnPackage();
    }
  }

  private void AddNewKnock()
  {
    m_currentKnockByPlayer = new KnockTime();
    m_currentKnockByPlayer.knockTime = Time.time;
  }
}
