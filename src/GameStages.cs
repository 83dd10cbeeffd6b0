/*
 * Turns a stage number into a StageSetting that gives its character count and limits. At clamps
 * the stage into 1..GameValues.MaxStage and picks one of four builders by range. Each builder
 * splits the stage's offset into blocks of ten. The tens digit adds two characters per block,
 * position mod 3 adds 0-2, and positions 0-2, 3-5, 6-8 and 9 choose the limit mix.
 */
using UnityEngine;

// Stage types definition
public class GameStages {
	public static StageSetting At(int stage) {
		// A stage of 0 or below is treated as stage 1.
		stage = Mathf.Clamp(stage, 1, GameValues.MaxStage);
		if (stage <= 30) {
			return At30(stage);
		} else if (stage <= 50) {
			return At50(stage);
		} else if (stage <= 90) {
			return At90(stage);
		} else {
			return At100(stage);
		}
	}

	// 1-30
	static StageSetting At30 (int stage) {
		var setting = new StageSetting();
		int s = stage - 1;
		int levelCount = s / 10;
		int levelGroupIndex = s % 10;
		int choicesIndex = levelGroupIndex / 3;
		int questionIndex = levelGroupIndex % 3;
		setting.numCharacters = 2 + questionIndex + levelCount * 2;
		// Only position 9 gets this extra character. For stage 10, s=9, so 2+0+0+1=3 characters,
		// and choicesIndex 3 gives 3*9+1=28 time with ordered play.
		if (levelGroupIndex == 9) setting.numCharacters ++;
		if (choicesIndex == 0) { // tries limited
			setting.limitedTries = setting.numCharacters + 8;
		} else {
			setting.limitedTries = 0;
		}
		if (choicesIndex == 1 || choicesIndex == 3) { // time limited
			setting.limitedTime = setting.numCharacters * 9 + 1;
		} else {
			setting.limitedTime = 0f;
		}
		setting.limitedOrder = choicesIndex == 2 || choicesIndex == 3;
		setting.showRadioOrder = 9999;
		return setting;
	}
	// 31-50
	static StageSetting At50 (int stage) {
		var setting = new StageSetting();
		int s = stage - 31;
		int levelCount = s / 10;
		int levelGroupIndex = s % 10;
		int choicesIndex = levelGroupIndex / 3;
		int questionIndex = levelGroupIndex % 3;
		// Stage 45: s=14, levelCount 1, position 4, so 6+1+2=9 characters, and choicesIndex 1
		// gives time 82 with no tries limit.
		setting.numCharacters = 6 + questionIndex + levelCount * 2;
		if (levelGroupIndex == 9) setting.numCharacters ++;
		if (choicesIndex == 0) { // tries limited
			setting.limitedTries = setting.numCharacters + 6;
		} else {
			setting.limitedTries = 0;
		}
		if (choicesIndex == 1 || choicesIndex == 3) { // time limited
			setting.limitedTime = setting.numCharacters * 9 + 1;
		} else {
			setting.limitedTime = 0f;
		}
		setting.limitedOrder = choicesIndex == 2 || choicesIndex == 3;
		setting.showRadioOrder = 5;
		return setting;
	}
	// 51-90
	static StageSetting At90 (int stage) {
		var setting = new StageSetting();
		int s = stage - 51;
		int levelCount = s / 10;
		int levelGroupIndex = s % 10;
		int choicesIndex = levelGroupIndex / 3;
		int questionIndex = levelGroupIndex % 3;
		setting.numCharacters = 2 + questionIndex + levelCount * 2;
		if (levelGroupIndex == 9) setting.numCharacters ++;
		// Here the ordered stages (choicesIndex 2) also get a tries limit.
		if (choicesIndex == 0 || choicesIndex == 2) { // Tries limited
			setting.limitedTries = setting.numCharacters + 8;
		} else {
			setting.limitedTries = 0;
		}
		if (choicesIndex == 1 || choicesIndex == 3) { // Time limited
			setting.limitedTime = setting.numCharacters * 9;
		} else {
			setting.limitedTime = 0f;
		}
		setting.limitedOrder = choicesIndex == 2 || choicesIndex == 3;
		setting.showRadioOrder = 0;
		return setting;
	}
	// 91-100
	static StageSetting At100 (int stage) {
		var setting = new StageSetting();
		int s = stage - 91;
		int levelCount = s / 10;
		int levelGroupIndex = s % 10;
		int choicesIndex = levelGroupIndex / 3;
		int questionIndex = levelGroupIndex % 3;
		// Stage 95: s=4, so 11 characters and time 11*4=44.
		setting.numCharacters = 10 + questionIndex + levelCount * 2;
		if (levelGroupIndex == 9) setting.numCharacters ++;
		if (choicesIndex == 0 || choicesIndex == 2) {
			setting.limitedTries = setting.numCharacters + 3;
		} else {
			setting.limitedTries = 0;
		}
		if (choicesIndex == 1 || choicesIndex == 3) {
			setting.limitedTime = setting.numCharacters * 4;
		} else {
			setting.limitedTime = 0f;
		}
		setting.limitedOrder = choicesIndex == 2 || choicesIndex == 3;
		setting.showRadioOrder = 0;
		return setting;
	}
}
