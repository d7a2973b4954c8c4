using UnityEngine;
/// <summary>
/// Wery simple exit component
/// </summary>
public class Exit : MonoBehaviour
{
    /// <summary>
    /// Application.Quit has no effect in the Unity editor, so the log shows the press there.
    /// </summary>
    void OnMouseDownMT()
    {
        Debug.Log("Quit");
        Application.Quit();
    }
}
