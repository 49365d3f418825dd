/*
 * Actor event that shows a cash register combination on screen objects by sliding each one's main
 * texture vertically in steps of one eleventh. An empty combination resets every screen to offset
 * 0. Otherwise the string is left-padded with X to at least four characters, and each indexed
 * character maps to an offset.
 */
using System.Collections.Generic;
using FlowDirector.Nodes.Custom.CashRegister;
using UnityEngine;

public class CashRegisterActor : SceneActorEvent
{
    public List<GameObject> screenNumbers;
    public bool shouldUpdate = false;

    public override void SetComponent(SceneFlowActor sceneFlowActor, object payload = null)
    {
        base.SetComponent(sceneFlowActor, payload);
    }


    public override void OnDestroy()
    {
        base.OnDestroy();

        screenNumbers?.Clear();
        screenNumbers = null;
    }

    public override void EventFromDirector(object payload)
    {
        if (payload is CustomCashRegister.CashRegisterPacket packet)
        {
            int length = packet.combination.Length;
            string value = packet.combination;

            if (length == 0)
            {
                foreach (GameObject go in screenNumbers)
                {
                    go.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, 0));
                }

                return;
            }

            // X stands for a blank position and maps to offset 0, so "12" becomes "XX12".
            while (value.Length < 4)
                value = "X" + value;

            foreach (int num in 0.To(4))
            {
                float offset;
                if (value[num] == 'X')
                {
                    offset = 0;
                }
                else if (value[num] == '0')
                {
                    offset = 1f / 11f;
                }
                else
                {
                    // Digits 1 to 9 map to (11 - d) / 11, so 7 gives 4/11 and 1 gives 10/11. Any
                    // other character makes int.Parse throw.
                    offset = (10 - int.Parse(value[num].ToString()) + 1f) * (1f / 11f);
                }

                screenNumbers[num].GetComponent<Renderer>()
                    .material.SetTextureOffset("_MainTex", new Vector2(0, offset));
            }
        }
    }

    private void Update()
    {
    }
}
