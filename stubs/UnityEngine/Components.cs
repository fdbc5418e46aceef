// Stand-in for the UnityEngine library: the built-in components the scripts use (Camera, Collider,
// AudioSource, Animation), keeping their state without drawing or sound.
namespace UnityEngine
{
    public class Collider : Component { }

    public class Camera : Behaviour
    {
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, new Vector3(0, 0, 1)); }

        /// <summary>The Camera on the object "Main Camera" (made when missing).</summary>
        public static Camera mainCamera
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                    if (go.name == "Main Camera" && go.activeInHierarchy) return go.GetComponent<Camera>();
                return new GameObject("Main Camera").AddComponent<Camera>();
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>Playing lasts until Stop (there is no sound to end).</summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>With no clips, a played animation lasts 1 s of game time.</summary>
    public class Animation : Behaviour
    {
        public const float PlayLength = 1f;
        string mClip;
        double mEnd = -1;

        public bool isPlaying { get { return mEnd >= 0 && Time.sTime + 1e-6 < mEnd; } }
        public bool IsPlaying(string clip) { return isPlaying && mClip == clip; }
        public bool Play() { return Play(""); }
        public bool Play(string clip) { mClip = clip; mEnd = Time.sTime + PlayLength; return true; }
        public void Stop() { mEnd = -1; }
    }
}
