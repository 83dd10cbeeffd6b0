/*
 * Turns a drag on this UI element into a launch velocity. Awake wires the drag events and
 * OnGameStart binds a GameLogic; while dragging, each pointer position is clamped to a circle
 * around this transform and shown as a point image and a predicted flight line. On release, the
 * offset scaled by InputScale goes to the context as the shot. Input is refused while the game is
 * over or a character is flying, and game over cancels a drag in progress.
 */
using
System
;

using
UnityEngine
;
using
UnityEngine .
UI
;
using
UnityEngine .
EventSystems
;

public class
InputControl :
MonoBehaviour {
    static readonly
    float
    InputScale =
    10 ;
    /// <summary>
    /// Radius of the drag circle in world units: 20 / 10 = 2, so a full drag scaled back up by
    /// InputScale gives exactly MaxSpeed.
    /// </summary>
    static readonly
    float
    InputRadius =
    GameValues .
    MaxSpeed /
    InputScale ;

    public
    Image
    pointImage ;
    public
    Transform
    firePoint ;
    public
    FireLineView
    fireLineView ;
    /// <summary>
    /// Assigned from code rather than the Inspector; FireInput does not fire while it is null.
    /// </summary>
    [ NonSerialized ]
    public
    InputControlContext
    context ;

    GameLogic
    gameLogic ;
    bool
    dragging ;
    Vector2
    inputPosition ;
    Vector2
    inputPositionForUi ;
    RectTransform
    rect ;

    RectTransform
    Rect {
        get
        {
            return
            rect ?? ( rect =
            GetComponent <
            RectTransform > ( ) ) ; } }

    /// <summary>
    /// Requires a bound logic, a running game and no character in the air, so only one shot can be
    /// airborne at a time.
    /// </summary>
    bool
    CanInput {
        get {
            return
            gameLogic !=
            null
            && ! gameLogic .
            IsGameOver
            && ! gameLogic .
            HasFlyingChar ; } }

    void
    Awake ( ) {
        var
        trigger =
        gameObject .
        GetOrAddComponent < EventTrigger > ( ) ;
        trigger .
        AddDelegate (
        EventTriggerType .
        BeginDrag ,
        OnBeginDrag ) ;
        trigger .
        AddDelegate (
        EventTriggerType .
        Drag ,
        OnDrag ) ;
        trigger .
        AddDelegate (
        EventTriggerType .
        EndDrag ,
        OnEndDrag ) ; }

    void
    Start ( ) {
        UpdateView ( ) ; }

    public
    void
    OnGameStart (
    GameLogic
    gameLogic ) {
        this .
        gameLogic =
        gameLogic ;
        // A game over mid-drag cancels the drag and hides the pointer and line.
        gameLogic .
        onGameOver +=
        OnGameOver ;
        fireLineView .
        Init (
        gameLogic .
        physicsSetting ) ;

        UpdateView ( ) ; }

    void
    OnBeginDrag (
    BaseEventData
    ed ) {
        if
        ( ! CanInput )
        { return ; }

        var data =
        ( PointerEventData ) ed ;
        if
        ( SetInputPositionFromScreen (
        data .
        position ) )
        {
            dragging =
            true ;
            UpdateView ( ) ; } }

    void
    OnDrag (
    BaseEventData
    ed ) {
        if
        ( dragging )
        {
            var
            data =
            ( PointerEventData ) ed ;
            if
            ( SetInputPositionFromScreen
             ( data .
            position ) )
            { UpdateView ( ) ; } } }

    void
    OnEndDrag (
    BaseEventData
    ed ) {
        if
        ( dragging )
        {
            dragging =
            false ;
            var
            data =
            ( PointerEventData ) ed ;
            if
            ( SetInputPositionFromScreen (
            data .
            position ) )
            { FireInput ( ) ; }
            UpdateView ( ) ; } }

    void
    UpdateView ( ) {
        fireLineView .
        Show (
        dragging ) ;

        pointImage .
        enabled =
        dragging ;
        if
        ( dragging )
        {
            pointImage .
            transform .
            localPosition =
            inputPositionForUi ; } }

    void
    UpdateLine ( ) {
        fireLineView .
        UpdateLine (
        firePoint .
        localPosition ,
        -
        inputPosition *
        InputScale ,
        context .
        GetGravity ( ) ) ; }

    bool
    SetInputPositionFromScreen (
    Vector2
    screenPos ) {
        var
        cam =
        Camera .
        main ;
        var
        ray =
        cam .
        ScreenPointToRay (
        screenPos ) ;
        // The offset from this transform to the pointer's ray origin, flattened to 2D; for example
        // (3, -4) has length 5 and is clamped to (1.2, -1.6).
        inputPosition =
        ( Vector2 )
        ( ray .
        origin -
         transform .
         position ) ;
        if
        ( inputPosition .
         magnitude >
         InputRadius )
        {
            inputPosition =
            inputPosition .
             normalized *
             InputRadius ; }

        // The clamped point is projected back to screen space so the pointer image stops at the
        // circle edge instead of following the finger.
        var
        worldV =
        ( Vector2 )
        transform .
        position ;
        worldV +=
        inputPosition ;
        var
        clampedScreenPos =
        RectTransformUtility .
        WorldToScreenPoint (
        cam ,
        worldV ) ;

        Vector2
        localPos ;
        // On a failed conversion the point image and line keep their last values, and the caller
        // neither redraws nor fires.
        if
        ( RectTransformUtility .
        ScreenPointToLocalPointInRectangle (
        Rect ,
        clampedScreenPos ,
        cam ,
        out
        localPos ) )
        {
            inputPositionForUi =
            localPos ;
            UpdateLine ( ) ;
            return
            true ; }
        return
        false ; }

    void
    FireInput ( ) {
        // Only drags that end below the origin fire, and the game state is checked again at
        // release; the offset (1.2, -1.6) fires at (12, -16), a speed of 20.
        if
        ( context !=
         null &&
         CanInput &&
         inputPosition .
         y <
         0 )
        { context .
            OnInput (
            inputPosition *
            InputScale ) ; } }

    void
    OnGameOver ( ) {
        dragging =
        false ;

        UpdateView ( ) ; } }
