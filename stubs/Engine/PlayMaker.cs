// Stand-in for the PlayMaker state-machine add-on (HutongGames.PlayMaker and the global
// PlayMakerFSM): the attributes, the Fsm* variables, events, and a working FSM. What a scene would
// hold is built in code by the host: fsm.Fsm.AddState(name, actions).AddTransition(event, state).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public enum ActionCategory { Application, GameObject, StateMachine }
    public enum UIHint { None, Variable, Animation }

    /// <summary>
    /// These constructors discard their arguments, unlike PlayMaker's attributes, which keep the
    /// category, type, hint or tooltip text for its editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(string category) { } public ActionCategoryAttribute(ActionCategory category) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class ActionSectionAttribute : Attribute { public ActionSectionAttribute(string section) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class CheckForComponentAttribute : Attribute { public CheckForComponentAttribute(Type type) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class ObjectTypeAttribute : Attribute { public ObjectTypeAttribute(Type type) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RequiredFieldAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class UIHintAttribute : Attribute { public UIHintAttribute(UIHint hint) { } }

    public class NamedVariable { public string Name; }
    public class FsmBool : NamedVariable { public bool Value; public static implicit operator FsmBool(bool v) { return new FsmBool { Value = v }; } }
    public class FsmInt : NamedVariable { public int Value; public static implicit operator FsmInt(int v) { return new FsmInt { Value = v }; } }
    public class FsmFloat : NamedVariable { public float Value; public static implicit operator FsmFloat(float v) { return new FsmFloat { Value = v }; } }
    public class FsmString : NamedVariable { public string Value = ""; public static implicit operator FsmString(string v) { return new FsmString { Value = v }; } }
    public class FsmColor : NamedVariable { public Color Value; public static implicit operator FsmColor(Color v) { return new FsmColor { Value = v }; } }
    public class FsmVector3 : NamedVariable { public Vector3 Value; public static implicit operator FsmVector3(Vector3 v) { return new FsmVector3 { Value = v }; } }
    public class FsmGameObject : NamedVariable { public GameObject Value; public static implicit operator FsmGameObject(GameObject v) { return new FsmGameObject { Value = v }; } }
    public class FsmMaterial : NamedVariable { public Material Value; }
    public class FsmTexture : NamedVariable { public Texture Value; }
    public class FsmObject : NamedVariable { public UnityEngine.Object Value; }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption;
        public FsmGameObject GameObject = new FsmGameObject();
    }

    public class FsmEvent
    {
        public string Name { get; private set; }
        public FsmEvent(string name) { Name = name; }
        public override string ToString() { return Name; }
    }

    public class FsmEventData
    {
        public GameObject GameObjectData;
        public int IntData;
        public string StringData;
    }

    public class FsmEventTarget
    {
        public enum EventTarget { Self, GameObject, GameObjectFSM, FSMComponent, BroadcastAll }
        public EventTarget target;
        public FsmOwnerDefault gameObject;
        public FsmString fsmName;
        public PlayMakerFSM fsmComponent;
        public FsmBool excludeSelf;
    }

    public class FsmState
    {
        public string Name { get; internal set; }
        public FsmStateAction[] Actions { get; internal set; }
        internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

        public FsmState AddTransition(string eventName, string toState)
        {
            transitions[eventName] = toState;
            return this;
        }
    }

    public class Fsm
    {
        public static FsmEventData EventData = new FsmEventData();
        public const string FINISHED = "FINISHED";
        internal readonly List<FsmState> states = new List<FsmState>();
        readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
        FsmState active;
        string pending;
        bool busy;
        public string Name = "FSM";
        public GameObject Owner { get; internal set; }
        public PlayMakerFSM FsmComponent { get; internal set; }
        /// <summary>
        /// Nothing reads this flag here. Step(1) calls OnFixedUpdate on every unfinished action
        /// each FixedUpdate, whereas PlayMaker calls OnFixedUpdate only when an action has set
        /// HandleFixedUpdate.
        /// </summary>
        public bool HandleFixedUpdate { get; set; }
        public bool Started { get; private set; }
        /// <summary>Every event this FSM received, in order (with or without a transition).</summary>
        public readonly List<string> ReceivedEvents = new List<string>();
        public string ActiveStateName { get { return active == null ? null : active.Name; } }

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            var state = new FsmState { Name = name, Actions = actions };
            states.Add(state);
            return state;
        }

        public Fsm AddGlobalTransition(string eventName, string toState)
        {
            globalTransitions[eventName] = toState;
            return this;
        }

        internal void Start()
        {
            Started = true;
            foreach (var action in states.SelectMany(s => s.Actions)) { action.Fsm = this; action.Awake(); }
            // Here the start state is always the first state added. PlayMaker instead enters the
            // state named by the FSM's StartState.
            if (states.Count > 0) Run(states[0]);
        }

        internal Fsm CloneFor(PlayMakerFSM owner, List<object> parts)
        {
            var copy = new Fsm { Name = Name, FsmComponent = owner, HandleFixedUpdate = HandleFixedUpdate };
            foreach (var s in states)
            {
                var actions = s.Actions.Select(a => a.Copy()).ToArray();
                parts.AddRange(actions);
                var cs = copy.AddState(s.Name, actions);
                foreach (var t in s.transitions) cs.transitions[t.Key] = t.Value;
            }
            foreach (var t in globalTransitions) copy.globalTransitions[t.Key] = t.Value;
            return copy;
        }

        public void Event(string eventName)
        {
            if (eventName == null || !Started) return;
            ReceivedEvents.Add(eventName);
            string target;
            if (active == null || !(active.transitions.TryGetValue(eventName, out target) || globalTransitions.TryGetValue(eventName, out target))) return;
            pending = target;
            if (!busy) Run(null);
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null) Event(fsmEvent.Name);
        }

        public void Event(FsmEventTarget eventTarget, FsmEvent fsmEvent)
        {
            if (fsmEvent == null) return;
            if (eventTarget == null || eventTarget.target == FsmEventTarget.EventTarget.Self) { Event(fsmEvent); return; }
            switch (eventTarget.target)
            {
                case FsmEventTarget.EventTarget.FSMComponent:
                    if (eventTarget.fsmComponent != null) eventTarget.fsmComponent.Fsm.Event(fsmEvent);
                    break;
                case FsmEventTarget.EventTarget.BroadcastAll:
                    BroadcastEvent(fsmEvent, eventTarget.excludeSelf != null && eventTarget.excludeSelf.Value);
                    break;
                default:
                    var go = GetOwnerDefaultTarget(eventTarget.gameObject);
                    if (go == null) return;
                    foreach (var fsm in go.GetComponents<PlayMakerFSM>())
                        if (eventTarget.target == FsmEventTarget.EventTarget.GameObject || eventTarget.fsmName == null || fsm.Fsm.Name == eventTarget.fsmName.Value)
                            fsm.Fsm.Event(fsmEvent);
                    break;
            }
        }

        public void BroadcastEvent(string eventName, bool excludeSelf)
        {
            foreach (var fsm in PlayMakerFSM.Running())
                if (!(excludeSelf && fsm.Fsm == this)) fsm.Fsm.Event(eventName);
        }

        public void BroadcastEvent(FsmEvent fsmEvent, bool excludeSelf) { BroadcastEvent(fsmEvent.Name, excludeSelf); }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null || ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return Owner;
            return ownerDefault.GameObject == null ? null : ownerDefault.GameObject.Value;
        }

        /// <summary>Enters states (the given one, then each pending target) until the FSM rests in a state.</summary>
        void Run(FsmState first)
        {
            busy = true;
            try
            {
                var next = first;
                for (int guard = 0; guard < 1000; guard++)
                {
                    if (next == null)
                    {
                        if (pending == null) return;
                        var name = pending;
                        pending = null;
                        next = states.FirstOrDefault(s => s.Name == name) ?? throw new InvalidOperationException("No state " + name);
                        if (active != null) foreach (var a in active.Actions) a.OnExit();
                    }
                    active = next;
                    next = null;
                    foreach (var a in active.Actions) a.Finished = false;
                    foreach (var a in active.Actions)
                    {
                        a.OnEnter();
                        if (pending != null) break;
                    }
                    if (pending == null) CheckFinished();
                }
                throw new InvalidOperationException("FSM loop: over 1000 state changes at once");
            }
            finally { busy = false; }
        }

        void CheckFinished()
        {
            if (active.Actions.All(a => a.Finished)) Event(FINISHED);
        }

        internal void Step(int phase)
        {
            if (!Started || active == null || active.Actions.All(a => a.Finished)) return;
            busy = true;
            try
            {
                foreach (var a in active.Actions.Where(a => !a.Finished).ToList())
                {
                    if (phase == 0) a.OnUpdate(); else if (phase == 1) a.OnFixedUpdate(); else a.OnLateUpdate();
                    if (pending != null) break;
                }
                if (pending == null && !active.Actions.All(a => a.Finished)) return;
            }
            finally { busy = false; }
            if (pending != null) Run(null); else CheckFinished();
        }
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public GameObject Owner { get { return Fsm == null ? null : Fsm.Owner; } }
        public bool Finished { get; internal set; }
        /// <summary>
        /// Nothing in this stub reads Enabled, so a disabled action still gets OnEnter, OnUpdate
        /// and OnExit calls and counts toward FINISHED. PlayMaker skips disabled actions.
        /// </summary>
        public bool Enabled = true;
        public virtual void Awake() { }
        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnFixedUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnExit() { }
        public void Finish() { Finished = true; }
        internal FsmStateAction Copy() { return (FsmStateAction)MemberwiseClone(); }
    }
}

