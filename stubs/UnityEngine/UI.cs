// Stand-in for the Unity engine's UnityEngine.UI namespace, which BossBox.cs imports and takes nothing from.
namespace UnityEngine.UI
{
    static class Namespace { }
}
