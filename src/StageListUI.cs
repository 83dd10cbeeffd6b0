/*
 * Scrolling wheel of stage numbers. currentStage is the integer target and currentStagef is the
 * fractional position that is shown. Drag moves currentStagef directly, EndDrag snaps the target
 * to the nearest allowed stage, and Update eases the position toward the target. UpdateView lays
 * out seven text items around the position, shrinking them with distance and blanking numbers
 * outside 1..MaxStage.
 */
using UnityEngine;

using GameConfig;

public class StageListUI : MonoBehaviour {
    public TextControl item1;
    public TextControl item2;
    public Color disableColor;

    [System.NonSerialized]
    public int MaxStage;
    [System.NonSerialized]
    public int EnableStage;

    static readonly int NumVisibleItems = 7;
    /// <summary>
    /// This works out to 3.5 stages visible on each side of the center.
    /// </summary>
    static readonly float VisibleDistance = NumVisibleItems / 2.0f;

    int currentStage = 1;

    System.Collections.Generic.List<TextControl> items;
    float scale1, scale2;
    Color enableColor;
    UnityEngine.Vector3 centerPos;
    UnityEngine.Vector3 deltaPos;
    float currentStagef;
    bool dragging = false;

    /// <summary>
    /// item1 marks the center slot and item2 the next slot, so deltaPos is the offset for one stage
    /// step. Five clones of item1 bring the count to seven.
    /// </summary>
    void Awake() {
        enableColor = item1.color;
        scale1 = item1.transform.localScale.x;
        scale2 = item2.transform.localScale.x;
        centerPos = item1.transform.localPosition;
        deltaPos = item2.transform.localPosition - centerPos;

        items = new System.Collections.Generic.List<TextControl>();
        items.Capacity = NumVisibleItems;
        items.Add(item1);
        items.Add(item2);

        for (int i = 2; i < NumVisibleItems; i++) {
            GameObject go = GameObject.Instantiate(item1.gameObject);
            go.transform.SetParent(item1.transform.parent);
            TextControl tc = go.GetComponent<TextControl>();
            items.Add(tc);
        }

        currentStagef = currentStage;
        UpdateView();
    }


    void UpdateView() {
        // This finds the lowest visible stage. For example, f = 5 gives ceil(1.5) = 2, so stages 2
        // to 8 are shown at d from -3 to 3; f = 5.5 gives stages 2 to 8 at d from -3.5 to 2.5.
        int firstStage = Mathf.CeilToInt(currentStagef - StageListUI.VisibleDistance);
        for (int i = 0; i < NumVisibleItems; i++) {
            int s = firstStage + i;
            float d = s - currentStagef;
            // SmoothStep clamps its input, so the center item (d = 0) gets scale1 and every item
            // with |d| >= 1 gets scale2.
            float f = Mathf.SmoothStep(0.0f, 1.0f, Mathf.Abs(d));

            TextControl tc = items[i];
            tc.transform.localPosition = centerPos + deltaPos * d;
            tc.transform.localScale = UnityEngine.Vector3.one * Mathf.Lerp(scale1, scale2, f);

            // Stages above EnableStage are still shown, but in disableColor.
            if (s > 0 && s <= MaxStage) {
                tc.number = s;
                tc.color = ((s <= EnableStage) ? enableColor : disableColor);
            }
            else {
                tc.text = string.Empty;
            }
        }
    }

    void Update() {
        if (!dragging) {
            float delta = currentStage - currentStagef;
            if (Mathf.Abs(delta) > 0.001f) {
                // Each frame closes 30% of the remaining gap until it is under 0.001. This depends
                // on frame rate.
                currentStagef += delta * 0.3f;
                UpdateView();
            }
        }
    }

    public void Drag(float delta) {
        this.dragging = true;

        int before = this.PositionToInt(this.currentStagef);

        // The pixel delta is turned into stages by dividing by one step's x offset. For example,
        // with deltaPos.x = 100, a 50-pixel drag moves half a stage, opposite to the drag
        // direction.
        this.currentStagef -= (delta / deltaPos.x);
        this.currentStagef = this.LimitStagef(this.currentStagef);

        int next = this.PositionToInt(this.currentStagef);

        // The selection sound plays only when the rounded, clamped stage changes.
        if (before != next) {
            AudioFx.OnSelectionChanged();
        }

        this.UpdateView();
    }

    float LimitStagef(float v) {
        // The upper bound is the lower of EnableStage and MaxStage, so dragging cannot go past the
        // highest playable stage.
        return Mathf.Clamp(v, 1.0f, Mathf.Min(EnableStage, MaxStage));
    }

    int LimitStage(int v) {
        return Mathf.Clamp(v, 1, Mathf.Min(EnableStage, MaxStage));
    }

    int PositionToInt(float f) {
        return LimitStage(Mathf.RoundToInt(f));
    }

    public void EndDrag() {
        this.dragging = false;
        // This only sets the target; Update then eases currentStagef to it.
        this.currentStage = PositionToInt(currentStagef);
    }

    public int CurrentStage {
        get { return this.currentStage; }
        // Setting the value cancels any drag and jumps to the clamped stage without easing.
        set {
            this.dragging = false;
            this.currentStage = LimitStage(value);
            this.currentStagef = this.currentStage;
            UpdateView();
        }
    }
}
