// Stand-in for the Unity engine, written from what src/ calls: an animator over a controller the host
// builds in code (named states with a length, a next state and an animation event; trigger and bool
// transitions; StateMachineBehaviours copied for each Animator).
using System.Collections.Generic;

namespace UnityEngine
{
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        internal StateMachineBehaviour Copy() => (StateMachineBehaviour)MemberwiseClone();
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        /// <summary>
        /// Here only the bare state name matches, whereas Unity's IsName also accepts a name
        /// prefixed with its layer.
        /// </summary>
        public bool IsName(string name) => this.name == name;
    }

    public class RuntimeAnimatorController : Object
    {
        internal class StateDef { public string name, next, animationEvent; public float length; public StateMachineBehaviour[] behaviours; }
        internal class Edge { public string trigger, parameter, to, from; public bool value; }
        internal readonly string defaultState;
        internal readonly List<StateDef> states = new List<StateDef>();
        internal readonly List<Edge> edges = new List<Edge>();

        public RuntimeAnimatorController(string name, string defaultState) { this.name = name; this.defaultState = defaultState; }

        // length > 0: after that much scaled time in the state, send animationEvent (if any) to the
        // object's scripts, then go to next (if any; else stay).
        public RuntimeAnimatorController State(string name, float length = 0, string next = null, string animationEvent = null, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new StateDef { name = name, length = length, next = next, animationEvent = animationEvent, behaviours = behaviours });
            return this;
        }

        // from null: from any state other than `to`.
        public RuntimeAnimatorController Trigger(string trigger, string to, string from = null)
        {
            edges.Add(new Edge { trigger = trigger, to = to, from = from });
            return this;
        }

        public RuntimeAnimatorController Bool(string parameter, bool value, string to, string from = null)
        {
            edges.Add(new Edge { parameter = parameter, value = value, to = to, from = from });
            return this;
        }

        internal StateDef Find(string name) => states.Find(s => s.name == name);
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        // Play state, kept apart so that a clone of this component starts afresh.
        class Run
        {
            public Animator owner;
            public Dictionary<string, StateMachineBehaviour[]> copies;
            public HashSet<string> triggers = new HashSet<string>();
            public Dictionary<string, bool> bools = new Dictionary<string, bool>();
            public string state, play;
            public float timer;
            public bool ended;
        }
        Run run;
        Run R => run != null && ReferenceEquals(run.owner, this) ? run : (run = new Run { owner = this });

        public void SetTrigger(string name) => R.triggers.Add(name);
        public void ResetTrigger(string name) => R.triggers.Remove(name);
        public void SetBool(string name, bool value) => R.bools[name] = value;
        /// <summary>
        /// A parameter that was never set reads false silently here, whereas Unity logs a warning
        /// for a parameter the controller does not define.
        /// </summary>
        public bool GetBool(string name) => R.bools.TryGetValue(name, out bool v) && v;
        public void Play(string stateName) => R.play = stateName;   // at the next update

        /// <summary>
        /// The layerIndex is ignored because this stub has a single layer, unlike Unity, where each
        /// layer reports its own state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(R.state ?? runtimeAnimatorController?.defaultState);

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (StateMachineBehaviour[] list in Copies().Values)
                foreach (StateMachineBehaviour b in list)
                    if (b is T t) return t;
            return null;
        }

        Dictionary<string, StateMachineBehaviour[]> Copies()
        {
            Run r = R;
            if (r.copies == null && runtimeAnimatorController != null)
            {
                r.copies = new Dictionary<string, StateMachineBehaviour[]>();
                foreach (var s in runtimeAnimatorController.states)
                    r.copies[s.name] = System.Array.ConvertAll(s.behaviours, b => b.Copy());
            }
            return r.copies ?? new Dictionary<string, StateMachineBehaviour[]>();
        }

        internal static void UpdateAll(float dt)
        {
            if (dt == 0) return;
            foreach (Animator a in new List<Animator>(Engine.Live<Animator>()))
                if (a.enabled && a.gameObject.activeInHierarchy && a.runtimeAnimatorController != null)
                    a.Tick(dt);
        }

        void Tick(float dt)
        {
            Run r = R;
            var c = runtimeAnimatorController;
            if (r.state == null) { Switch(c.defaultState); return; }
            if (r.play != null) { string p = r.play; r.play = null; Switch(p); return; }
            foreach (var e in c.edges)
            {
                if (e.from == null ? e.to == r.state : e.from != r.state) continue;
                // A trigger that no edge uses stays set here indefinitely, as it does in Unity
                // until it is consumed or reset.
                if (e.trigger != null ? r.triggers.Remove(e.trigger) : GetBool(e.parameter) == e.value)
                {
                    Switch(e.to);
                    return;
                }
            }
            var s = c.Find(r.state);
            if (s == null || s.length <= 0 || r.ended) return;
            r.timer += dt;
            if (r.timer < s.length) return;
            r.ended = true;
            if (s.animationEvent != null) Engine.Send(gameObject, s.animationEvent, null);
            if (s.next != null) Switch(s.next);
        }

        void Switch(string to)
        {
            Run r = R;
            var copies = Copies();
            if (r.state != null && copies.TryGetValue(r.state, out var old))
                foreach (var b in old) b.OnStateExit(this, new AnimatorStateInfo(r.state), 0);
            r.state = to;
            r.timer = 0;
            r.ended = false;
            if (copies.TryGetValue(to, out var now))
                foreach (var b in now) b.OnStateEnter(this, new AnimatorStateInfo(to), 0);
        }
    }
}
