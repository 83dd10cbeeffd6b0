/*
 * Holds the rules of one stage run: it loads a StageSetting for the stage number, counts down time
 * and tries, tracks which character is next and whether one is in the air, and decides when the
 * game ends. Each frame arrives through Update, and a shot is reported as OnFire, then OnCapture
 * or OnTryFailed, with OnEatRadio possibly in between. Changes go out through four events that the
 * scene components subscribe to. A limit of zero or less means that limit is off.
 */
using
UnityEngine
;

/// <summary>
/// Per-stage rules; a limit of zero turns that limit off, and every check in GameLogic tests the
/// limit before using its counter.
/// </summary>
public struct StageSetting {
    public int
    numCharacters ;
    public int
    limitedTries ;
    public float
    limitedTime ;
    public bool
    limitedOrder ;
    public int
    showRadioOrder ;

    public string
    Category {
        // Builds a path-like key from the active limits; for example 5 tries, no time limit,
        // ordered, radio order 2 gives "/count/order/radio2". The radio part is appended in every
        // case.
        get {
            string
            result =
            string.Empty ;

            if
            ( limitedTries >
             0 )
            { result +=
            "/count" ; }

            if
            ( limitedTime >
             0 )
            { result +=
            "/time" ; }

            if
            ( limitedOrder )
            { result +=
            "/order" ; }
            result +=
            string.Format ( "/radio{0}" , showRadioOrder ) ;

            return
            result ;
        }
    }
}

