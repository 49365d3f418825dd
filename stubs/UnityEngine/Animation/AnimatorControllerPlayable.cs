// Stand-in for Unity's AnimatorControllerPlayable: the value passed to the 4-argument state callbacks; it holds nothing here.
namespace UnityEngine.Animations
{
    public struct AnimatorControllerPlayable
    {
    }
}
