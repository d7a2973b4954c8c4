/*
 * Holds one inspector-editable bool for other components to read or set.
 */
using UnityEngine;

public class BoolVar : MonoBehaviour {

    public bool Value;

}
