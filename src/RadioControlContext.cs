public interface RadioControlContext {
    /// <summary>
    /// Told when a radio is touched, together with the character involved.
    /// </summary>
    void OnTouchRadio(RadioControl item, FlyingCharacter fc);
} //public interface RadioControlContext
