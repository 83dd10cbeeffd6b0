/*
 * Host a highlight effect needs: starting and stopping coroutines, and applying an animation
 * factor.
 */
using System.Collections;

using UnityEngine;

public interface IUiHighlightFxContext {
    Coroutine StartCoroutine(IEnumerator p);
    void StopCoroutine(Coroutine p);
    void UpdateAnimation(float factor);
} //public interface IUiHighlightFxContext
