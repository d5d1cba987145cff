/*
 * Collects all child renderers, including inactive ones, in Awake. In Start it replaces each
 * material's shader with the one Shader.Find returns for the same name.
 */
using UnityEngine;

public class ReApplyShaders : MonoBehaviour {
	Renderer[] renderers;

	Material[] materials;
	string[] shaders;

	void Awake () {
		renderers = GetComponentsInChildren<Renderer>(true);
	}

	void Start () {
		for (int i = 0; i < renderers.Length; i++) {
			Renderer renderer = renderers[i];

			materials = renderer.sharedMaterials;

			shaders = new string[materials.Length];

			for (int j = 0; j < materials.Length; j ++) {
				shaders[j] = materials[j].shader.name;
			}

			for (int j = 0; j < materials.Length; j ++) {
				materials[j].shader = Shader.Find(shaders[j]);
			}
		}
	}
}
