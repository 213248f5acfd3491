// Part of the headless stand-in for the Unity engine (UnityEngine.dll): rigid bodies and joints.
// No dynamics are simulated; they hold what is set.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		public bool isKinematic;
		public Vector3 velocity;
	}

	public class CharacterJoint : Component
	{
		public Rigidbody connectedBody;
	}
}
