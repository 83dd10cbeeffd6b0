/*
 * Shows the queue of characters waiting on the ground and the single character in flight.
 * OnGameStart clones the ground template until there is one per character, lines them up and walks
 * them in. Fire swaps the front character for the flying one; a capture then advances the queue,
 * while a landing walks the same character back and reports a failed try. The ground list only
 * grows, and positions are computed from GameLogic's current index.
 */
using
UnityEngine
;
using
System .
Collections .
Generic
;

public class
PlayCharacters :
MonoBehaviour {
    static readonly
    float
    GroundCharSpeed =
    5 ;
    static readonly
    float
    GroundCharSpacing =
    1 ;

    public
    FlyingCharacter
    flyingChar ;
    public
    CharControl
    groundChar ;
    public
    Transform
    firePoint ;
    GameLogic
    gameLogic ;
    /// <summary>
    /// Cache of loaded sprites indexed by id: one slot for id 0 plus one per character type.
    /// </summary>
    readonly
    Sprite [ ]
    sprites =
    new
    Sprite [
    GameValues .
    NumCharTypes +
     1 ] ;
    List < CharControl >
    groundChars ;
    Vector3
    groundCharPos ;
    Vector3
    outCharPos ;

    Sprite
    SpriteOf (
    int
    id ) {
        // Ids above zero wrap into 1..NumCharTypes, e.g. 7 becomes (6 % 6) + 1 = 1, so ids repeat
        // in cycles of six; zero stays zero. A failed load is not cached and is tried again on the
        // next call.
        if
        ( id >
         0 )
        { id =
            ( id -
             1 ) %
             GameValues .
             NumCharTypes +
             1 ; }
        if
        ( id <
         0 ||
         id >=
         sprites .
         Length )
        { return
        null ; }
        var
        sprite =
        sprites [
        id ] ;
        if
        ( ! sprite )
        {
            sprite =
            Resources .
            Load <
            Sprite > (
            $"characters/c{id:00}" ) ;
            sprites [
            id ] =
            sprite ; }
        return
        sprite ; }

    void
    Awake ( ) {
        groundCharPos =
        groundChar .
        transform .
        localPosition ;
        // Characters enter from a point 7 units left of the front slot.
        outCharPos =
        groundCharPos +
         7 *
         Vector3 .
         left ;
        groundChars =
        new
        List < CharControl > ( ) ;
        groundChars .
        Capacity =
        16 ;
        // The scene's template is also the first queued character.
        groundChars .
        Add (
        groundChar ) ;

        flyingChar .
        onGround +=
        OnFlyingCharGround ; }

    CharControl
    CurrentChar {
        get {
            var
            i =
            gameLogic .
            CurrentCharIndex ;
            if
            ( i >=
             0 &&
             i <
             groundChars .
             Count )
            { return
            groundChars [
            i ] ; } return
            null ; } }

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
        onTimeLapse +=
        OnTimeLapse ;

        flyingChar .
        gameObject .
        SetActive (
        false ) ;
        while
        ( groundChars .
         Count <
         gameLogic .
         NumCharacters )
        {
            var
            newChar =
            Instantiate (
            groundChar .
            gameObject ) ;
            newChar .
            transform .
            SetParent (
            groundChar .
            transform .
            parent ) ;
            newChar .
            transform .
            localScale =
            groundChar .
            transform .
            localScale ;
            groundChars .
            Add (
            newChar .
            GetComponent <
            CharControl > ( ) ) ; }

        for
        (
        var
        i =
        0 ;
        i <
        groundChars .
         Count ;
        ++ i )
        {
            var
            gch =
            groundChars [
            i ] ;
            if
            ( i <
             gameLogic .
             NumCharacters )
            {
                // Each character starts further left by its queue position, and UpdateCharPos then
                // moves all of them to their slots. Sprite ids start at 1 to match Fire, which
                // uses CurrentCharIndex + 1.
                gch .
                transform .
                localPosition =
                outCharPos +
                 Vector3 .
                 left *
                 ( GroundCharSpacing *
                 i ) ;
                gch .
                SetImage (
                SpriteOf (
                i +
                 1 ) ) ;
                gch .
                SetVisible (
                true ) ;
                // All but the front character keep a jump loop running; StopJump ends it when a
                // character reaches the front.
                if
                ( i !=
                 0 )
                { gch .
                    JumpLoop (
                    1.2f ,
                     0.5f ,
                     0.5f ,
                     false ) ; } } else
            { gch .
                SetVisible (
                false ) ; } }

        UpdateCharPos ( ) ; }

    void
    UpdateCharPos ( ) {
        for
        (
        var
        i =
        0 ;
        i <
        gameLogic .
        NumCharacters ;
        ++ i )
        {
            var
            gch =
            groundChars [
            i ] ;
            var
            idx =
            i -
             gameLogic .
             CurrentCharIndex ;
            // Characters before the current index have been captured and stay hidden.
            if
            ( idx <
             0 )
            {
                gch .
                SetVisible (
                false ) ; continue ; }
            var
            targetPos =
            groundCharPos ;
            if
            ( idx >
             0 )
            {
                // Waiting characters leave one empty slot after the front: with spacing 1, idx 1
                // goes 2 units left and idx 2 goes 3 units left.
                targetPos +=
                ( idx +
                 1 ) *
                 GroundCharSpacing *
                 Vector3 .
                 left ; }

            gch .
            MoveTo (
            targetPos ,
            GroundCharSpeed ) ;

            if
            ( idx ==
             0 )
            { gch .
                StopJump ( ) ; } } }


    void
    OnTimeLapse (
    float
    deltaTime ) {
        // Every character up to NumCharacters is updated, hidden ones included.
        for
        (
        var
        i =
        0 ;
        i <
        gameLogic .
        NumCharacters ;
        ++ i )
        {
            var
            gch =
            groundChars [
            i ] ;
            gch .
            UpdateView (
            deltaTime ) ; } }

    public
    void
    Fire (
    Vector2
    v ) {
        // The front ground character is hidden and the flying one takes the same sprite, so that
        // character appears to launch from firePoint.
        if ( CurrentChar )
         CurrentChar .
         SetVisible (
         false ) ;
        flyingChar .
        SetImage (
        SpriteOf (
        gameLogic .
        CurrentCharIndex +
         1 ) ) ;
        flyingChar .
        gameObject .
        SetActive (
        true ) ;
        flyingChar .
        Fire (
        firePoint .
        position ,
         v ) ; }

    void
    OnFlyingCharGround ( ) {
        flyingChar .
        gameObject .
        SetActive (
        false ) ;
        if
        ( CurrentChar )
        {
            // A missed shot puts the same character back at the landing x, keeping its ground y,
            // and walks it to the front slot. OnTryFailed comes last; it clears the flying flag
            // and may end the game.
            var
            p =
            CurrentChar .
            transform .
            localPosition ;
            p .
            x =
            flyingChar .
            transform .
            localPosition .
            x ;
            CurrentChar .
            transform .
            localPosition =
            p ;
            CurrentChar .
            SetVisible (
            true ) ;
            CurrentChar .
            MoveTo (
            groundCharPos ,
            GroundCharSpeed ) ; }
        gameLogic .
        OnTryFailed ( ) ; }

    void
    OnCaptured (
    int
    ufoIndex ,
    int
    charIndex ,
    bool
    correct ) {
        flyingChar .
        gameObject .
        SetActive (
        false ) ;
        // GameLogic advances its index before raising onCaptured, so after a correct capture the
        // next character walks to the front; after a wrong one the index stays and the queue does
        // not advance.
        UpdateCharPos ( ) ; } }
