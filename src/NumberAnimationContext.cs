public interface NumberAnimationContext {
    /// <summary>
    /// Receives each animated value; firstUpdate marks the first call of an animation.
    /// </summary>
    void OnValueChanged(double v, bool firstUpdate);
} //public interface NumberAnimationContext
