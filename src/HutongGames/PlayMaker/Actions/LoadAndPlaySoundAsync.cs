using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Waits startDelay seconds after entering the state; the clip address is built but no sound is
    /// loaded or played here.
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
            // A non-empty string name wins; otherwise the integer is appended, so base "a" and 3
            // gives "a3".
            if (this.stringName.Value == string.Empty)
                this.addr = baseAddr + this.intName.Value;
            else
                this.addr = this.baseAddr + this.stringName.Value;
            waite = true;
        }

        public override void OnUpdate()
        {
            if (waite)
            {
                // The delay counter is never reset on enter, so a second entry of the state does
                // not wait again.
                delay += Time.deltaTime;
                if (delay >= targetdelay)
                {
                    waite = false;
                }
            }
            
        }
    }

}
