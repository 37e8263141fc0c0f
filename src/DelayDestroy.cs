using UnityEngine;

public class DelayDestroy : MonoBehaviour {

    public float delayTime = 2;

    // Use this for initialization
    void Start () {
        // Destroy is scheduled once here, so changing delayTime after Start has no effect.
        Destroy(gameObject, delayTime);
    }

}
