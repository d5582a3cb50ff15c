/*
 * Shows a consent page until the player accepts it and remembers the acceptance through
 * PlayerPrefsHandler. Start loads the stored preferences, wires the page's accept, privacy and
 * terms buttons, and hides the page if acceptance is already stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TermsAndCondition : MonoBehaviour
{
	private PlayerPrefsHandler prefs;
	public GameObject termsAndConditionPage;
	// Start is called before the first frame update
	void Start()
	{
		prefs = new PlayerPrefsHandler();
		prefs.RestorePreferences();
		// Moving the page to last sibling draws it above its siblings in the UI.
		termsAndConditionPage.transform.SetAsLastSibling();
		// Buttons are looked up by the child names BG and AcceptButton, PrivacyButton or
		// TermsButton; if a child is renamed, Find returns null and this line throws.
		Button btnAccept = termsAndConditionPage.transform.Find("BG").transform.Find("AcceptButton").GetComponent<Button>();
		btnAccept.onClick.AddListener(ButtonAccept);
		Button btnPrivacy = termsAndConditionPage.transform.Find("BG").transform.Find("PrivacyButton").GetComponent<Button>();
		btnPrivacy.onClick.AddListener(ButtonPrivacy);
		Button btnTerms = termsAndConditionPage.transform.Find("BG").transform.Find("TermsButton").GetComponent<Button>();
		btnTerms.onClick.AddListener(ButtonTerms);
		if (prefs.GetTermsAndCondition())
		{
			termsAndConditionPage.gameObject.SetActive(false);
		}
	}

	public void ButtonTerms()
	{
		Application.OpenURL("http://data.gamestudio.example/policy/tos.html");
	}

	public void ButtonPrivacy()
	{
		Application.OpenURL("http://data.gamestudio.example/policy/privacy.html");
	}

	public void ButtonAccept()
	{
		// Acceptance is stored before the page is hidden, so the next Start hides the page
		// straight away.
		prefs.SetTermsAndCondition(true);
		termsAndConditionPage.gameObject.SetActive(false);
	}
}
