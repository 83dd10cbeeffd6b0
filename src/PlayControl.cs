/*
 * Scene controller for play: on activation it builds a fresh GameResult and GameLogic, hands the
 * logic to the view, input, character, UFO and UI components, and steps it on each unpaused frame.
 * It also acts as the input context, turning a release into a shot. After game over it records the
 * result and hands control back to the scene.
 */
using
UnityEngine
;

public class
PlayControl :
GameSceneControl ,
InputControlContext {
    public
    InputControl
    inputControl ;
    public
    PhysicsSettingForPlay
    physicsSetting ;

    GameResult
    result ;
    GameLogic
    gameLogic ;

    PlayUI
    playUI ;
    PlayView
    playView ;
    PlayCharacters
    playCharacters ;
    PlayUfos
    playUfos ;

    float
    gameOverTime ;

    Vector2
    InputControlContext .
    GetGravity ( ) {
        // Uses the flying character's gravity scale so the predicted line bends like the real
        // flight.
        return
        Physics2D .
        gravity *
        playCharacters .
        flyingChar .
        GetGravityScale ( ) ; }

    void
    InputControlContext .
    OnInput (
    Vector2
    v ) {
        // OnFire comes first so HasFlyingChar blocks further input before the character is
        // launched.
        gameLogic .
        OnFire ( ) ;

        playCharacters .
        Fire ( v ) ;

        AudioFx .
        OnAttack ( ) ; }

    void
    Awake ( ) {
        playUI =
        GetComponent <
        PlayUI > ( ) ;
        playView =
        GetComponent <
        PlayView > ( ) ;
        playCharacters =
        GetComponent <
        PlayCharacters > ( ) ;
        playUfos =
        GetComponent <
        PlayUfos > ( ) ;

        // Registers itself so InputControl can ask for gravity and report shots.
        inputControl .
        context =
        this ; }

    public
    override
    void
    OnActiveScene ( ) {
        base .
        OnActiveScene ( ) ;
        if
        ( IsActiveScene )
        { OnStartGame ( ) ; } else
        { playView .
            OnGameEnded ( ) ; } }

    void
    OnStartGame ( ) {
        result =
        new
        GameResult ( ) ;
        gameLogic =
        new
        GameLogic (
        playView .
        FindWorldHeight ( ) ,
        physicsSetting .
        Setting ,
        LevelPlayData .
        CurrentStage ) ;
        // Subscribed before the components receive the logic, so this handler runs ahead of
        // theirs.
        gameLogic .
        onGameOver +=
        OnGameOver ;

        playView .
        OnGameStart (
        gameLogic ) ;
        inputControl .
        OnGameStart (
        gameLogic ) ;
        playCharacters .
        OnGameStart (
        gameLogic ) ;
        playUfos .
        OnGameStart (
        gameLogic ) ;
        playUI .
        OnGameStart (
        gameLogic ) ;

        UpdateBgmSpeed ( ) ; }

    void
    OnChangeStage ( ) {
        UpdateBgmSpeed ( ) ; }

    void
    UpdateBgmSpeed ( ) {
         }

    void
    OnGameOver ( ) {
        AudioFx .
        OnGameOver ( ) ;

        gameOverTime =
        0 ;

        // A run counts as cleared only when no characters are left.
        result .
        Succeeded =
        gameLogic .
        NumCharactersLeft ==
         0 ;
        result .
        Stage =
        gameLogic .
        Stage ;
        GameData .
        Instance .
        OnGameOver (
        result ) ; }

    void
    Update ( ) {
        // Pausing skips the logic update, which also freezes the time limit and the UFO pause
        // timer.
        if
        ( gameLogic !=
         null &&
         ! playUI .
         IsPaused )
        {
            var
            deltaTime =
            Time .
            deltaTime ;
            gameLogic .
            Update (
            deltaTime ) ;
            playView .
            UpdateView (
            deltaTime ) ;
            if
            ( gameLogic .
             IsGameOver )
            {
                gameOverTime +=
                deltaTime ;
                // After game over the logic keeps ticking for at least a second and until the view
                // and UFO animations finish; dropping the reference then stops further updates, so
                // the scene is told only once.
                if
                ( gameOverTime >
                 1f &&
                 playView .
                 IsAnimationEnded &&
                 playUfos .
                 IsAnimationEnded )
                {
                    gameLogic =
                    null ;
                    playScene .
                    OnGameOver ( ) ; } } } } }
