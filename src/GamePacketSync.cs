/*
 * Declares an empty class with no fields or methods.
 */
using FlowDirector.Nodes.Custom;
using UnityEngine;

public class GamePacketSync
{
}
