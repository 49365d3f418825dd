// Stand-in for PostProcessing v2's effect renderers: the drawing half of an effect; the stand-in never draws, so nothing calls Render.
namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class PostProcessEffectRenderer
    {
        public virtual void Init()
        {
        }

        public virtual void Release()
        {
        }

        public abstract void Render(PostProcessRenderContext context);
    }

    public abstract class PostProcessEffectRenderer<T> : PostProcessEffectRenderer
        where T : PostProcessEffectSettings
    {
        public T settings { get; internal set; }
    }
}
