/*
 * Places one page of the book menu: Initialize attaches its interactive elements to the book's
 * left or right page anchor and moves the page object to a projection point, while Banish pulls
 * both out of the spread. Settings come from the static bookManager, which BookManager.Start
 * assigns before its first Initialize call. A page with creditsText also localizes and scrolls the
 * credits.
 */
using UnityEngine;

public class BookPage : MonoBehaviour {
    public Transform interactiveElements;
    public static BookManager bookManager;
    public Transform creditsText;
    private bool initializedLocalization;

    public void Initialize(bool isLeftPage, bool isSideOne) {
        if (isLeftPage) {
            interactiveElements.parent = bookManager.leftPageLocation;
            interactiveElements.localPosition = bookManager.leftPagePosition;
            interactiveElements.localEulerAngles = bookManager.leftPageRotation;
            interactiveElements.localScale = bookManager.leftPageLocalScale;
            if (isSideOne) {
                transform.position = bookManager.projectionLeftPageSideOne.position;
            } else {
                transform.position = bookManager.projectionLeftPageSideTwo.position;
            }
        } else {
            interactiveElements.parent = bookManager.rightPageLocation;
            interactiveElements.localPosition = bookManager.rightPagePosition;
            interactiveElements.localEulerAngles = bookManager.rightPageRotation;
            interactiveElements.localScale = bookManager.rightPageLocalScale;
            if (isSideOne) {
                transform.position = bookManager.projectionRightPageSideOne.position;
            } else {
                transform.position = bookManager.projectionRightPageSideTwo.position;
            }
        }
        // The first time only, the credits restart at local y -512 and three English headings are
        // replaced with SaveState.txt entries.
        if (creditsText) {
            if (!initializedLocalization) {
                initializedLocalization = true;
                creditsText.localPosition = new Vector3(0, -512, 0);
                string cText = creditsText.GetComponent<SpriteText>().Text;
                cText = cText.Replace("BRILAVIO team", SaveState.txt["creditsTeam"]);
                cText = cText.Replace("Additional Help", SaveState.txt["creditsHelp"]);
                cText = cText.Replace("Special Thanks To", SaveState.txt["creditsSpecialThanks"]);
                creditsText.GetComponent<SpriteText>().Text = cText;
            }
        }
    }

    void Update() {
        if (creditsText) {
            // Scrolls up 80 world units per second; once local y passes 2500 the text wraps back
            // to -512, the start Initialize uses.
            creditsText.Translate(0, 80 * Time.deltaTime, 0, Space.World);
            if (creditsText.localPosition.y > 2500) {
                creditsText.localPosition = new Vector3(0, -512, 0);
            }
        }
    }

    /// <summary>
    /// Returns the interactive elements to this page and moves the page to a random point on the
    /// diagonal, between 66666 and 133332 on each axis.
    /// </summary>
    public void Banish() {
        interactiveElements.parent = transform;
        interactiveElements.localPosition = Vector3.zero;
        transform.position = Vector3.one * 66666 * Random.Range(1f, 2f);
    }
}
