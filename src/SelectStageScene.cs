/*
 * Stage-select scene. Drag events on the main canvas are forwarded to the stage list, the list is
 * set up from the game values and cleared progress, and the chosen stage is stored before the play
 * scene loads. Escape goes back to the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using GameDataStructures;
using GameConfig;

public class SelectStageScene : SceneScript {
    public static readonly string sceneName = "SelectStage";
    public static void Load(SceneScript prevScene) {
        LoadingScene.LoadLevel(prevScene.popupCanvas, SelectStageScene.sceneName);
    }

    public StageListUI stageListUi;

    protected override void Awake() {
        base.Awake();

        // The drag handlers sit on the whole main canvas, so a drag anywhere scrolls the list.
        EventTrigger trigger = MeshRendererUtil.GetOrAddComponent<EventTrigger>(mainCanvas.gameObject);
        UIUtil.AddDelegate(trigger, EventTriggerType.Drag, this.OnDrag);
        UIUtil.AddDelegate(trigger, EventTriggerType.EndDrag, this.OnEndDrag);
    }

    protected override void Start() {
        base.Start();
        AnalyticsUtil.OnStartScene("SelectStage");

        stageListUi.MaxStage = GameValues.MaxStage;
        // Stages up to one past the last cleared stage are playable. For example, with 4 stages
        // cleared, stage 5 is the highest playable stage.
        stageListUi.EnableStage = LevelPlayData.ClearedStage + 1;
        // MaxStage and EnableStage must be set first: the setter clamps this value to
        // min(EnableStage, MaxStage) and jumps to the furthest playable stage.
        stageListUi.CurrentStage = stageListUi.MaxStage;
    }

    protected override void Update() {
        base.Update();
    }

    /// <summary>
    /// Back button, Escape key
    /// </summary>
    public override void OnEscapeKey() {
        MainScene.Load(this);
    }

    public void OnStartGame() {
        LevelPlayData.CurrentStage = stageListUi.CurrentStage;
        PlayScene.Load(this);
    }

    void OnDrag(BaseEventData ed) {
        // The cast assumes a pointer event, which EventTrigger sends for Drag.
        PointerEventData ped = (PointerEventData)ed;
        this.stageListUi.Drag(ped.delta.x);
    }

    void OnEndDrag(BaseEventData ed) {
        this.stageListUi.EndDrag();
    }
}
