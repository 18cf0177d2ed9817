using UnityEngine;

/// <summary>
/// Electricity effect that travels with its target and removes itself after 4 seconds.
/// </summary>
public class Propeller : MonoBehaviour {

	public void Init(Transform target)
	{
		transform.parent = target;
		Destroy (gameObject, 4f);
	}
}
