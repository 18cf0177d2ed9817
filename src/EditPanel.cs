/*
 * Applies one of several material sets to an avatar's plant, flower, leaf and teeth renderers, and
 * switches the model's Animator on and off. At start it uses the index stored by Controller, and a
 * button press applies a new set and then saves its index.
 */
using UnityEngine;

[System.Serializable]
public class RendererCollection
{
	public Renderer plantRenderer;
	public Renderer[] flowersRenderers;
	public Renderer[] leavesRenderers;
	public Renderer[] teethRenderers;	
}

[System.Serializable]
public class MaterialCollection
{
	public Material plantMat;
	public Material flowersMat;
	public Material leavesMat;
	public Material teethMat;
}

public class EditPanel : MonoBehaviour {

	public MaterialCollection[] mats;

	public RendererCollection avatarRenderer;
	public Animator modelAnimator;

	// Use this for initialization
	void Start () {
		SetMaterial (Controller.GetAvatarMatIndex ());
	}

	void SetMaterial(int index)
	{
		// The index must lie within the mats array, or this line throws before any renderer is
		// changed.
		MaterialCollection mat = mats [index];

		avatarRenderer.plantRenderer.material = mat.plantMat;

		for (int i = 0; i < avatarRenderer.flowersRenderers.Length; i++) {
			avatarRenderer.flowersRenderers[i].material = mat.flowersMat;
		}

		for (int i = 0; i < avatarRenderer.leavesRenderers.Length; i++) {
			avatarRenderer.leavesRenderers[i].material = mat.leavesMat;
		}

		for (int i = 0; i < avatarRenderer.teethRenderers.Length; i++) {
			avatarRenderer.teethRenderers[i].material = mat.teethMat;
		}
	}

	public void MatButtonPressed(int index)
	{
		// The set is applied before the index is saved, so an index that makes SetMaterial throw
		// is never stored.
		SetMaterial (index);
		Controller.SetAvatarMatIndex (index);
	}

	public void StartAnimation()
	{
		modelAnimator.enabled = true;
	}

	public void StopAnimation()
	{
		modelAnimator.enabled = false;
	}
}
