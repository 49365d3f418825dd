/*
 * A MenuView holding serialized references to an item grid behaviour and a top panel behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuViewBaseGrid : MenuView
{
	[SerializeField]
	private ViewItemGridBehaviour			m_itemGridBehaviour;

	[SerializeField]
	private ViewTopPannelBehaviour			m_viewTopPannelBehaviour;   

	public override void Close(bool anim = true)
	{

	}

	public override void Open(bool anim = true)
	{
		
	}
}
