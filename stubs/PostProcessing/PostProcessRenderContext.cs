// Stand-in for PostProcessing v2's PostProcessRenderContext: what a renderer is given to draw with.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessRenderContext
    {
        public CommandBuffer command { get; internal set; }
        public RenderTargetIdentifier source { get; internal set; }
        public RenderTargetIdentifier destination { get; internal set; }
        public PropertySheetFactory propertySheets { get; internal set; }
        public int screenWidth { get; internal set; }
        public int screenHeight { get; internal set; }
    }
}
