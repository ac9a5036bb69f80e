namespace FenroNor.Swp
{
    /// <summary>
    /// Delegate for the event arising when state of the swp is changed.
    /// </summary>
    public delegate void StateChangedEventHandler();
}
