// Stands in for the small outside plug-ins: Cinemachine's virtual camera, Lean Localization, the TalraTia vibrations device, and the StarkSDK namespace.
namespace Cinemachine
{
	public class CinemachineVirtualCamera : UnityEngine.Behaviour { }
}

namespace Lean.Localization
{
	public static class LeanLocalization
	{
		/// <summary>No translations are loaded here, so a phrase reads as its name, the English text.</summary>
		public static string GetTranslationText(string name) => name;
	}
}

namespace TalraTia.Tool.Vibrations
{
	public enum HapticTypes { Success }

	/// <summary>A device: the haptic is logged.</summary>
	public static class Vibrations
	{
		public static void Haptic(HapticTypes type) => UnityEngine.Debug.Log("Haptic: " + type);
	}
}

namespace StarkSDKSpace
{
	/// <summary>The scripts only name this namespace.</summary>
	static class StarkSDK { }
}
