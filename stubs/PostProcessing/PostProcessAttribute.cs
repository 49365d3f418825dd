// Stand-in for PostProcessing v2's [PostProcess] attribute and PostProcessEvent: tie an effect's settings to its renderer and its place in the stack.
using System;

namespace UnityEngine.Rendering.PostProcessing
{
    public enum PostProcessEvent
    {
        BeforeStack,
        AfterStack
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PostProcessAttribute : Attribute
    {
        public readonly Type renderer;
        public readonly PostProcessEvent eventType;
        public readonly string menuItem;
        public readonly bool allowInSceneView;

        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
        {
            this.renderer = renderer;
            this.eventType = eventType;
            this.menuItem = menuItem;
            this.allowInSceneView = allowInSceneView;
        }
    }
}
