// Stand-in for the UnityEngine library: Ray, RaycastHit and Physics.Raycast, which hits the object
// the player put under the mouse.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }

        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            GameObject over = Engine.MouseOver;
            if (over == null || !over.activeInHierarchy) return false;
            hit.collider = over.GetComponent<Collider>();
            return true;
        }
    }
}
