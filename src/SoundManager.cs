using UnityEngine;

public class SoundManager : MonoBehaviour {

	public event System.Action<float> AdjustVolume;

	/// <summary>
	/// Saves the SFX volume and tells every listener.
	/// </summary>
	public void SetSFXVolume(float volume)
	{
		Controller.SetSFXValue (volume);

		if (AdjustVolume != null) {
			AdjustVolume (volume);
		}
	}
}
