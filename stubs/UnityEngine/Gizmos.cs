// Stand-in for UnityEngine.Gizmos (Unity 4): editor drawing, nothing is drawn.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static void DrawRay(Ray r) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
