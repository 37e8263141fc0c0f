/*
 * Destroys its own GameObject immediately when DestroyNow is called.
 */
using UnityEngine;

public class DestroyOnclick : MonoBehaviour {
	public void DestroyNow()
    {
        Destroy(this.gameObject, 0);
    }
}
