/*
 * Scene actor behind the music panel puzzle. SetComponent builds a KeyList from the correct
 * combination. Each MusicPanelButton feeds its key into that list. A full match calls OnComplete,
 * which notifies the director. Packets from the director turn the buttons on or off.
 */
using System.Collections.Generic;

public class MusicPanelActor : SceneActorEvent
{
    [UnityEngine.SerializeField] private List<string> correctKeyCombination;

    public PuzzlePanelMusical.KeyList m_keyList;
    public List<MusicPanelButton> buttons;

    /// <summary>
    /// Drops references to the list, the key tracker and the buttons when the actor is destroyed.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        correctKeyCombination?.Clear();
        correctKeyCombination = null;

        m_keyList?.Destroy();
        m_keyList = null;

        buttons?.Clear();
        buttons = null;
    }

    public override void SetComponent(SceneFlowActor sceneFlowActor, object payload = null)
    {
        base.SetComponent(sceneFlowActor, payload);
        // Buttons call AddKey on this list, so it must exist before the first press.
        m_keyList = new PuzzlePanelMusical.KeyList(correctKeyCombination, OnComplete);
    }

    /// <summary>
    /// Resets the key history so a new sequence starts from empty. The packet's enable defaults to
    /// false, and MusicPanelCustomNode reacts to its type.
    /// </summary>
    public void OnComplete()
    {
        m_keyList.Reset();
        SendEvent(new FlowDirector.Nodes.Custom.MusicPanel.MusicPanelCustomNode.MusicPanelPacket());

        foreach(MusicPanelButton button in buttons)
        {
            button.SetPuzzleReady();
        }
    }
    /// <summary>
    /// Payloads that are not a MusicPanelPacket are ignored.
    /// </summary>
    public override void EventFromDirector(object payload)
    {
        var musicPanelPacket = (payload as FlowDirector.Nodes.Custom.MusicPanel.MusicPanelCustomNode.MusicPanelPacket);
        if (musicPanelPacket != null)
        {
            if (musicPanelPacket.enable)
            {
                foreach (MusicPanelButton button in buttons)
                {
                    button.EnableButton(true);
                }
            }
            else
            {
                foreach (MusicPanelButton button in buttons)
                {
                    button.EnableButton(false);
                }
            }
        }
    }
}
