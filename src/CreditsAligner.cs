/*
 * Stacks credit groups vertically. Starting at the first group's world position, each later group
 * is placed below the one before it by a fixed title gap plus a per-line gap for every text line
 * shown in the previous group's second child.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreditsAligner : MonoBehaviour
{
    public List<GameObject> groups;

    public float titleHeight = -5;
    public float spacePerLine = -8;
    public float offsetBetweenTitles = -10;
    

    bool firstPosition = true;
    private Vector3 newPosition;

    [ContextMenu("Align")]
    void Align()
    {
        // newPosition holds the running position, so each group's offset adds to the one before it
        // rather than to the first group.
        newPosition = groups[0].transform.position;

        for (var i = 1; i < groups.Count; i++)
        {
            var extraLines = 0;
            // Only the child at index 1 is read as body text. Its lineCount comes from
            // TextMeshPro's last layout pass. With the defaults, a 3-line body gives -5 + -10 + 3
            // * -8 = -39 units.
            if(groups[i - 1].transform.childCount > 1)
            {
                var textMesh = groups[i - 1].transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>();
                if (textMesh != null)
                {

                    extraLines += textMesh.textInfo.lineCount;
                }
            }

            newPosition.y += titleHeight + offsetBetweenTitles + (extraLines * spacePerLine);
            groups[i].transform.position = newPosition;
        }
    }

}
