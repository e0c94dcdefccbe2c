using UnityEngine.Events;

// The framework's events, shared by IxvaTra and Util.Unity: Unity's UnityEvent does the work.
public class Listener : UnityEvent { }
public class Listener<T0> : UnityEvent<T0> { }
public class Listener<T0, T1> : UnityEvent<T0, T1> { }
