/*
 * Component whose only content is the enum of slash hit directions.
 */
using UnityEngine;

public class HitTypes : MonoBehaviour
{
    public enum HitType
    {
        SlashVertical,
        SlashHorizontal
    }
}
