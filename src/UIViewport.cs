/*
 * Each late update, fits this camera's viewport to the screen rectangle between two world markers
 * seen by the source camera, which defaults to the main camera. The camera is disabled while the
 * top-left marker is inactive.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;

	public Transform topLeft;

	public Transform bottomRight;

	public float fullSize = 1f;

	private Camera mCam;

	private void Start()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	private void LateUpdate()
	{
		if (topLeft == null || bottomRight == null)
		{
			return;
		}
		if (topLeft.gameObject.activeInHierarchy)
		{
			Vector3 topLeftScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 bottomRightScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Viewport rects start at the bottom-left, so y comes from the bottom-right marker.
			// For example, markers at screen y 600 and 200 on an 800-high screen give y 0.25 and
			// height 0.5.
			Rect rect = new Rect(topLeftScreen.x / Screen.width, bottomRightScreen.y / Screen.height, (bottomRightScreen.x - topLeftScreen.x) / Screen.width, (topLeftScreen.y - bottomRightScreen.y) / Screen.height);
			// Orthographic size scales with viewport height, so a half-height viewport uses half
			// of fullSize.
			float size = fullSize * rect.height;
			if (rect != mCam.rect)
			{
				mCam.rect = rect;
			}
			if (mCam.orthographicSize != size)
			{
				mCam.orthographicSize = size;
			}
			mCam.enabled = true;
		}
		else
		{
			mCam.enabled = false;
		}
	}
}
