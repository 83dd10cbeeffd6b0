/*
 * Plain bounds, bullet radius and bounciness values for physics setup.
 */
using UnityEngine;

public struct PhysicsSetting {
    public Vector2 minPos;
    public Vector2 maxPos;
    public float bulletRadius;
    public float bounciness;
} //public struct PhysicsSetting
