/*
 * Treats its children as a pool of balloons. The SpawnBalons message reactivates all of them, and
 * FixedUpdate then watches until every child is inactive. At that point it reports BalonsEnd, to
 * the Puzzle FSM when Puzzle is active and through Messenger otherwise.
 */
using UnityEngine;

public class BalonController : MonoBehaviour {

    GameObject[] balons;
    public GameObject Puzzle;
    GameObject Arcanoid;

    public bool allOff = true; 

    void Awake()
    {
        balons = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
            balons[i] = transform.GetChild(i).gameObject;

        Messenger.AddListener("SpawnBalons", SpawnBalons);
    }

    public void SpawnBalons()
    {        
        foreach (GameObject balon in balons)
        {
            balon.SetActive(true);
        }
        allOff = false;
    }

    public void HideBalons()
    {
        gameObject.BroadcastMessage("BoomAllBalons");
    }

    void FixedUpdate()
    {
        if (allOff)
            return;

        // allOff ends up true only when no child is active, and it stays true until the next
        // SpawnBalons, so BalonsEnd is reported once per spawn.
        allOff = true;
        foreach (GameObject bal in balons)
            if (bal.activeSelf)
                allOff = false;

        if (allOff)
        {
            if (Puzzle.activeSelf)
                Puzzle.GetComponent<PlayMakerFSM>().SendEvent("BalonsEnd");
            else
                Messenger.Broadcast("BalonsEnd");
        }
    }
}
