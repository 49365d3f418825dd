/*
 * Plays animator states on request from the director and reports back at a chosen point and at the
 * end. EventFromDirector starts the state and enables the component. It also builds a reply packet
 * that carries the requesting node's ID. Update then polls the layer every frame. It sends a
 * callback packet once normalized time reaches callbackTime, and a finished packet once the named
 * state passes 0.95. After the finished packet it disables itself. Start disables the component
 * until a request arrives.
 */
using FlowDirector.Nodes.ActorController;
using UnityEngine;

public class ActorEvent_Animator : SceneActorEvent
{
    public Animator m_anim;

    string currentAnimation = "";

    FlowDirector.Nodes.ActorController.ActorAnimator.Packet returnPacket;

    int m_layer;

    bool callbackSent;
    bool extraCallback;
    float callbackTime;

    void Start()
    {
        enabled = false;

        if (m_anim == null)
            Debug.LogError("No assigned animator on object: " + transform.name);        
    }

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_anim = null;
		currentAnimation = null;
		returnPacket = null;
	}

	private void Update()
    {
        if (currentAnimation == "")
            return;

        if (m_anim)
        {
            // The end test needs the named state to be current on m_layer. If the layer moves to
            // another state first, no finished packet is sent.
            if (m_anim.GetCurrentAnimatorStateInfo(m_layer).IsName(currentAnimation) && m_anim.GetCurrentAnimatorStateInfo(m_layer).normalizedTime > .95)
            {
                currentAnimation = "";

                enabled = false;
                SendAnimationEndEvent();
            }

            // This test does not check the state name. callbackSent limits it to one callback per
            // request.
            if(m_anim.GetCurrentAnimatorStateInfo(m_layer).normalizedTime >= callbackTime)
            {
                if(extraCallback && !callbackSent)
                {
                    callbackSent = true;
                    returnPacket.isCallback = true;
                    SendEvent(returnPacket);
                }
            }
        }
    }

    void SendAnimationEndEvent()
    {
        returnPacket.isCallback = false;
        SendEvent(returnPacket);
    }

    public override void EventFromDirector(object payload)
    {
        enabled = true;

        ActorAnimator.Packet packet = payload as ActorAnimator.Packet;
        if (packet != null)
        {
            currentAnimation = packet.animationName;
            m_layer = packet.layer;

            returnPacket = new ActorAnimator.Packet();
            returnPacket.nodeID = packet.nodeID;
            callbackSent = false;
            extraCallback = false;

            // A request that paused input (enableInput false) gets a reply that sets it true.
            // Otherwise the reply leaves enableInput null.
            if(packet.InputEnabled()== false)
            {
                returnPacket.enableInput = true;
            }

            // With no animator, the reply is sent at once as a finish, so the flow waiting on the
            // node still continues.
            if (m_anim == null)
            {
                Debug.LogWarning("Animator not attached to actor event");
                returnPacket.isCallback = false;
                SendEvent(returnPacket);
                return;
            }

            // Starting at 0.99 is already past the 0.95 end check, so the finish is reported on
            // the next Update.
            if (packet.forceEndFrame)
            {
                m_anim.Play(currentAnimation, m_layer, .99f);
            }
            else
            {
                m_anim.Play(currentAnimation, m_layer, 0);
            }                

            // A callback time of zero means no mid-animation callback is sent.
            if(packet.callbackNormalizedTime != 0)
            {
                extraCallback = true;
                callbackTime = packet.callbackNormalizedTime;
            }


        }
    }
}
