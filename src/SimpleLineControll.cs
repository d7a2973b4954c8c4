/*
 * Keeps a two-point LineRenderer stretched between two world positions, each given directly or
 * taken as a local offset of an object. ExecuteInEditMode makes it update in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SimpleLineControll : MonoBehaviour {

    public LineRenderer Line_Renderer;

    [Header("From")]
    public GameObject FromGameObject;
    public bool UseLocalPositionOfGO_From = false;
    public Vector3 FromPosition = Vector3.zero;

    [Header("To")]
    public GameObject ToGameObject;
    public bool UseLocalPositionOfGO_To = false;
    public Vector3 ToPosition = Vector3.zero;

    Vector3 _from = Vector3.zero;
    Vector3 _to = Vector3.zero;

    void Start()
    {
        if (Line_Renderer == null)
            return;

        Line_Renderer.useWorldSpace = true;
    }

	void Update () 
    {
        if (Line_Renderer == null)
            return;

        if (UseLocalPositionOfGO_From)
        {
            // A missing object falls back to this one and is stored in the field. An object at
            // (1,0,0), unrotated and unscaled, with offset (0,2,0) gives (1,2,0).
            if (FromGameObject == null)
                FromGameObject = gameObject;

            _from = FromGameObject.transform.TransformPoint(FromPosition);
        }
        else
        {
            _from = FromPosition;
        }

        if (UseLocalPositionOfGO_To)
        {
            if (ToGameObject == null)
                ToGameObject = gameObject;

            _to = ToGameObject.transform.TransformPoint(ToPosition);
        }
        else
        {
            _to = ToPosition;
        }

        Line_Renderer.SetPosition(0, _from);
        Line_Renderer.SetPosition(1, _to);
	}
}