/// <summary>The component that runs one FSM on its game object; it starts on the object's first frame.</summary>
public class PlayMakerFSM : MonoBehaviour
{
    static readonly List<PlayMakerFSM> all = new List<PlayMakerFSM>();
    public HutongGames.PlayMaker.Fsm Fsm { get; private set; }

    public PlayMakerFSM()
    {
        Fsm = new HutongGames.PlayMaker.Fsm { FsmComponent = this };
        all.Add(this);
    }

    internal static IEnumerable<PlayMakerFSM> Running()
    {
        all.RemoveAll(f => f.destroyed);
        return all.Where(f => f.enabled && f.Fsm.Started && f.gameObject != null && f.gameObject.activeInHierarchy).ToList();
    }

    public static void BroadcastEvent(string eventName)
    {
        foreach (var fsm in Running()) fsm.Fsm.Event(eventName);
    }

    public void SendEvent(string eventName) { Fsm.Event(eventName); }

    void Start()
    {
        Fsm.Owner = gameObject;
        Fsm.Start();
    }

    void Update() { Fsm.Step(0); }
    void FixedUpdate() { Fsm.Step(1); }
    void LateUpdate() { Fsm.Step(2); }

    internal override Component CloneComponent(Dictionary<object, object> map)
    {
        var copy = new PlayMakerFSM();
        var parts = new List<object>();
        copy.Fsm = Fsm.CloneFor(copy, parts);
        copy.enabled = enabled;
        copy.parts = parts;
        return copy;
    }

    internal List<object> parts = new List<object>();
    internal override IEnumerable<object> Parts() { return parts; }
}
