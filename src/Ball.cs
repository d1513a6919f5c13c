using UnityEngine;

/// <summary>
/// The player's ball. The menus only put the main camera back on its resting view.
/// </summary>
public class Ball : MonoBehaviour
{
	public Vector3 cameraOffset = new Vector3(0, 0, -10);

	public void ResetCamera()
	{
		Camera.main.transform.position = transform.position + cameraOffset;
	}
}
