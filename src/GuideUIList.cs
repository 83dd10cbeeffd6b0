/*
 * Builds a queue of guide panels when a stage starts and shows them one at a time. Each click
 * hides the front panel and opens the next, until the queue is empty and the list hides itself.
 * Panels are only queued on stage 1 or when the stage's category differs from the previous
 * stage's. The queue can hold a first-play guide, one panel for the stage's limit type and a radio
 * guide. IsPopupActive reports a non-empty queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuideUIList : MonoBehaviour {
	public GuideUI guideGame;
	public GuideUI guideTriyCount;
	public GuideUI guideTriyCountAndOrder;
	public GuideUI guideTime;
	public GuideUI guideTimeAndOrder;
	public GuideUI guideOrder;
	public GuideUI guideRadio;

	int stage; 
	List<GuideUI> currentList;

	public bool IsPopupActive { get {
			return currentList != null && currentList.Count > 0;
		} }

	void Awake() {
		UIUtil.AddDelegate(gameObject.GetOrAddComponent<EventTrigger>(), EventTriggerType.PointerClick, (BaseEventData e) => {
			ClosePopup();
		});
	}

	public void OnGameStart(GameLogic gameLogic) {
		// Starting the same stage again does nothing, so the guides are not shown a second time.
		if (gameLogic.Stage == stage) {
			return;
		}
		this.stage = gameLogic.Stage;

		var data = GameStages.At(gameLogic.Stage);
		var category = data.Category;
		var prevData = GameStages.At(gameLogic.Stage - 1);
		// Stage 1 always goes on, even if the stage 0 data shares its category.
		if (gameLogic.Stage > 1 && category == prevData.Category) {
			return;
		}
		if (currentList == null) {
			currentList = new List<GuideUI>();
			currentList.Capacity = 2;
		}
		currentList.Clear();

		if (GameData.Instance.PlayCountOf(GameMode.EasyMode) == 0) {
			currentList.Add(guideGame);
		}

		// Branches are tested in order and the first matching prefix wins, so a category queues at
		// most one limit panel.
		if (category.StartsWith("/count/radio")) {
			guideTriyCount.countText.number = data.limitedTries;
			currentList.Add(guideTriyCount);
		} else if (category.StartsWith("/count/order/radio")) {
			guideTriyCountAndOrder.countText.number = data.limitedTries;
			currentList.Add(guideTriyCountAndOrder);
		} else if (category.StartsWith("/time/radio")) {
			guideTime.countText.text = string.Format("{0}s", data.limitedTime);
			currentList.Add(guideTime);
		} else if (category.StartsWith("/time/order/radio")) {
			guideTimeAndOrder.countText.text = string.Format("{0}s", data.limitedTime);
			currentList.Add(guideTimeAndOrder);
		} else if (category.StartsWith("/order/radio")) {
			currentList.Add(guideOrder);
		}

		// showRadioOrder values of 10 or more never queue the radio guide; otherwise it is queued
		// on stage 1 or when the value changes from the previous stage.
		if (data.showRadioOrder < 10 && (gameLogic.Stage == 1 || data.showRadioOrder != prevData.showRadioOrder)) {
			currentList.Add(guideRadio);
		}

		if (currentList.Count == 0) {
			return;
		}

		gameObject.SetActive(true);
		// Only the front panel is activated; ClosePopup moves on through the rest.
		currentList[0].gameObject.SetActive(true);
		return;
	}

	void ClosePopup() {
		if (currentList.Count > 0) {
			currentList[0].gameObject.SetActive(false);
			currentList.RemoveAt(0);
		}
		if (currentList.Count == 0) {
			gameObject.SetActive(false);
		} else {
			currentList[0].gameObject.SetActive(true);
		}
	}
}
