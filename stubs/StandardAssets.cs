// Stand-in for the Standard Assets that src/ uses, which can't be had here: the first person
// controller's head bob switch, and the input axes that the on-screen joystick sets.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	public class FirstPersonController : MonoBehaviour
	{
		public bool m_UseHeadBob = true;
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis(string name)
		{
			float value;
			axes.TryGetValue(name, out value);
			return value;
		}

		// Host part: sets an axis, as the joystick would.
		public static void SetAxis(string name, float value) { axes[name] = value; }
	}
}
