/*
 * Once in Awake, sets the camera's orthographic size to ifLarger when the main camera's aspect
 * exceeds Aspect, and to ifLess otherwise.
 */
using UnityEngine;

public class ChangeCameraSizeByRatio : MonoBehaviour {
    public Camera camera;
    [Range(-2f,2f)]
    public float Aspect;
    public int ifLarger;
    public int ifLess;

    void Awake()
    {
        if (Camera.main.aspect > Aspect)
            camera.orthographicSize = ifLarger;
        else
            camera.orthographicSize = ifLess;
        
    }
}
