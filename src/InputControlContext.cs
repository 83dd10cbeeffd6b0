using UnityEngine;

/// <summary>
/// Supplies gravity to the input control and receives each input vector.
/// </summary>
public interface InputControlContext {
    Vector2 GetGravity();
    void OnInput(Vector2 v);
} //public interface InputControlContext
