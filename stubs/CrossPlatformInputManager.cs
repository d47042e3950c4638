// Stand-in for CrossPlatformInputManager of the engine's Standard Assets, which no registry serves:
// as its standalone input does, GetAxis hands on to the engine's own Input.
namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		public static float GetAxis (string name) {
			return UnityEngine.Input.GetAxis(name);
		}
	}
}
