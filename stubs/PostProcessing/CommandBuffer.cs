// Stand-in for Unity's CommandBuffer and RenderTargetIdentifier: the rendering commands a post effect records; nothing is drawn, so they record nothing.
namespace UnityEngine.Rendering
{
    public class CommandBuffer
    {
        public void BeginSample(string name)
        {
        }

        public void EndSample(string name)
        {
        }

        public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter)
        {
        }

        public void ReleaseTemporaryRT(int nameID)
        {
        }
    }

    public struct RenderTargetIdentifier
    {
        readonly int m_NameID;

        public RenderTargetIdentifier(int nameID)
        {
            m_NameID = nameID;
        }

        public static implicit operator RenderTargetIdentifier(int nameID)
        {
            return new RenderTargetIdentifier(nameID);
        }
    }
}
