// Stand-in for UnityEngine.ParticleEmitter (Unity 4 legacy particles): nothing is simulated.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public void Emit() { }
	}
}
