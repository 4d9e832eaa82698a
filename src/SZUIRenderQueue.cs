/*
 * Each frame, in edit mode too, copies renderQueue into this renderer's shared material, which
 * changes every renderer sharing that material. With runOnlyOnce, it disables itself after its
 * first run in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour {
	public int renderQueue = 3000;
	public bool runOnlyOnce;
    void Start()
    {
		Update();
    }
	void Update () {
		if(GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null)
		{
			GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
		}
		if(runOnlyOnce && Application.isPlaying)
		{
			enabled = false;
		}
	}
	
}
