using UnityEngine;

/// <summary>
/// Sits on the race camera; items turn to face mainCam_.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public static CameraManager Instance = null;

	public Camera mainCam_;

	void Awake()
	{
		Instance = this;
		if( mainCam_ == null )
			mainCam_ = GetComponent<Camera>();
	}
}