public class
GameLogic {
    public readonly
    float
    WorldHeight ;
    public readonly
    PhysicsSetting
    physicsSetting ;

    bool
    isGameOver ;

    public readonly
    int
    Stage ;
    int
    currentCharIndex ;
    readonly
    StageSetting
    stageSetting ;
    int
    tryCountLeft ;
    float
    timeLeft ;
    bool
    hasFlyingChar ;
    bool
    eatRadio ;
    float
    pauseUfosTimeLeft ;
    bool[]
    isWideUfoArr ;

    public
    int
    bgImage =
    1 ;

    /// <summary>
    /// Each event starts with an empty handler, so it can be invoked without a null check even when
    /// nobody has subscribed.
    /// </summary>
    public
    event
    System.Action < float >
    onTimeLapse =
    ( f ) => { } ;

    public
    event
    System.Action
    onGameOver =
    () => { } ;

    public
    event
    System.Action < int , int , bool >
    onCaptured =
    ( ufoIndex , charIndex , correct ) => { } ;

    public
    event
    System.Action < bool >
    onFailed =
    ( eatRadio ) => { } ;

    public
    GameLogic (
    float
    worldHeight ,
    PhysicsSetting
    physicsSetting ,
    int
    stage
    ) {
        WorldHeight =
        worldHeight ;
        this .
        physicsSetting =
        physicsSetting ;
        Stage =
        stage ;
        this .
        stageSetting =
        GameStages .
        At (
        stage ) ;
        currentCharIndex =
        0 ;
        tryCountLeft =
        LimitedTries ;
        timeLeft =
        LimitedTime ;
        hasFlyingChar =
        false ;
        eatRadio =
        false ;
    }

    public
    bool
    IsGameOver {
        get {
            return
            isGameOver ; } }

    public
    int
    NumCharactersLeft {
        get {
            return
            Mathf .
            Max (
            NumCharacters -
             currentCharIndex ,
             0 ) ; } }

    public
    int
    CurrentCharIndex {
        get {
            return
            currentCharIndex ; } }

    public
    int
    NumCharacters {
        get {
            return
            stageSetting .
            numCharacters ; } }

    public
    int
    LimitedTries {
        get {
            return
            stageSetting .
            limitedTries ; } }

    public
    float
    LimitedTime {
        get {
            return
            stageSetting .
            limitedTime ; } }

    public
    bool
    LimitedOrder {
        get {
            return
            stageSetting .
            limitedOrder ; } }

    public
    int
    ShowRadioOrder {
        get {
            return
            stageSetting .
            showRadioOrder ; } }

    public
    int
    TryCountLeft {
        get {
            return
            tryCountLeft ; } }

    public
    float
    TimeLeft {
        get {
            return
            Mathf .
            Max (
            timeLeft ,
             0f ) ; } }

    public
    bool
    HasFlyingChar {
        get {
            return
            hasFlyingChar ; } }

    public
    bool
    IsUfosPaused {
        get { return
            pauseUfosTimeLeft >
            0f ; } }

    public
    float
    PauseUfosTimeLeft {
        get { return
            pauseUfosTimeLeft ; }
        set { pauseUfosTimeLeft =
            value ; } }

    public
    void
    Update (
    float
    deltaTime ) {
        // After the game ends, time still reaches subscribers so fly-away and other animations can
        // finish, but timers and end checks stop.
        if
        ( isGameOver )
        {
            onTimeLapse (
            deltaTime ) ;
            return ; }
        // The pause timer may run below zero; IsUfosPaused only asks whether it is positive.
        if
        ( pauseUfosTimeLeft >
         0f )
        { pauseUfosTimeLeft -=
        deltaTime ; }
        if
        ( LimitedTime >
         0f )
        { timeLeft -=
        deltaTime ; }

        onTimeLapse (
        deltaTime ) ;

        CheckGameOver ( ) ; }

    void
    CheckGameOver ( ) {
        // Ends the game early once it can no longer be won: each capture also uses a try, so 3
        // characters left with 2 tries left cannot finish. A time-out waits until no character is
        // flying, so a shot already in the air can still land or capture.
        if
        ( NumCharactersLeft >
         0 )
        {
            if
            ( LimitedTries >
             0 &&
             tryCountLeft <
             NumCharactersLeft )
            { OnGameOver ( ) ; }
            else if
            ( LimitedTime >
             0
             && timeLeft <=
             0 &&
             ! hasFlyingChar )
            { OnGameOver ( ) ; } } }

    /// <summary>
    /// isGameOver is set before the event so handlers see the final state.
    /// </summary>
    void
    OnGameOver ( ) {
        isGameOver =
        true ;
        onGameOver .
        Invoke ( ) ; }

    public
    void
    OnFire ( ) {
        hasFlyingChar =
        true ; }

    public
    void
    OnCapture (
    int
    ufoIndex ) {
        // Any capture ends the current shot, which lets input resume, and the radio flag does not
        // carry into the next shot.
        hasFlyingChar =
        false ;
        eatRadio =
        false ;
        if
        ( isGameOver ||
         currentCharIndex >=
         NumCharacters )
        { return ; }

        // In ordered stages the UFO index must match the next character's index; a wrong one ends
        // the game without advancing the character.
        if
        ( LimitedOrder &&
         ufoIndex !=
         currentCharIndex )
        {
            // mistake
            onCaptured (
            ufoIndex ,
            currentCharIndex ,
            false ) ;
            OnGameOver ( ) ;
        }
        else
        {
            var
            charIndex =
            currentCharIndex ;
            // The index advances before DecTryCount and the event, so the try check and handlers
            // already see the next character. DecTryCount can end the game for lack of tries
            // before onCaptured is raised; the check below fires only when nothing is left, so the
            // game is not ended twice here.
            currentCharIndex ++ ;
            DecTryCount ( ) ;
            onCaptured (
            ufoIndex ,
            charIndex ,
            true ) ;

            if
            ( NumCharactersLeft ==
             0 )
            { OnGameOver ( ) ; } } }

    public
    void
    OnTryFailed ( ) {
        hasFlyingChar =
        false ;
        if
        ( isGameOver )
        { return ; }

        // Handlers get the radio flag of the shot that just missed; it is cleared only afterwards.
        onFailed (
        eatRadio ) ;

        DecTryCount ( ) ;
        eatRadio =
        false ; }

    void
    DecTryCount ( ) {
        // Does nothing for unlimited stages or once tries reach zero, so the count never goes
        // negative.
        if
        ( LimitedTries >
         0 &&
         tryCountLeft >
         0 )
        {
            tryCountLeft -- ;
            CheckGameOver ( ) ; } }

    public
    void
    OnEatRadio ( ) {
        eatRadio =
        true ; }

    public
    bool
    IsWideUfo (
    int
    ufoIndex ) {
        // Stages below 40 use only wide UFOs and stages above 70 only narrow ones. In between,
        // indexes below both the visible count and ShowRadioOrder are wide; the rest get a coin
        // flip made once per index and cached, so repeated calls for one UFO agree.
        // Random.Range(0, 100) yields 0 to 99, so values below 50 are half the range, and indexes
        // outside the array count as wide.
        if
        ( Stage <
         40 )
        { return
        true ; }
        if
        ( Stage >
         70 )
        { return
        false ; }

        if
        ( ufoIndex <
         GameValues .
         NumVisibleUfos &&
         ufoIndex <
         ShowRadioOrder )
        { return
        true ; }
        if
        ( isWideUfoArr ==
         null )
        {
            isWideUfoArr =
            new
            bool [
            stageSetting .
            numCharacters ] ;
            for
            (
            var
            i =
            0 ;
            i <
            isWideUfoArr .
             Length ;
            ++ i )
            {
                isWideUfoArr [
                i ] =
                Random .
                Range (
                0 ,
                 100 ) <
                 50 ; } }
        if
        ( ufoIndex >=
         0 &&
         ufoIndex <
         isWideUfoArr .
         Length )
        { return
        isWideUfoArr [
        ufoIndex ] ; }

        return
        true ; }

    public
    float
    MoveTimeLengthOfUfo (
    int
    ufoIndex ) {
        return
        GameValues .
        GetUfoMoveTimeLength (
        IsWideUfo (
        ufoIndex ) ) ; } }
