/*
 * Checks an email address against a remote service and, for backers, tries to register an
 * activation. TestUser validates the address and starts CheckUser, which posts a check request.
 * Any reply that is neither an error nor "0" marks subscribed. A backer with fewer than two
 * activations triggers an activate request, and loginIsOk becomes true only if the activation
 * count returned afterward is higher.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.Analytics;

public class LoginBacker : MonoBehaviour {

	public bool subscribed = false;
	public bool loginIsOk = false;
	public string URL = "https://service.example/php/ABLService.php";
	private string hash = "YOUR_FORM_HASH";
	// Use this for initialization
	void Start () {
	
	}

	public Coroutine TestUser (InputField input, string lang)
	{
		if (input.text.Length>0 && IsValidEmail(input.text)) {
			return StartCoroutine(CheckUser (input.text, lang));
		}
		else{
			Debug.Log("input empty or mail invalid");
			return null;
		}
	}


	IEnumerator CheckUser (string mail, string lang)
	{
		WWWForm form = new WWWForm();
		form.AddField("ablform_hash",hash);
		form.AddField("ablform_type","check");
		form.AddField("ablform_mail",mail);
		form.AddField("ablform_lang",GameController.current.lang == Lang.FR ?"FR":"EN");

		WWW w = new WWW(URL,form);
		yield return w;
		// A body of "0" is handled the same way as a network error.
		if(!string.IsNullOrEmpty(w.error) || w.text=="0"){
			Debug.Log("problem with check");
		}
		else{
			subscribed = true;
			var dict = MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
			bool isBacker 		= uint.Parse((string)dict["IS_BACKER"])==1;
			uint activations 	= uint.Parse((string)dict["ACTIVATIONS"]);
			UnityEngine.Analytics.Analytics.SetUserId (mail);
			Debug.Log(isBacker+""+activations);
			// Activation counts of 0 or 1 qualify. With 1, a reply of 2 sets loginIsOk, while a
			// reply still at 1 leaves it false.
			if(isBacker && activations<2){
				form = new WWWForm();
				form.AddField("ablform_hash",hash);
				form.AddField("ablform_type","activate");
				form.AddField("ablform_mail",mail);
				form.AddField("ablform_lang",GameController.current.lang == Lang.FR ?"FR":"EN");

				w = new WWW(URL,form);
				yield return w;
				if(string.IsNullOrEmpty(w.error) && w.text!="0"){
					dict = MiniJSON.Json.Deserialize(w.text) as Dictionary<string, object>;
					uint newActivations = uint.Parse((string)dict["ACTIVATIONS"]);
					if(newActivations>activations){
						loginIsOk=true;
					}
				}
			}
		}
		w.Dispose();
	}



	private bool IsValidEmail(string mail){
		// The match is case-insensitive and anchored to the whole string: a local part of
		// dot-separated atoms, then dot-separated domain labels that each start and end with a
		// letter or digit.
		return Regex.IsMatch(mail, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
	}

}
