/// <summary>
/// A generic state machine for an owner of type T. Update runs an optional global state first and
/// then the current state. Each change calls OnStateExit on the old state and OnStateEnter on the
/// new one. The state being left is remembered, and RevertState returns to it.
/// </summary>
public class FiniteStateMachine<T> {

    private T entity;
    private FiniteStateBehaviour<T> currentState;
    private FiniteStateBehaviour<T> previousState;
    private FiniteStateBehaviour<T> globalState;

    public FiniteStateMachine() {
        currentState = null;
        previousState = null;
        globalState = null;
    }

    public void Setup(T _owner, FiniteStateBehaviour<T> _initial) {
        entity = _owner;
        // Setup must come before Update, or the states receive a default owner.
        ChangeState(_initial);
    }
    public void Update() {
        if (globalState != null) {
            globalState.OnStateUpdate(entity);
        }

        if (currentState != null) {
            currentState.OnStateUpdate(entity);
        }
    }

    public bool IsRunningOnState(FiniteStateBehaviour<T> _state) {
        // Compares by reference, so a different instance of the same state class gives false.
        return currentState == _state;
    }

    public void ChangeGlobalState(FiniteStateBehaviour<T> _state) {
        if (globalState != null) {
            globalState.OnStateExit(entity);
        }

        globalState = _state;
        if (globalState != null) {
            globalState.OnStateEnter(entity);
        }
    }
    public void ChangeState(FiniteStateBehaviour<T> _state) {
        // This is recorded even when it is null. Calling RevertState twice swaps back and forth
        // between the same two states.
        previousState = currentState;

        if (currentState != null) {
            currentState.OnStateExit(entity);
        }

        currentState = _state;
        if (currentState != null) {
            currentState.OnStateEnter(entity);
        }
    }
    public void RevertState() {
        if (previousState != null) {
            ChangeState(previousState);
        }
    }
}

/// <summary>
/// The base state: all three hooks are empty, so subclasses override only the ones they need.
/// </summary>
public class FiniteStateBehaviour<T> {
    public virtual void OnStateEnter(T _entity) {
    }
    public virtual void OnStateUpdate(T _entity) {
    }
    public virtual void OnStateExit(T _entity) {
    }
}
