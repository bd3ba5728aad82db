// Stand-in for the Unity 4 engine (UnityEngine): the legacy particle system and the physics components the scripts
// look up. State only: particles are counted, never drawn or moved; nothing collides.
namespace UnityEngine
{
	public sealed class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 worldVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }
		public int particleCount { get; private set; }

		public void Emit() { particleCount += (int)((minEmission + maxEmission) / 2f); }
		public void Emit(int count) { particleCount += count; }
	}

	public sealed class ParticleAnimator : Component
	{
		public Color[] colorAnimation { get; set; } = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white };
	}

	public sealed class ParticleRenderer : Renderer { }

	public sealed class BoxCollider : Component { }
	public sealed class SphereCollider : Component { }
	public sealed class Rigidbody : Component { }
}
