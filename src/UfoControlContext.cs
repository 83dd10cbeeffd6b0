public interface UfoControlContext {
    /// <summary>
    /// Told when a UFO captures a character.
    /// </summary>
    void OnCapture(UfoControl ufo, FlyingCharacter fc);
} //public interface UfoControlContext
