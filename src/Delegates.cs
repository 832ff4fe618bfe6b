/// <summary>
/// Callbacks with no arguments, such as the change events of the stores and the modal window's
/// input lock.
/// </summary>
public delegate void EmptyDelegate();

/// <summary>
/// Callbacks that take one flag, such as PlayerHand.OnInputDisabledChanged.
/// </summary>
public delegate void BoolDelegate(bool value);
