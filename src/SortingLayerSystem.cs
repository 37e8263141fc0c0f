/*
 * Puts this object's MeshRenderer, or failing that its particle system's renderer, on the sorting
 * layer named by layerName when the object starts.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SortingLayerSystem : MonoBehaviour {

    public string layerName = "ro";

    // Use this for initialization
    void Start() {
        if (gameObject.GetComponent<MeshRenderer>())
            gameObject.GetComponent<MeshRenderer>().sortingLayerName = layerName;

        else
            GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = layerName;
    }
}
