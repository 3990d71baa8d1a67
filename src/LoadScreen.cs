using UnityEngine;
using System.Collections;
using System.Text;

public class LoadScreen : MonoBehaviour {
	public static string sceneToLoad;
	
	IEnumerator Start() {
		// One frame so the load screen is shown before the next scene is built.
		yield return null;
		Application.LoadLevel(sceneToLoad);
	}
	
	// Breaks lines at spaces so each holds at most width characters where the words allow.
	public static string WordWrap(string text, int width) {
		StringBuilder result = new StringBuilder();
		string[] paragraphs = text.Split('\n');
		for (int p = 0; p < paragraphs.Length; p++) {
			if (p > 0) {
				result.Append('\n');
			}
			int lineLength = 0;
			foreach (string word in paragraphs[p].Split(' ')) {
				if (word.Length == 0) {
					continue;
				}
				if (lineLength > 0 && lineLength + 1 + word.Length > width) {
					result.Append('\n');
					lineLength = 0;
				} else if (lineLength > 0) {
					result.Append(' ');
					lineLength++;
				}
				result.Append(word);
				lineLength += word.Length;
			}
		}
		return result.ToString();
	}
}
