// Stand-in for PostProcessing v2's RuntimeUtilities: its full-screen blits draw nothing in the stand-in.
namespace UnityEngine.Rendering.PostProcessing
{
    public static class RuntimeUtilities
    {
        public static void BlitFullscreenTriangle(CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination)
        {
        }

        public static void BlitFullscreenTriangle(CommandBuffer cmd, RenderTargetIdentifier source, RenderTargetIdentifier destination, PropertySheet propertySheet, int pass)
        {
        }
    }
}
