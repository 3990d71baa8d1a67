/*
 * On Start, fills a SpriteText with the text found under index in SaveState.txt, upper-cased if
 * asked, or loads a material from Resources by index and saved language.
 */
using UnityEngine;

public class LocalizedString : MonoBehaviour {
	public StringType stringType = StringType.SpriteText;
	public string index;
	public bool allCaps;

	public enum StringType {
		SpriteText, 
		Material,
	}
	
	void Start () {
		if(stringType == StringType.SpriteText) {
			this.GetComponent<SpriteText>().Text = (allCaps)?SaveState.txt[index].ToUpper():SaveState.txt[index];
		}
		else if(stringType == StringType.Material) {
			this.renderer.materials = new Material[1];
			// Index "title" with language "fr" loads LocalizedMaterials/title_fr, and "en" is used
			// when no language is stored; a missing resource leaves the material null.
			this.renderer.material = Resources.Load("LocalizedMaterials/" + index + "_" + PlayerPrefs.GetString("language", "en"), typeof(Material)) as Material;
		}
	}
}
