/*
 * Sets the Text on this GameObject once, in Awake, to the string LocalizationManager returns for
 * StringID. Literal "\n" sequences become real line breaks, and caseType then picks the letter
 * case.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Threading;

public class SetLocalizedText : MonoBehaviour
{
 	
	public string StringID;
    public CASE_TYPE caseType = CASE_TYPE.UPPER_FIRST;
	private int lastLang;
	
	void Awake()
	{
	LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
    LocalizeText();
    }
    
    void LocalizeText()
	{
        // UPPER_FIRST lowercases the text and title-cases it with the current thread's culture, so
        // "HELLO world" becomes "Hello World". Any case type other than the three handled here
        // leaves the text's case as it is.
        if (caseType == CASE_TYPE.UPPER_FIRST)
            GetComponent<Text>().text = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower());
        else if (caseType == CASE_TYPE.UPPER)
            GetComponent<Text>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToUpper();
        else if (caseType == CASE_TYPE.LOWER)
            GetComponent<Text>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower();
        else
            GetComponent<Text>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n");

    }
}
