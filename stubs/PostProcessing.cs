// Stand-in for the post-processing package of the Unity engine: the scripts only fetch the volume
// from the main camera.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Component
    {
    }
}
