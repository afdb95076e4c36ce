/*
 * A GameCard carrying the ProtoToolType that GameCardView.GetProtoToolCard matches on.
 */
using UnityEngine;

public class ProtoToolCard : GameCard
{
    public ProtoToolType Type;
}
