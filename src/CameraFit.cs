/*
 * Sets the main camera to a fixed orthographic projection of half-height orthographicSize and
 * width ratio aspect, whatever the screen's shape.
 */
using UnityEngine;

public class CameraFit : MonoBehaviour
{
	public float orthographicSize = 5f;
	public float aspect = 1.33333f;
	
	void Start ()
	{
		Camera.main.projectionMatrix = Matrix4x4.Ortho(-orthographicSize * aspect,orthographicSize * aspect, -orthographicSize, orthographicSize, GetComponent<Camera>().nearClipPlane, GetComponent<Camera>().farClipPlane);
	}
}
