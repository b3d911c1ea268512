// Stand-in for UnityEngine.Physics (Unity 4): placeholder until the physics issue; gravity only.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		internal static void ResetDefaults() { gravity = new Vector3(0f, -9.81f, 0f); }
		internal static void Simulate(float dt) { }
	}
}
