/*
 * Reads play-field physics from the scene into a new PhysicsSetting on every access: the bullet
 * radius, the bounds from the wall transforms' local positions (x from left and right, y from
 * bottom and top), and the bounciness.
 */
using
UnityEngine
;

public class
PhysicsSettingForPlay :
MonoBehaviour {
    public
    CircleCollider2D
    bulletCollider ;
    public
    BoxCollider2D
    left ;
    public
    BoxCollider2D
    right ;
    public
    BoxCollider2D
    top ;
    public
    BoxCollider2D
    bottom ;

    public
    PhysicsSetting
    Setting {
        get {
            var
            setting =
            new
            PhysicsSetting ( ) ;
            setting .
            bulletRadius =
            bulletCollider .
            radius ;
            setting .
            minPos .
            x =
            left .
            transform .
            localPosition .
            x ;
            setting .
            minPos .
            y =
            bottom .
            transform .
            localPosition .
            y ;
            setting .
            maxPos .
            x =
            right .
            transform .
            localPosition .
            x ;
            setting .
            maxPos .
            y =
            top .
            transform .
            localPosition .
            y ;
            // Only the left wall's material is read, so the other walls' materials do not affect
            // the setting.
            setting .
            bounciness =
            left .
            sharedMaterial .
            bounciness ;
            return
            setting ; } } }
