/*
 * Queries a UFO line makes for each UFO's width, move time and sprites, for creating UFOs and
 * radios, and for fly-away targets.
 */
using UnityEngine;

public interface UfoLineInfoContext {
    bool IsWideUfo(int ufoIndex);
    float MoveTimeLengthOf(int ufoIndex);
    Sprite SpriteOf(int ufoIndex, int charIndex, bool isOn);
    UfoControl InstantiateUfo(int listIndex);
    RadioControl InstantiateRadio(int listIndex);
    Vector3 GetFlyAwayTarget(bool correct);
} //public interface UfoLineInfoContext 
