/*
 * Wraps a RoutingData whose OnReady passes the stored PacketEvent to the callback set by
 * SetupRoute. Callback exposes that method as an Action, or null when no routing is set.
 */
using UnityEngine;




public class TSManagerPacket
{
	public System.Action Callback
	{
		get
		{
			if (routingData != null)
                return routingData.OnReady;
			return null;
		}
	}

	public RoutingData routingData;

	public void OnReady()
    {
		routingData.OnReady();
    }

	public class RoutingData
	{
		private FlowDirectorManager.PacketEvent RouteData;
		private System.Action<FlowDirectorManager.PacketEvent> OnReadyCallback;

		public void OnReady()
		{
			OnReadyCallback?.Invoke(RouteData);
		}

		public void SetupRoute(FlowDirectorManager.PacketEvent RouteData, System.Action<FlowDirectorManager.PacketEvent> OnReadyCallback)
        {
			this.RouteData = RouteData;
			this.OnReadyCallback = OnReadyCallback;
		}
	}
}
