using UnityEngine;

/// <summary>
/// Turns about the vertical axis only, facing away from the camera, since the direction is object
/// minus camera.
/// </summary>
public class faceCameraRotate : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
        m_camera = GameObject.FindWithTag("MainCamera").transform;
    }
    
    // Update is called once per frame
    void Update()
    {
        Vector3 vectorToCamera = this.transform.position - m_camera.position;
        vectorToCamera.y = 0f;
        this.transform.rotation = Quaternion.FromToRotation(Vector3.forward, vectorToCamera);
    }

    Transform m_camera;
}
