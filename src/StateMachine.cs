using System.Collections.Generic;

/// <summary>
/// A generic state machine configured by chained calls. OnEnter and OnExit add per-state hooks.
/// On(command) adds an action for a command in any state, On(state, command) adds one for a command
/// in a given state, and On(state, command, next) adds a transition. Fire runs matches in a fixed
/// order: global action, state-specific action, transition action, then the state change. Each
/// state change runs the old state's exit hooks, then the new state's enter hooks, then
/// onStateChanged with the previous state. Fire with a command that matches nothing does nothing.
/// </summary>
public class StateMachine<STATE, COMMAND> {
    STATE curState;

    /// <summary>
    /// Starts as an empty lambda so Invoke needs no null check. Handlers receive the previous state
    /// and read State for the new one.
    /// </summary>
    public event System.Action<STATE> onStateChanged = (STATE prev) => {};

    Dictionary<STATE, StateInfo> states = new Dictionary<STATE, StateInfo>();

    Dictionary<Tuple<STATE, COMMAND>, Transition> transitions = new Dictionary<Tuple<STATE, COMMAND>, Transition>();

    Dictionary<Tuple<STATE, COMMAND>, CommandAction> stateActions = new Dictionary<Tuple<STATE, COMMAND>, CommandAction>();

    Dictionary<COMMAND, CommandAction> actions = new Dictionary<COMMAND, CommandAction>();

    public StateMachine(STATE initialState) {
        curState = initialState;
    }

    public STATE State {
        get { return curState; }
        set { SetState(value); }
    }

    static bool Compare<T>(T x, T y) {
        return EqualityComparer<T>.Default.Equals(x, y);
    }

    /// <summary>
    /// Runs even when newState equals the current state, so assigning the same state fires its exit
    /// and enter hooks again.
    /// </summary>
    void SetState(STATE newState) {
        STATE oldState = curState;

        StateInfo stateInfo = null;
        states.TryGetValue(curState, out stateInfo);
        if (stateInfo != null) {
            stateInfo.OnExit();
        }

        // Updated before the enter hooks run, so they already see the new State.
        curState = newState;

        stateInfo = null;
        states.TryGetValue(curState, out stateInfo);
        if (stateInfo != null) {
            stateInfo.OnEnter();
        }

        onStateChanged.Invoke(oldState);
    }

    /// <summary>
    /// Creates the hook holder on first registration; states with no hooks are not stored.
    /// </summary>
    StateInfo GetStateInfo(STATE state) {
        StateInfo stateInfo = null;
        states.TryGetValue(state, out stateInfo);
        if (stateInfo == null) {
            stateInfo = new StateInfo();
            states.Add(state, stateInfo);
        }

        return stateInfo;
    }

    public StateMachine<STATE, COMMAND> OnEnter(STATE state, System.Action action) {
        StateInfo stateInfo = GetStateInfo(state);
        stateInfo.OnEnter(action);
        return this;
    }

    public StateMachine<STATE, COMMAND> OnExit(STATE state, System.Action action) {
        StateInfo stateInfo = GetStateInfo(state);
        stateInfo.OnExit(action);
        return this;
    }

    /// <summary>
    /// Actions registered for the same command accumulate and run in registration order.
    /// </summary>
    public StateMachine<STATE, COMMAND> On(COMMAND command, System.Action action) {
        CommandAction commandAction = null;
        actions.TryGetValue(command, out commandAction);
        if (commandAction == null) {
            commandAction = new CommandAction();
            commandAction.command = command;
            actions.Add(command, commandAction);
        }

        commandAction.OnAction(action);
        return this;
    }

    public StateMachine<STATE, COMMAND> On(STATE state, COMMAND command, System.Action action) {
        Tuple<STATE, COMMAND> condition = Tuple.Create(state, command);
        CommandAction commandAction = null;
        stateActions.TryGetValue(condition, out commandAction);
        if (commandAction == null) {
            commandAction = new CommandAction();
            commandAction.command = command;
            stateActions.Add(condition, commandAction);
        }

        commandAction.OnAction(action);
        return this;
    }

    /// <summary>
    /// The first registration for a state and command fixes nextState. A later call with a
    /// different target keeps the original target and only adds its action.
    /// </summary>
    public StateMachine<STATE, COMMAND> On(STATE state, COMMAND command, STATE nextState, System.Action action = null) {
        Tuple<STATE, COMMAND> condition = Tuple.Create(state, command);
        Transition transition = null;
        transitions.TryGetValue(condition, out transition);
        if (transition == null) {
            transition = new Transition();
            transition.command = command;
            transition.prevState = state;
            transition.nextState = nextState;
            transitions.Add(condition, transition);
        }

        transition.OnAction(action);
        return this;
    }

    public void Fire(COMMAND command) {
        int handled = 0;

        // The key uses the state as it stands before any action runs, so an action that changes
        // State does not change which state action or transition this Fire uses.
        Tuple<STATE, COMMAND> c = Tuple.Create(curState, command);
        CommandAction commandAction = null;

        actions.TryGetValue(command, out commandAction);
        if (commandAction != null) {
            commandAction.OnAction();
            handled++;
        }

        commandAction = null;
        stateActions.TryGetValue(c, out commandAction);
        if (commandAction != null) {
            commandAction.OnAction();
            handled++;
        }

        Transition transition = null;
        transitions.TryGetValue(c, out transition);
        if (transition != null) {
            // The transition action runs while the machine is still in the previous state, before
            // the exit hooks.
            transition.OnAction();
            SetState(transition.nextState);

            handled++;
        }
    }

    public class StateInfo {
        /// <summary>
        /// Both events start as empty lambdas so they can be invoked without a null check, and null
        /// handlers passed in are ignored.
        /// </summary>
        public event System.Action onEnter = () => {};
        public event System.Action onExit = () => {};

        public void OnEnter(System.Action a) { if (a != null) onEnter += a; }
        public void OnExit(System.Action a) { if (a != null) onExit += a; }

        public void OnEnter() { onEnter.Invoke(); }
        public void OnExit() { onExit.Invoke(); }
    }

    public class Transition {
        public COMMAND command;
        public STATE prevState;
        public STATE nextState;

        /// <summary>
        /// Null until an action is added; OnAction() checks for that before invoking.
        /// </summary>
        public event System.Action action;

        public void OnAction(System.Action a) { if (a != null) action += a; }

        public void OnAction() { if (action != null) action.Invoke(); }
    }

    /// <summary>
    /// A private holder for a command's accumulated actions, used for both global and
    /// state-specific commands.
    /// </summary>
    class CommandAction {
        public COMMAND command;

        public event System.Action action;

        public void OnAction(System.Action a) { if (a != null) action += a; }

        public void OnAction() { if (action != null) action.Invoke(); }
    }
}
