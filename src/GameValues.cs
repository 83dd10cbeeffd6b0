/*
 * Shared game constants and the random move time for a UFO, used by the logic, input and UFO code.
 */
using
UnityEngine
;

class
GameValues {
    public static readonly
    int
    MaxStage =
    100 ;
    public static readonly
    float
    MaxSpeed =
    20 ;
    public static readonly
    int
    NumCharTypes =
    6 ;
    public static readonly
    int
    NumVisibleUfos =
    5 ;
    public static readonly
    float
    PauseUfosItemTimeLength =
    15f ;

    public static
    float
    GetUfoMoveTimeLength (
    bool
    isWideUfo ) {
        // Float Random.Range includes both ends, so a wide UFO always takes longer than a narrow
        // one.
        return
        isWideUfo ? Random .
        Range (
        1.5f ,
         1.7f ) : Random .
        Range (
        0.75f ,
         1.15f ) ; } }
