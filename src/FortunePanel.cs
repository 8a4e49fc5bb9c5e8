/*
 * Shows a daily fortune and cricket fact taken from XML resources. Awake loads each file into
 * parallel id and message lists. OnEnable compares today's date with the stored LaunchDate: on a
 * new day it picks one unseen entry from each list, and on the same day it shows only the date
 * message. Seen entries are flagged per id in PlayerPrefs, so the rotation carries over between
 * sessions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class FortunePanel : MonoBehaviour {

	public static  FortunePanel instance = null;

	public GameObject fortuneGO;
	public GameObject cricketFactGO;
	public GameObject dateMessageGO;

	public UnityEngine.UI.Text fortuneText;
	public UnityEngine.UI.Text cricketFactText;

	private List<string> fortuneMessageIds;
	private List<string> fortuneMessages;

	private List<string> cricketMessageIds;
	private List<string> cricketMessages;

	void Awake(){
		ReadFortuneXML ();
		ReadCricketFactsXML ();
	}

	public void ReadFortuneXML()
	{
		// The lists are replaced rather than appended to, so this also serves as a reload; every
		// MessageObject needs Id and Message children, stored at the same index.
		fortuneMessageIds = new List<string>();
		fortuneMessages = new List<string>();

		TextAsset asset = (TextAsset)Resources.Load("FortuneMessages", typeof(TextAsset));
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml (asset.text);
		XmlNodeList messageNodeList = xmlDoc.GetElementsByTagName("MessageObject");
		for (int i = 0; i <messageNodeList.Count; i++)
		{
			XmlNode node1 = messageNodeList[i];
			fortuneMessageIds.Add(node1.SelectSingleNode("Id").InnerText);
			fortuneMessages.Add(node1.SelectSingleNode("Message").InnerText);
		}
	}

	public void ReadCricketFactsXML()
	{
		cricketMessageIds = new List<string>();
		cricketMessages = new List<string>();
		
		TextAsset asset = (TextAsset)Resources.Load("CricketFacts", typeof(TextAsset));
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml (asset.text);
		XmlNodeList messageNodeList = xmlDoc.GetElementsByTagName("Fact");
		for (int i = 0; i <messageNodeList.Count; i++)
		{
			XmlNode node1 = messageNodeList[i];
			cricketMessageIds.Add(node1.SelectSingleNode("Id").InnerText);
			cricketMessages.Add(node1.SelectSingleNode("Message").InnerText);
		}
	}



	private void GetFortuneMessage()
	{
		// Counts fortune screens across sessions and sends the new total as an analytics event
		// label.
		PlayerPrefs.SetInt ("FortuneScreenShownCounter", PlayerPrefs.GetInt("FortuneScreenShownCounter", 0) + 1);
		GoogleAnalyticsV4.instance.LogEvent ("FortuneScreenShownCounter", PlayerPrefs.GetInt("FortuneScreenShownCounter", 0).ToString (), string.Empty, 0);
		
		while (true) {
			// Once every message has been shown, the round starts again with all of them.
			if (fortuneMessageIds.Count == 0) {
				ReadFortuneXML ();
				foreach (string id in fortuneMessageIds)
					PlayerPrefs.SetInt ("IsThisFortuneShown" + id, 0);
			}
			// Picks a random index; entries already shown are removed from the lists so they are
			// not picked again this session.
			int fortuneIndex = UnityEngine.Random.Range(1, 10000) % fortuneMessageIds.Count;
			// Random.Range(1, 10000) gives 1 to 9999, reduced modulo the remaining count: with 3
			// entries, 9999 gives index 0.
			string msgId = fortuneMessageIds[fortuneIndex];
			
			if (PlayerPrefs.GetInt ("IsThisFortuneShown" + msgId,0) == 1) {
				
				// Both lists drop the same index, so ids and messages stay paired.
				fortuneMessageIds.RemoveAt (fortuneIndex);
				fortuneMessages.RemoveAt (fortuneIndex);
			} else {
				fortuneText.text = fortuneMessages [fortuneIndex];
				PlayerPrefs.SetInt ("IsThisFortuneShown" + msgId,1);
				break;
			}
		}
	}

	private void GetCricketMessage()
	{
		while (true) {
			if (cricketMessageIds.Count == 0) {
				// Same rotation as the fortunes, with its own IsThisFactShown flags: once all
				// facts are shown, the file is reread and every flag cleared.
				ReadCricketFactsXML ();
				foreach (string id in cricketMessageIds)
					PlayerPrefs.SetInt ("IsThisFactShown" + id, 0);
			}
			int factIndex = UnityEngine.Random.Range(1, 10000) % cricketMessageIds.Count;
			string msgId = cricketMessageIds[factIndex];
			
			if (PlayerPrefs.GetInt ("IsThisFactShown" + msgId,0) == 1) {
				
				cricketMessageIds.RemoveAt (factIndex);
				cricketMessages.RemoveAt (factIndex);
			} else {
				cricketFactText.text = cricketMessages [factIndex];
				PlayerPrefs.SetInt ("IsThisFactShown" + msgId,1);
				break;
			}
		}
	}

	void OnEnable()
	{

		// On first launch, today's date is stored and both messages are shown at once.
		if (!PlayerPrefs.HasKey ("LaunchDate")) {
			PlayerPrefs.SetString ("LaunchDate", System.DateTime.Now.Date.ToString ());
			fortuneGO.SetActive (true);
			cricketFactGO.SetActive (true);
			dateMessageGO.SetActive (false);
			
			GetFortuneMessage ();
			GetCricketMessage ();
		} else {
			var Earlier_time = Convert.ToDateTime (PlayerPrefs.GetString ("LaunchDate")) ;
			// Only a strictly later calendar day shows new messages; the same day, or a stored
			// date ahead of the clock, shows dateMessageGO instead.
			if (System.DateTime.Now.Date > Earlier_time.Date) { // difference in days.
				PlayerPrefs.SetString ("LaunchDate", System.DateTime.Now.Date.ToString ());
				Debug.Log ("Welcome back, here's a prize for you!");

				fortuneGO.SetActive (true);
				cricketFactGO.SetActive (true);
				dateMessageGO.SetActive (false);
				
				GetFortuneMessage ();
				GetCricketMessage ();
			} else {
				fortuneGO.SetActive (false);
				cricketFactGO.SetActive (false);
				dateMessageGO.SetActive (true);
			}
		}


	}

	void OnDisable()
	{
	}

	public void OKPressed()
	{
		// Closing only deactivates the panel; the next activation runs the date check in OnEnable
		// again.
		gameObject.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
