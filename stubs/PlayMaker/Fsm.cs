// Stand-in for the PlayMaker FSM plug-in (HutongGames.PlayMaker): the FSM component, states, transitions,
// events and the action base class. Own code written from the project's callers.
// Hosts build FSMs in code: fsm.AddState(name, actions...), AddTransition(from, event, to),
// AddGlobalTransition(event, to); the first state added is the start state (SetStartState to change it),
// entered on the component's Start (or on the first event / Fsm.Start()).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using HutongGames.PlayMaker;

// The FSM component (global namespace, as in the plug-in).
public class PlayMakerFSM : MonoBehaviour
{
    private Fsm fsm;

    public Fsm Fsm { get { if (fsm == null) fsm = new Fsm(this); return fsm; } }
    public string ActiveStateName { get { return Fsm.ActiveStateName; } }

    // Every event name sent to this FSM (SendEvent and Fsm.Event), with or without a transition.
    public List<string> ReceivedEvents { get { return Fsm.ReceivedEvents; } }

    public void SendEvent(string eventName) { Fsm.Event(eventName); }

    // Host API, forwarded to Fsm.
    public FsmState AddState(string name, params FsmStateAction[] actions) { return Fsm.AddState(name, actions); }
    public FsmTransition AddTransition(string fromState, string eventName, string toState) { return Fsm.AddTransition(fromState, eventName, toState); }
    public FsmTransition AddGlobalTransition(string eventName, string toState) { return Fsm.AddGlobalTransition(eventName, toState); }
    public void SetStartState(string name) { Fsm.SetStartState(name); }

    private void Start() { if (!Fsm.Started) Fsm.Start(); }
    /// <summary>
    /// Only Update drives actions here; the plug-in's component also runs the actions'
    /// fixed-update, late-update and GUI callbacks, which this stub's FsmStateAction does not even
    /// declare.
    /// </summary>
    private void Update() { Fsm.Update(); }
}

namespace HutongGames.PlayMaker
{
    public class Fsm
    {
        /// <summary>
        /// A fixed cap on state switches within one Drive; the plug-in's default is also 1000, but
        /// each FSM can override it in its settings.
        /// </summary>
        private const int MaxLoops = 1000;
        private readonly List<FsmState> states = new List<FsmState>();
        private readonly List<FsmTransition> globalTransitions = new List<FsmTransition>();
        private readonly Queue<FsmEvent> pending = new Queue<FsmEvent>();
        private readonly List<FsmStateAction> entered = new List<FsmStateAction>();
        private int callbackDepth;
        private bool driving;
        private bool finishedSent;

        public Fsm() { Name = "FSM"; }
        public Fsm(MonoBehaviour owner) : this() { Owner = owner; }

        public string Name { get; set; }
        public MonoBehaviour Owner { get; set; }
        public GameObject GameObject { get { return Owner == null ? null : Owner.gameObject; } }
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName { get { return ActiveState == null ? "" : ActiveState.Name; } }
        public FsmState StartState { get; private set; }
        public bool Started { get; private set; }

        // Host records: every event sent (by name) and every state entered, in order.
        public List<string> ReceivedEvents { get; } = new List<string>();
        public List<string> EnteredStates { get; } = new List<string>();

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
            return ownerDefault.GameObject == null ? null : ownerDefault.GameObject.Value;
        }

