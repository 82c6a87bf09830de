// Stand-in for the Unity engine's UI module, which these machines lack and which is not rebuilt: only
// what FENMERO.UI.View calls.
namespace UnityEngine.UI
{
    public class GraphicRaycaster : Behaviour { }
}
