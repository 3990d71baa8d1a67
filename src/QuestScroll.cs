/*
 * Plays the quest-results screen: completed quests are slashed one at a time, their reward crosses
 * fly down into a row of level-progress slots, and each level gained waits on a popup until
 * PopupConfirm is called. Awake reads QuestManager.activeQuests, queues the completed slot indices
 * and starts QuestScrollRoutine, and Start fills the quest texts. InitializeBottomCrosses and
 * LevelUpText draw the progress row and level label, and LevelUp calls them again. Once the queue
 * is empty the routine swaps in the new quests, fades them in, saves, slides the scroll aside and
 * destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestScroll : MonoBehaviour {
	public SpriteText[] questTexts;
	public SpriteText levelUpText;
	public Renderer[] questNews;
	public GameObject smearPrefab;
	public Renderer[] crosses;
	/// <summary>
	/// Copy of crosses in its inspector order, taken in Awake; InitializeBottomCrosses rebuilds
	/// crosses from it so a reordering is never applied on top of an earlier one.
	/// </summary>
	Renderer[] tempCrosses;
	public Renderer[] quest0Crosses;
	public Renderer[] quest1Crosses;
	public Renderer[] quest2Crosses;
	public Transform[] quest0CrossPositions;
	public Transform[] quest1CrossPositions;
	public Transform[] quest2CrossPositions;
	public SpriteText levelUpMessage;
	
	/// <summary>
	/// Slot indices of the quests that were complete when the screen opened; QuestScrollRoutine
	/// drains it.
	/// </summary>
	Queue<int> completedQuests = new Queue<int>();
	List<GameObject> smears = new List<GameObject>();
	bool anyQuestsCompleted;
	bool finished;
	bool translating;
	bool fadeInNewQuests;
	float startTime;
	float lastQuestSlashedTime;
	public AudioClip questSlash;
	public AudioClip daggerDrop;
	public AudioClip levelUp;
	bool confirmed;
	
	void Awake() {
		SaveState.Initialize();
		
		for (int i = 0; i < questTexts.Length; i ++) {
			questTexts[i].SetColor(Color.red);
		}
		
		// Slots are checked in order 0, 1, 2, so completed quests are slashed in slot order.
		if (QuestManager.activeQuests[0] != null && QuestManager.activeQuests[0].completed) {
			completedQuests.Enqueue(0);
		}
		if (QuestManager.activeQuests[1] != null && QuestManager.activeQuests[1].completed) {
			completedQuests.Enqueue(1);
		}
		if (QuestManager.activeQuests[2] != null && QuestManager.activeQuests[2].completed) {
			completedQuests.Enqueue(2);
		}
		if (completedQuests.Count > 0) anyQuestsCompleted = true;
		
		// All quest cross icons are hidden first, then crossReward icons per filled slot are
		// shown, starting from index 0.
		foreach (Renderer quest0Cross in quest0Crosses) {
			quest0Cross.enabled = false;
		}
		
		foreach (Renderer quest1Cross in quest1Crosses) {
			quest1Cross.enabled = false;
		}
		
		foreach (Renderer quest2Cross in quest2Crosses) {
			quest2Cross.enabled = false;
		}
		
		if (QuestManager.activeQuests[0] != null) {
			for (int i = 0; i < QuestManager.activeQuests[0].crossReward; i ++) {
				quest0Crosses[i].enabled = true;
			}
		}
		
		if (QuestManager.activeQuests[1] != null) {
			for (int i = 0; i < QuestManager.activeQuests[1].crossReward; i ++) {
				quest1Crosses[i].enabled = true;
			}
		}
		
		if (QuestManager.activeQuests[2] != null) {
			for (int i = 0; i < QuestManager.activeQuests[2].crossReward; i ++) {
				quest2Crosses[i].enabled = true;
			}
		}
		
		// Must be taken before the first InitializeBottomCrosses call, which may replace crosses
		// with a reordered array.
		tempCrosses = crosses.Clone() as Renderer[];
		
		InitializeBottomCrosses();
		
		levelUpMessage.transform.parent.gameObject.SetActiveRecursively(false);
		
		SaveState.SaveQuestSaveStrings();
		
		StartCoroutine(QuestScrollRoutine());
	}
	
	void Start() {
		// Each quest line is its name followed by its completion amount, wrapped at 35 characters;
		// an empty slot shows an empty string.
		questTexts[0].Text = LoadScreen.WordWrap(QuestManager.activeQuests[0] == null ? "" : QuestManager.activeQuests[0].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[0].questId), 35);
		questTexts[0].SetLineSpacing(0.8f);
		questTexts[1].Text = LoadScreen.WordWrap(QuestManager.activeQuests[1] == null ? "" : QuestManager.activeQuests[1].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[1].questId), 35);
		questTexts[1].SetLineSpacing(0.8f);
		questTexts[2].Text = LoadScreen.WordWrap(QuestManager.activeQuests[2] == null ? "" : QuestManager.activeQuests[2].questName + QuestManager.QuestCompletionAmount(QuestManager.activeQuests[2].questId), 35);
		questTexts[2].SetLineSpacing(0.8f);
		
		LevelUpText();
	}
	
	IEnumerator QuestScrollRoutine() {
		yield return new WaitForSeconds(1f);
		while (completedQuests.Count > 0) {
			int quest = completedQuests.Dequeue();
			
			// smear
			GameObject temp = Instantiate(smearPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			// The smear is parented to the slashed quest text, so the local offset, 75-degree tilt
			// and scale place it over that line.
			temp.transform.parent = questTexts[quest].transform;
			temp.transform.localPosition = new Vector3(-0.0004806553f, -0.005122408f, -0.06f);
			temp.transform.localEulerAngles = new Vector3(0, 0, 75f);
			temp.transform.localScale = new Vector3(0.0003f, 0.0007f, 0.0007f);
			smears.Add(temp);
			
			audio.PlayOneShot(questSlash);
			questTexts[quest].SetColor(Color.black);
			
			yield return new WaitForSeconds(0.2f);
			// crossReward is decremented before it is used as the index, so icons leave from the
			// highest index down and the quest's reward is zero when the loop ends; a reward of 3
			// sends icons 2, 1, then 0.
			while (QuestManager.activeQuests[quest].crossReward > 0) {
				QuestManager.activeQuests[quest].crossReward --;
				int index = QuestManager.activeQuests[quest].crossReward;
				
				// crosses
				if (quest == 0) {
					// The target is the first unfilled slot, since InitializeBottomCrosses whitens
					// every slot below CrossesForCurrentLevel. After the flight the icon goes back
					// to its resting transform and is hidden, ready for the next quest shown in
					// this slot.
					yield return StartCoroutine(CrossFly(quest0Crosses[index].transform, crosses[QuestManager.CrossesForCurrentLevel].transform));
					quest0Crosses[index].transform.position = quest0CrossPositions[index].position;
					quest0Crosses[index].transform.rotation = quest0CrossPositions[index].rotation;
					quest0Crosses[index].enabled = false;
				}
				
				if (quest == 1) {
					yield return StartCoroutine(CrossFly(quest1Crosses[index].transform, crosses[QuestManager.CrossesForCurrentLevel].transform));
					quest1Crosses[index].transform.position = quest1CrossPositions[index].position;
					quest1Crosses[index].transform.rotation = quest1CrossPositions[index].rotation;
					quest1Crosses[index].enabled = false;
				}
				
				if (quest == 2) {
					yield return StartCoroutine(CrossFly(quest2Crosses[index].transform, crosses[QuestManager.CrossesForCurrentLevel].transform));
					quest2Crosses[index].transform.position = quest2CrossPositions[index].position;
					quest2Crosses[index].transform.rotation = quest2CrossPositions[index].rotation;
					quest2Crosses[index].enabled = false;
				}
				
				// Marks the slot as filled before the collected count is incremented.
				crosses[QuestManager.CrossesForCurrentLevel].material.color = Color.white;
				
				// The level is read before and after SaveState.CrossesCollected is incremented; a
				// different value afterwards counts as a level-up, and that popup must be
				// confirmed before the next cross flies.
				int lastLevel = QuestManager.CurrentPlayerLevel;
				
				SaveState.CrossesCollected ++;
				
				if (lastLevel != QuestManager.CurrentPlayerLevel) {
					yield return StartCoroutine(LevelUp());
				}
			}
		}
		
		yield return new WaitForSeconds(1);
		
		foreach (GameObject smear in smears) {
			Destroy(smear);
		}
		
		// Ids of the quests shown before the update, with -1 for an empty slot, used to mark which
		// quests in the refreshed list are new.
		int[] previousQuestIds = new int[3];
		for (int i = 0; i < 3; i ++) {
			previousQuestIds[i] = QuestManager.activeQuests[i] == null ? -1 : QuestManager.activeQuests[i].questId;
		}
		
		QuestManager.UpdateActiveQuests();
		fadeInNewQuests = true;
		lastQuestSlashedTime = Time.time;
		
		for (int i = 0; i < 3; i ++) {
			QuestManager.Quest q = QuestManager.activeQuests[i];
			questTexts[i].Text = LoadScreen.WordWrap(q == null ? "" : q.questName + QuestManager.QuestCompletionAmount(q.questId), 35);
			questTexts[i].SetLineSpacing(0.8f);
			// New texts start as transparent red so the fade below can bring them in.
			questTexts[i].SetColor(new Color(1,0,0,0));
			int id = q.questId;
			// The "new" marker shows only when this quest id was in none of the three previous
			// slots.
			questNews[i].enabled = id != previousQuestIds[0] && id != previousQuestIds[1] && id != previousQuestIds[2];
			
			// Picks the icon set for slot i and shows crossReward icons for the new quest.
			Renderer[] questCrosses = i == 0 ? quest0Crosses : i == 1 ? quest1Crosses : quest2Crosses;
			for (int j = 0; j < q.crossReward; j ++) {
				questCrosses[j].enabled = true;
			}
		}
		
		lastQuestSlashedTime = Time.time;
		// Color.Lerp clamps its factor, so all texts reach full red about one second after
		// lastQuestSlashedTime, and the loop ends once the first text's alpha is exactly 1.
		while (questTexts[0].color.a != 1f) {
			foreach (SpriteText text in questTexts) {
				text.SetColor(Color.Lerp(new Color(1,0,0,0), Color.red, Time.time - lastQuestSlashedTime));
			}
			yield return 0;
		}
		
		// Saved again now that the active quest list has been replaced.
		SaveState.SaveQuestSaveStrings();
		
		yield return new WaitForSeconds(1.5f);
		
		// Moves the scroll along world x at 3 units per second until it is more than 5 units from
		// its parent, then destroys it.
		while (Vector3.Distance(transform.position, transform.parent.position) <= 5) {
			transform.Translate(3 * Time.deltaTime, 0, 0, Space.World);
			yield return 0;
		}
		
		Destroy(gameObject);
		yield return 0;
	}
	
	/// <summary>
	/// Each frame the cross moves a growing fraction of its remaining distance to the target, so it
	/// eases out. The fraction stops at 0.5, about a third of a second at speed 1.5, so the cross
	/// need not land exactly on the target.
	/// </summary>
	IEnumerator CrossFly(Transform cross, Transform target) {
		audio.PlayOneShot(daggerDrop);
		float lerp = 0;
		float speed = 1.5f;
		while (lerp < 0.5f) {
			lerp += Time.deltaTime * speed;
			cross.transform.position = Vector3.Lerp(cross.position, target.position, lerp);
			cross.transform.rotation = Quaternion.Lerp(cross.rotation, target.rotation, lerp);
			yield return 0;
		}
		yield return 0;
	}
	
	IEnumerator LevelUp() {
		audio.PlayOneShot(levelUp);
		confirmed = false;
		levelUpMessage.transform.parent.gameObject.SetActiveRecursively(true);
		int playerLevel = QuestManager.CurrentPlayerLevel;
		int reward = 0;
		int gemReward = 0;
		// The level has already risen here, so the reward comes from the level just left (index
		// level - 2); if the level is now 1, the last entry of playerLevels is used.
		int levelIndex = QuestManager.CurrentPlayerLevel == 1 ? QuestManager.playerLevels.Count - 1 : QuestManager.CurrentPlayerLevel - 2;
		// Rewards double with each SaveState.LevelLoop: a loop of 1 gives the base amount, a loop
		// of 3 gives four times it.
		reward = QuestManager.playerLevels[levelIndex].reward * Mathf.FloorToInt(Mathf.Pow(2, SaveState.LevelLoop - 1));
		gemReward = QuestManager.playerLevels[levelIndex].gemReward * Mathf.FloorToInt(Mathf.Pow(2, SaveState.LevelLoop - 1));
		// In the localized strings "#" becomes the new level or the gold amount, and "{gemReward}"
		// becomes the gem amount.
		string temp = SaveState.txt["levelUp"].Replace("#", playerLevel.ToString()) + QuestManager.NewGamePluses + ": " + QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].title;
		temp += "!\n\n" + SaveState.txt["recieveGold"].Replace("#", reward.ToString()).Replace("{gemReward}", gemReward.ToString());
		levelUpMessage.Text = temp;
		levelUpMessage.SetLineSpacing(0.8f);
		SaveState.Gold += reward;
		SaveState.Gems += gemReward;
		
		// Redraws the progress row for the new level's requirement while the popup is up.
		InitializeBottomCrosses();
		LevelUpText();
		
		while (!confirmed) yield return 0;
		levelUpMessage.transform.parent.gameObject.SetActiveRecursively(false);
		yield return 0;
	}
	
	public void PopupConfirm() {
		confirmed = true;
	}
	
	public void PressButton() {
		translating = true;
	}
	
	public void LevelUpText() {
		// Past the last entry of playerLevels the label shows a fixed completion message instead
		// of a level title.
		if (QuestManager.playerLevels.Count >= QuestManager.CurrentPlayerLevel) {
			string text = SaveState.txt["level"].ToUpper() + " " + QuestManager.CurrentPlayerLevel.ToString() + QuestManager.NewGamePlusesCombat + ": " + QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].title + "\n";
			levelUpText.Text = text;
		}
		else {
			levelUpText.Text = "YOU BEAT THE GAME WOW!!!";
		}
		levelUpText.SetLineSpacing(1.2f);
	}
	
	public void InitializeBottomCrosses() {
		// Hides every slot in the current order so none stays lit when the requirement shrinks.
		foreach (Renderer cross in crosses) {
			cross.enabled = false;
		}
		
		crosses = tempCrosses.Clone() as Renderer[];
		
		// The row holds 30 renderers; an even requirement rotates them so filling starts at the
		// eighth, giving the order 7..29 then 0..6.
		if (QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].crossRequirement % 2 == 0) {
			List<Renderer> tempRenderers = new List<Renderer>(30);
			for (int i = 7; i < 30; i ++) {
				tempRenderers.Add(crosses[i]);
			}
			
			for (int i = 0; i < 7; i ++) {
				tempRenderers.Add(crosses[i]);
			}
			
			crosses = new Renderer[30];
			for (int i = 0; i < 30; i ++) {
				crosses[i] = tempRenderers[i];
			}
		}
		
		// Shows as many grey slots as the level requires, then whitens the collected ones; a
		// requirement of 4 with 2 collected shows original renderers 7 to 10, the first two white.
		for (int i = 0; i < QuestManager.playerLevels[QuestManager.CurrentPlayerLevel - 1].crossRequirement; i ++) {
			crosses[i].material.color = new Color(0.3f, 0.3f, 0.3f, 1f);
			crosses[i].enabled = true;
		}
		
		for (int i = 0; i < QuestManager.CrossesForCurrentLevel; i ++) {
			crosses[i].material.color = Color.white;
		}
	}
}