        // ---- host API ----

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            if (GetState(name) != null) throw new ArgumentException("FSM already has a state named " + name);
            var state = new FsmState(this, name);
            states.Add(state);
            if (actions != null) foreach (var a in actions) state.AddAction(a);
            if (StartState == null) StartState = state;
            return state;
        }

        public FsmState GetState(string name) { return states.Find(s => s.Name == name); }

        public FsmTransition AddTransition(string fromState, string eventName, string toState)
        {
            var from = GetState(fromState);
            if (from == null) throw new ArgumentException("FSM has no state named " + fromState);
            return from.AddTransition(eventName, toState);
        }

        public FsmTransition AddGlobalTransition(string eventName, string toState)
        {
            var t = new FsmTransition(eventName, toState);
            globalTransitions.Add(t);
            return t;
        }

        public void SetStartState(string name)
        {
            var s = GetState(name);
            if (s == null) throw new ArgumentException("FSM has no state named " + name);
            StartState = s;
        }

        // Enters the start state (leaving the active one, if any).
        public void Start()
        {
            if (callbackDepth > 0 || driving) throw new InvalidOperationException("An FSM cannot be restarted from its own actions");
            Started = true;
            if (StartState != null) Drive(StartState);
        }

        // ---- events ----

        public void Event(string eventName)
        {
            if (string.IsNullOrEmpty(eventName)) return;
            Event(FsmEvent.GetFsmEvent(eventName));
        }

        // A null event is ignored. Sent from inside an action callback, the event is handled
        // once that callback returns; otherwise at once.
        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent == null) return;
            ReceivedEvents.Add(fsmEvent.Name);
            bool busy = callbackDepth > 0 || driving;
            if (!Started && !busy && StartState != null) Start();
            pending.Enqueue(fsmEvent);
            if (!busy) Drive(null);
        }

        // Called each frame by the component: OnUpdate of each unfinished action of the active state.
        public void Update()
        {
            if (ActiveState == null || driving || callbackDepth > 0) return;
            foreach (var a in entered.ToArray())
            {
                if (a.Finished) continue;
                Call(a, 1);
                var next = TakeTransition();
                if (next != null) { Drive(next); return; }
            }
            var finished = CheckFinished();
            if (finished != null) Drive(finished);
        }

        private void Drive(FsmState target)
        {
            driving = true;
            try
            {
                int loops = 0;
                while (true)
                {
                    if (target == null)
                    {
                        if (pending.Count == 0) break;
                        target = Match(pending.Dequeue());
                        continue;
                    }
                    if (++loops > MaxLoops)
                    {
                        Debug.LogError("PlayMaker: loop limit reached in FSM " + Name + " (state " + target.Name + ")");
                        pending.Clear();
                        break;
                    }
                    target = Switch(target);
                }
            }
            finally { driving = false; }
        }

        // Exits the active state and enters 'state'. Returns the next state if an event (or FINISHED)
        // moved on during the entry; the remaining actions of 'state' are then not entered.
        private FsmState Switch(FsmState state)
        {
            var exiting = entered.ToArray();
            entered.Clear();
            foreach (var a in exiting) Call(a, 2);
            var raisedOnExit = pending.ToArray();   // handled after the new state is entered
            pending.Clear();

            ActiveState = state;
            finishedSent = false;
            EnteredStates.Add(state.Name);
            foreach (var a in state.Actions)
            {
                a.Fsm = this;
                a.State = state;
                a.Finished = false;
                FillNulls(a);
            }

            FsmState next = null;
            foreach (var a in state.Actions)
            {
                entered.Add(a);
                Call(a, 0);
                next = TakeTransition();
                if (next != null) break;
            }
            if (next == null) next = CheckFinished();
            if (next == null) foreach (var e in raisedOnExit) pending.Enqueue(e);
            return next;
        }

        // Handles queued events in order: the first with a transition wins and the rest are dropped.
        private FsmState TakeTransition()
        {
            while (pending.Count > 0)
            {
                var target = Match(pending.Dequeue());
                if (target != null) { pending.Clear(); return target; }
            }
            return null;
        }

        private FsmState CheckFinished()
        {
            if (finishedSent || ActiveState == null || entered.Count < ActiveState.Actions.Count) return null;
            foreach (var a in entered) if (!a.Finished) return null;
            finishedSent = true;
            return Match(FsmEvent.Finished);
        }

        private FsmState Match(FsmEvent e)
        {
            if (ActiveState == null) return null;
            var t = ActiveState.Transitions.Find(x => x.EventName == e.Name) ?? globalTransitions.Find(x => x.EventName == e.Name);
            if (t == null) return null;
            var target = GetState(t.ToState);
            if (target == null) throw new InvalidOperationException("FSM " + Name + ": transition " + e.Name + " goes to missing state " + t.ToState);
            return target;
        }

        private void Call(FsmStateAction a, int what)
        {
            callbackDepth++;
            try
            {
                if (what == 0) a.OnEnter();
                else if (what == 1) a.OnUpdate();
                else a.OnExit();
            }
            finally { callbackDepth--; }
        }

        // Like the serializer at load time: variable fields left null get a fresh instance
        // (None when the field is marked [UIHint(UIHint.Variable)]). FsmOwnerDefault and FsmEvent stay null.
        private static readonly Dictionary<Type, FieldInfo[]> variableFields = new Dictionary<Type, FieldInfo[]>();

        internal static void FillNulls(FsmStateAction action)
        {
            var type = action.GetType();
            FieldInfo[] fields;
            if (!variableFields.TryGetValue(type, out fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(FsmStateAction); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool serialized = f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
                        bool variable = (typeof(NamedVariable).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) || f.FieldType == typeof(FsmVar);
                        if (serialized && variable) list.Add(f);
                    }
                }
                fields = list.ToArray();
                variableFields[type] = fields;
            }
            foreach (var f in fields)
            {
                if (f.GetValue(action) != null) continue;
                var value = Activator.CreateInstance(f.FieldType);
                var hint = f.GetCustomAttribute<UIHintAttribute>();
                var nv = value as NamedVariable;
                if (nv != null && hint != null && hint.Hint == UIHint.Variable) nv.UseVariable = true;
                f.SetValue(action, value);
            }
        }
    }

    public class FsmState
    {
        private readonly List<FsmStateAction> actions = new List<FsmStateAction>();

        public FsmState(Fsm fsm, string name) { Fsm = fsm; Name = name; }

        public Fsm Fsm { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// The actions come as a read-only list here, while the plug-in exposes a state's actions
        /// as an array.
        /// </summary>
        public IList<FsmStateAction> Actions { get { return actions.AsReadOnly(); } }
        public List<FsmTransition> Transitions { get; } = new List<FsmTransition>();

        public FsmState AddAction(FsmStateAction action)
        {
            if (action == null) throw new ArgumentNullException("action");
            action.Fsm = Fsm;
            action.State = this;
            Fsm.FillNulls(action);
            actions.Add(action);
            return this;
        }

        public FsmTransition AddTransition(string eventName, string toState)
        {
            var t = new FsmTransition(eventName, toState);
            Transitions.Add(t);
            return t;
        }
    }

    public class FsmTransition
    {
        public FsmTransition(string eventName, string toState) { EventName = eventName; ToState = toState; }
        public string EventName { get; private set; }
        public string ToState { get; private set; }
    }

    public class FsmEvent
    {
        private static readonly Dictionary<string, FsmEvent> known = new Dictionary<string, FsmEvent>();

        public FsmEvent(string name) { Name = name ?? ""; }

        public string Name { get; private set; }

        public static FsmEvent Finished { get { return GetFsmEvent("FINISHED"); } }

        public static FsmEvent GetFsmEvent(string name)
        {
            name = name ?? "";
            FsmEvent e;
            if (!known.TryGetValue(name, out e)) { e = new FsmEvent(name); known[name] = e; }
            return e;
        }

        public override string ToString() { return Name; }
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    // Which GameObject an action works on: the FSM's owner, or a given one.
    [Serializable]
    public class FsmOwnerDefault
    {
        public FsmOwnerDefault() { GameObject = new FsmGameObject(); }
        public FsmOwnerDefault(UnityEngine.GameObject go) { OwnerOption = OwnerDefaultOption.SpecifyGameObject; GameObject = go; }

        public OwnerDefaultOption OwnerOption { get; set; }
        public FsmGameObject GameObject { get; set; }
    }

    // Base class of the actions a state runs.
    public class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public GameObject Owner { get { return Fsm == null ? null : Fsm.GameObject; } }
        public bool Finished { get; set; }

        public void Finish() { Finished = true; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }
    }
}
