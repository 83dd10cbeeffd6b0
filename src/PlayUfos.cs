/*
 * Runs the row of NumVisibleUfos slots where UFOs and radios appear, forwarding hits to GameLogic
 * and reacting to its events. The first ShowRadioOrder items shown are UFOs with consecutive
 * indexes; every later item appears as a radio, and touching a radio turns its slot into the next
 * UFO. Freed slots are refilled on each tick until NumCharacters items have been shown. A missed
 * shot in a stage with limited tries sends a random UFO away, and it returns later under the same
 * index. It also serves the slots as their context for sprites, move times and clones.
 */
using
System
;

using
UnityEngine
;
using
System .
Collections .
Generic
;

public class
PlayUfos :
MonoBehaviour ,
RadioControlContext ,
UfoControlContext ,
UfoLineInfoContext {
    public
    UfoControl
    ufo1 ;
    public
    UfoControl
    ufo2 ;
    public
    RadioControl
    radio1 ;
    public
    Transform
    flyAwayTarget ;
    public
    Transform
    flyAwayBoomTarget ;

    UfoLineInfo [ ]
    entries ;
    GameLogic
    gameLogic ;
    /// <summary>
    /// Items shown so far, UFOs and radios together; RefillUfos caps it at NumCharacters.
    /// </summary>
    int
    showEntryCount ;
    /// <summary>
    /// Next UFO index to hand out; it matches a character index, which ordered stages compare on
    /// capture.
    /// </summary>
    int
    nextUfoIndex ;
    /// <summary>
    /// Slot indexes whose UFO was sent away as a penalty, oldest first.
    /// </summary>
    List < int >
    failedNumbers =
    new
    List < int > ( ) ;

    void
    UfoControlContext .
    OnCapture (
    UfoControl
    ufo ,
    FlyingCharacter
    fc ) {
        gameLogic .
        OnCapture (
        ufo .
        ufoIndex ) ; }

    void
    RadioControlContext .
    OnTouchRadio (
    RadioControl
    item ,
    FlyingCharacter
    fc ) {
        // The flag makes the current shot's miss skip the penalty in OnFailed.
        gameLogic .
        OnEatRadio ( ) ;
        var
        entry =
        entries [
        item .
        index ] ;
        entry .
        ShowUfo (
        nextUfoIndex ++ ) ; }

    bool
    UfoLineInfoContext .
    IsWideUfo (
    int
    ufoIndex ) {
        return
        gameLogic .
        IsWideUfo (
        ufoIndex ) ; }

    float
    UfoLineInfoContext .
    MoveTimeLengthOf (
    int
    ufoIndex ) {
        return
        gameLogic .
        MoveTimeLengthOfUfo (
        ufoIndex ) ; }

    Sprite
    UfoLineInfoContext .
    SpriteOf (
    int
    ufoIndex ,
    int
    charIndex ,
    bool
    isOn ) {
        var
        id =
        0 ;
        // Off sprites use id 0; on sprites wrap like the character sprites, e.g. charIndex 7 gives
        // 7 % 6 + 1 = 2, and a wide UFO then loads "characters/onb2".
        if
        ( isOn )
        { id =
            ( charIndex %
             GameValues .
             NumCharTypes +
             1 ) ; }
        var
        path =
        gameLogic .
        IsWideUfo (
        ufoIndex ) ? "characters/onb" : "characters/on" ;
        return
        Resources .
        Load <
        Sprite > (
        $"{path}{id}" ) ; }

    UfoControl
    UfoLineInfoContext .
    InstantiateUfo (
    int
    listIndex ) {
        // Clones ufo1 under the same parent and scale, naming the clone by its one-based list
        // position.
        var
        newUfo =
        Instantiate (
        ufo1 .
        gameObject ) ;
        newUfo .
        transform .
        SetParent (
        ufo1 .
        transform .
        parent ) ;
        newUfo .
        transform .
        localScale =
        ufo1 .
        transform .
        localScale ;
        newUfo .
        name =
        $"ufo{listIndex + 1}" ;
        return
        newUfo .
        GetComponent <
        UfoControl > ( ) ; }

    RadioControl
    UfoLineInfoContext .
    InstantiateRadio (
    int
    listIndex ) {
        var
        newRadio =
        Instantiate (
        radio1 .
        gameObject ) ;
        newRadio .
        transform .
        SetParent (
        radio1 .
        transform .
        parent ) ;
        newRadio .
        transform .
        localScale =
        radio1 .
        transform .
        localScale ;
        newRadio .
        name =
        $"radio{listIndex + 1}" ;
        return
        newRadio .
        GetComponent <
        RadioControl > ( ) ; }

    Vector3
    UfoLineInfoContext .
    GetFlyAwayTarget (
    bool
    correct ) {
        return
        correct ? flyAwayTarget .
            localPosition : flyAwayBoomTarget .
            localPosition ; }

    public
    bool
    IsAnimationEnded {
        get {
            // PlayControl waits on this before leaving the scene after game over.
            foreach
            (
            var
            entry
            in
            entries )
            {
                if
                ( entry .
                State ==
                 UfoLineInfo .
                 StateValue .
                 UfoFlyAway )
                { return
                false ; } } return
            true ; } }

    void
    Awake ( ) {
        entries =
        new
        UfoLineInfo [
        GameValues .
        NumVisibleUfos ] ;
        for
        (
        var
        i =
        0 ;
        i <
        GameValues .
         NumVisibleUfos ;
        ++ i )
        { entries [
            i ] =
            new
            UfoLineInfo (
            this ,
            i ) ; }
        // Only the first two slots get scene UFOs, and only the first gets the scene radio.
        entries [
        0 ] .
        ufo =
        ufo1 ;
        entries [
        1 ] .
        ufo =
        ufo2 ;
        entries [
        0 ] .
        radio =
        radio1 ;
        var
        firstUfoPos =
        ufo1 .
        transform .
        localPosition ;
        var
        secondUfoPos =
        ufo2 .
        transform .
        localPosition ;
        foreach
        (
        var
        entry
        in
        entries )
        { entry .
            Init (
            this ,
            this ,
            firstUfoPos ,
            secondUfoPos ) ; }
        failedNumbers .
        Capacity =
        16 ; }

    public
    void
    OnGameStart (
    GameLogic
    gameLogic ) {
        this .
        gameLogic =
        gameLogic ;
        gameLogic .
        onCaptured +=
        OnCaptured ;
        gameLogic .
        onFailed +=
        OnFailed ;
        gameLogic .
        onTimeLapse +=
        OnTimeLapse ;
        gameLogic .
        onGameOver +=
        OnGameOver ;
        failedNumbers .
        Clear ( ) ;
        showEntryCount =
        0 ;
        nextUfoIndex =
        0 ;
        foreach
        (
        var
        entry
        in
        entries )
        { entry .
            Reset (
            gameLogic .
            LimitedOrder ) ; }
        RefillUfos ( ) ; }

    void
    OnCaptured (
    int
    ufoIndex ,
    int
    charIndex ,
    bool
    correct ) {
        foreach
        (
        var
        entry
        in
        entries )
        {
            // Only the first slot holding that UFO index flies away.
            if
            ( entry .
             ufoIndex ==
             ufoIndex )
            {
                entry .
                FlyAway (
                ufoIndex ,
                charIndex ,
                correct ) ;
                break ; } } }

    void
    OnFailed (
    bool
    eatRadio ) {
        if
        (
        ! eatRadio &&
         gameLogic .
         LimitedTries >
         0 )
        {
            // 벌칙
            for
            (
            var
            i =
            0 ;
            i <
            10 ;
            ++ i )
            {
                // Up to ten random picks are tried; if no picked slot accepts FlyAway, no penalty
                // is queued for this miss.
                var
                idx =
                UnityEngine.Random .
                Range (
                0 ,
                 GameValues .
                 NumVisibleUfos ) ;
                if
                ( entries [
                idx ] .
                FlyAway ( ) )
                { failedNumbers .
                    Add (
                    idx ) ;
                    break ; } } } }

    void
    OnTimeLapse (
    float
    deltaTime ) {
        // Ticks keep coming after game over, so fly-away animations can finish; the pause flag is
        // passed through from GameLogic.
        foreach
        (
        var
        entry
        in
        entries )
        { entry .
            UpdateView (
            deltaTime ,
            gameLogic .
            IsUfosPaused ) ; }
        // The penalty queue runs before the refill, so a slot that just became free goes back to
        // the UFO that was sent away instead of receiving a new item.
        ProcessFailed ( ) ;
        TryRefillUfos ( ) ; }

    void
    TryRefillUfos ( ) {
        // No new items appear after game over, though ticks keep animating the slots.
        if
        ( gameLogic .
         IsGameOver )
        { return ; }
        RefillUfos ( ) ; }

    void
    RefillUfos ( ) {
        for
        (
        var
        i =
        0 ;
        i <
        GameValues .
         NumVisibleUfos &&
         showEntryCount <
         gameLogic .
         NumCharacters ;
        ++ i )
        {
            var
            entry =
            entries [
            i ] ;
            // Only empty slots are filled; e.g. with ShowRadioOrder 3 and 5 characters, slots 0 to
            // 2 get UFOs 0 to 2 and slots 3 and 4 get radios. The loop also stops once the count
            // reaches NumCharacters.
            if
            ( entry .
             State ==
             UfoLineInfo .
             StateValue .
             None )
            {
                if
                ( showEntryCount >=
                 gameLogic .
                 ShowRadioOrder )
                { entry .
                    ShowRadio ( ) ; }
                else
                { entry .
                    ShowUfo (
                    nextUfoIndex ++ ) ; }
                ++ showEntryCount ; } } }

    void
    ProcessFailed ( ) {
        // Handles at most one entry per tick and waits until that slot is empty, so later
        // penalties queue behind it; the UFO returns with its old index rather than a new one.
        if
        ( failedNumbers .
         Count >
         0 )
        {
            var
            idx =
            failedNumbers [
            0 ] ;
            var
            entry =
            entries [
            idx ] ;
            if
            ( entry .
             State ==
             UfoLineInfo .
             StateValue .
             None )
            { failedNumbers .
                RemoveAt (
                0 ) ;
                entry .
                ShowUfo (
                entry .
                ufoIndex ) ; } } }

    void
    OnGameOver ( ) {
        // 벌칙
        if
        ( gameLogic .
         LimitedTries >
         0 &&
         gameLogic .
         TryCountLeft <
         gameLogic .
         NumCharactersLeft )
        {
            // When the game ended for lack of tries, every slot is sent away.
            foreach
            (
            var
            entry
            in
            entries )
            { entry .
                FlyAway ( ) ; } } } }
