// Stand-in for Rewired's TinyJson DoNotSerialize attribute: marks a field its JSON writer skips (nothing reads it here).
using System;

namespace Rewired.Utils.Libraries.TinyJson
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DoNotSerializeAttribute : Attribute
    {
    }
}
