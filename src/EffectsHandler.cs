/*
 * Runs the level's visual effects: rain showers that come back on a timer, with lightning while
 * they last, a heart effect and a floor effect that hide themselves after a few seconds, and an
 * electricity propeller spawned at the player. It also keeps the effects' audio volumes equal to
 * the sound-effects setting through the sound manager's AdjustVolume event. All timing uses Invoke
 * on this component, so OnDestroy's CancelInvoke stops every pending timer.
 */
using UnityEngine;
using DigitalRuby.ThunderAndLightning;

public class EffectsHandler : MonoBehaviour {

	public GameObject[] rainEffects;
	public GameObject thunderboltEffect;
	public GameObject heartEffect;
	public GameObject floorEffect;
	public Propeller electricityPropellerPrefab;
	public ThunderAndLightningScript thunderAndLightening;

	public float firstRainTime;
	public float otherRainTime;
	public float rainDuration;

	int snowEffectIndex;
	AudioSource[] audioSources;

	// Use this for initialization
	void Start () {
		// Rain times are given in minutes: firstRainTime 2 and otherRainTime 10 start rain at 120
		// seconds and then every 600 seconds.
		InvokeRepeating ("AddRain", firstRainTime * 60f, otherRainTime * 60f);
		thunderboltEffect.SetActive (false);
		heartEffect.SetActive (false);
		floorEffect.SetActive (false);

		// The stored volume is applied at once because the event subscription below is made a
		// quarter second later, and changes in that gap are not received.
		float volume = Controller.GetSFXValue ();
		HandleAdjustVolume (volume);

		Invoke ("RegisterForVolumeEvents", 0.25f);
	}

	void OnDestroy()
	{
		UnRegisterForVolumeEvents ();
		CancelInvoke ();
	}

	//---------------------------------------------------------------------------
	void RegisterForVolumeEvents()
	{
		GameController.SharedController().soundManager.AdjustVolume += HandleAdjustVolume;
	}
	
	//---------------------------------------------------------------------------
	void UnRegisterForVolumeEvents()
	{
		GameController.SharedController().soundManager.AdjustVolume -= HandleAdjustVolume;
	}

	//---------------------------------------------------------------------------
	void HandleAdjustVolume(float volume)
	{
		for (int i = 0; i < rainEffects.Length; i++) {
			// Only effects that carry an AudioSource are adjusted; the rest are skipped.
			if(rainEffects[i].GetComponent<AudioSource>())
			{
				rainEffects[i].GetComponent<AudioSource>().volume = volume;
			}
		}
		
		if(thunderboltEffect.GetComponent<AudioSource>())
		{
			thunderboltEffect.GetComponent<AudioSource>().volume = volume;
		}
		
		if(heartEffect.GetComponent<AudioSource>())
		{
			heartEffect.GetComponent<AudioSource>().volume = volume;
		}
		
		if(floorEffect.GetComponent<AudioSource>())
		{
			floorEffect.GetComponent<AudioSource>().volume = volume;
		}
		
		if(thunderAndLightening.GetComponent<AudioSource>())
		{
			thunderAndLightening.GetComponent<AudioSource>().volume = volume;
		}
	}

	void AddRain()
	{
		// Each shower schedules its own end and starts lightning every 5 seconds, which RemoveRain
		// cancels.
		Invoke ("RemoveRain", rainDuration * 60f);
		InvokeRepeating ("AddLightening", 5f, 5f);

		// The integer Random.Range excludes its upper bound, so three rain effects give index 0, 1
		// or 2.
		int randomIndex = Random.Range (0, rainEffects.Length);
		rainEffects [randomIndex].SetActive (true);
	}

	void RemoveRain()
	{
		// Every rain effect is switched off, whichever one was shown.
		for (int i = 0; i < rainEffects.Length; i++) {
			rainEffects [i].gameObject.SetActive (false);
		}
		CancelInvoke ("AddLightening");
	}

	void AddLightening()
	{
		//this is called every 5 seconds for rain
		thunderAndLightening.CallIntenseLightning ();
	}

	void HideThunderBoltEffect()
	{
		thunderboltEffect.SetActive (false);
	}	

	void HideHeartEffect()
	{
		heartEffect.SetActive (false);
	}

	void HideFloorEffect()
	{
		floorEffect.SetActive (false);
	}

	public void ShowThunderEffect()
	{
		// The propeller spawns at the player's face and is given the player's transform.
		Propeller propeller = Instantiate (electricityPropellerPrefab, GameController.SharedController().player.faceTransform.position, Quaternion.identity);
		propeller.Init (GameController.SharedController().player.transform);
	}

	public void ShowHeartEffect()
	{
		// Turning the effect off first restarts it when it is shown again while still visible.
		if (heartEffect.activeSelf) {
			heartEffect.SetActive (false);
		}

		heartEffect.SetActive (true);
		// Cancelling the pending hide restarts the 4-second timer, so showing at 0 and again at 3
		// seconds hides at 7, not 4.
		CancelInvoke ("HideHeartEffect");
		Invoke ("HideHeartEffect", 4f);
	}

	public void ShowFloorEffect()
	{
		// Switching off first restarts the effect, as with the heart effect.
		if (floorEffect.activeSelf) {
			floorEffect.SetActive (false);
		}
		
		floorEffect.SetActive (true);
		CancelInvoke ("HideFloorEffect");
		Invoke ("HideFloorEffect", 4f);
	}
}
