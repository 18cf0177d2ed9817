// Stand-ins for the two bought assets the scripts use; neither is rebuilt.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
	/// <summary>Stand-in for the bought lightning renderer: writes a line for each strike in place of drawing it.</summary>
	public class ThunderAndLightningScript : MonoBehaviour
	{
		public void CallIntenseLightning()
		{
			System.Console.WriteLine ("lightning strike");
		}
	}
}

/// <summary>Stand-in for the bought minimap's item: shown on the map while the component is enabled.</summary>
public class bl_MiniMapItem : MonoBehaviour { }
