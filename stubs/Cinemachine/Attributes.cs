// Stand-in for Cinemachine's editor attributes: they only mark classes for the inspector and Save During Play.
using System;

namespace Cinemachine
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
    public sealed class DocumentationSortingAttribute : Attribute
    {
        public enum Level
        {
            UserRef
        }

        public DocumentationSortingAttribute(Level category)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SaveDuringPlayAttribute : Attribute
    {
    }
}
