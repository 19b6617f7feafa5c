// Stand-in for the Unity engine (particles): a particle system holds its start colour and simulation space; nothing is emitted.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local, World, Custom }
	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = new Color(1, 1, 1, 1);
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
	}
}
