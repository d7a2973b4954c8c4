/*
 * A PlayMaker action whose clip path is baseAddr followed by stringName, or by intName when
 * stringName is empty; with intName 3, for example, the path ends in 3. OnEnter resolves the
 * owner, builds the path and resets the timer. OnUpdate adds deltaTime until startDelay is
 * reached, then loads the clip with the blocking Resources.Load, plays it on the owner's
 * AudioSource and calls Finish.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Waits startDelay seconds after entering the state, then loads the clip at the built address
    /// from Resources, plays it on the owner's AudioSource and finishes.
    /// </summary>
    [ActionCategory("ELTELIO")]
    [HutongGames.PlayMaker.Tooltip("Sends an event when a drag is detected.")]
    public class LoadAndPlaySoundAsync : FsmStateAction
    {
        #region help data
        [ActionSection("GameObject")]
        public FsmOwnerDefault Owner;
        [ActionSection("param")]
        public FsmFloat startDelay;
        public string baseAddr;
        public FsmString stringName;
        public FsmInt intName;
        string addr;
        GameObject go;
        float delay;
        float targetdelay;
        bool waite;
        #endregion
        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget (Owner);
            targetdelay = this.startDelay.Value;
            if (this.stringName.Value == string.Empty)
                this.addr = baseAddr + this.intName.Value;
            else
                this.addr = this.baseAddr + this.stringName.Value;
            // The waite flag keeps the load from repeating if OnUpdate runs again before the
            // action ends.
            waite = true;
            delay = 0f;
        }

        public override void OnUpdate()
        {
            if (waite)
            {
                delay += Time.deltaTime;
                if (delay >= targetdelay)
                {
                    waite = false;
                    AudioSource AS = go.GetComponent<AudioSource>();
                    AS.clip = Resources.Load<AudioClip>(addr);
                    AS.Play();
                    Finish();
                }
            }
            
        }
    }

}
