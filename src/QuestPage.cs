using UnityEngine;

public class QuestPage : MonoBehaviour {
	public SpriteText[] questTexts;
	public int wrapWidth = 30;
	
	void Start() {
		SaveState.Initialize();
	}
	
	// The page lists the quests active while it is viewed: the quest scroll replaces finished ones.
	void Update() {
		Reset();
	}
	
	public void Reset() {
		for (int i = 0; i < questTexts.Length; i++) {
			QuestManager.Quest q = QuestManager.activeQuests[i];
			questTexts[i].Text = q == null ? string.Empty : LoadScreen.WordWrap(q.questName + QuestManager.QuestCompletionAmount(q.questId), wrapWidth);
		}
	}
}
