/*
 * Fetches a home-screen spotlight ad, an image and a link, from a remote server and falls back to
 * bundled resources when either part cannot be used. The loading coroutine picks a store folder
 * from the purchase state and a resolution folder from the screen size, then downloads the image
 * under a three-second limit and, if that limit was not reached, the link. The ad is used only if
 * both the texture and the link came back; otherwise both are replaced by defaults. Unloading
 * clears the fields and asks Unity and the runtime to free memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using UnityEngine;
[System.Serializable]
public class ExternalAssetFunctions : MonoBehaviour {
	private ReferenceManager refMan;
	// For the Home Spotlight ad, we need to error check the texture and the link.  If either of them fails, we'll default to the ad that comes with the app. 
	public bool homeSpotlightLoaded;
	public Texture2D adForAtlasTextureLandscape;
	public string adForAtlasLink;
	private XmlTextReader textReader;
	public virtual void Awake() {
		refMan = (ReferenceManager) GameObject.Find("RefMan").GetComponent("ReferenceManager");
		homeSpotlightLoaded = false;
	}
	
	public virtual void unloadHomeSpotlightAssets() {
		Debug.Log("This is unloading.");
		homeSpotlightLoaded = false;
		adForAtlasTextureLandscape = null;
		adForAtlasLink=null;
		
		// The texture field is nulled first so that the texture no longer has a reference here and
		// this call can release it.
		Resources.UnloadUnusedAssets();
		
		// call the garbage collector
		GC.Collect();
	}
	
	public virtual IEnumerator loadHomeSpotlightAssets() {
		homeSpotlightLoaded = true;
		float startLoad = Time.time;
		// The deadline is in Time.time, which is scaled game time.
		float maxTime = startLoad + 3;
		bool timeExpired = false;
		string resolution_folder = string.Empty;
		string store_folder = string.Empty;
		
		Debug.Log(refMan.guiMenu().isPurchased());
		
		if (refMan == null) refMan = (ReferenceManager) GameObject.Find("RefMan").GetComponent("ReferenceManager");
		if (refMan.guiMenu().isPurchased()) store_folder = "ap_purchased_android_store";
		else store_folder = "ap_freemium_android_store";
		// For example, 1280x800 uses "retina", while 1024x768 uses "standard" because neither side
		// exceeds 1024.
		if (Screen.width > 1024 || Screen.height > 1024) resolution_folder = "retina";
		else resolution_folder = "standard";
		
		// The random number from 5 to 8999 changes the query string on each request, so an HTTP
		// cache is less likely to return an earlier copy.
		WWW wwwadForAtlasTextureLandscape = new WWW("http://www.spotlight-content.example/" + store_folder + "/images/" + resolution_folder + "/adForAtlasTextureLandscapeWithX.png?" + UnityEngine.Random.Range(5,9000));
		while(!wwwadForAtlasTextureLandscape.isDone && Time.time < maxTime) yield return null;
		// A download that finishes on the frame the deadline passes is still treated as expired.
		if (!(Time.time < maxTime)) timeExpired = true;
		if (timeExpired) {
			adForAtlasTextureLandscape = null;
			Debug.Log("TIME EXPIRED!");
		}
		else {
			if (wwwadForAtlasTextureLandscape.error == null) adForAtlasTextureLandscape = wwwadForAtlasTextureLandscape.texture;
			else adForAtlasTextureLandscape = null;
			
			// The link is requested whenever the image did not time out, even if the image request
			// returned an error.
			WWW wwwadForAtlasLink = new WWW("http://www.spotlight-content.example/" + store_folder + "/links/adForAtlas.txt?" + UnityEngine.Random.Range(5,9000));
			while(!wwwadForAtlasLink.isDone) yield return wwwadForAtlasLink;
			if (wwwadForAtlasLink.error == null) adForAtlasLink = wwwadForAtlasLink.text;
			else adForAtlasLink = null;
			// A response body containing "404 Not Found" is treated as a missing link; any other
			// body is trimmed of whitespace.
			if (adForAtlasLink != null) if (adForAtlasLink.IndexOf("404 Not Found") != -1) adForAtlasLink = null;
			else adForAtlasLink = adForAtlasLink.Trim();
		}
		
		// If either part is missing, both are replaced, so a remote image is never paired with a
		// default link.
		if (adForAtlasTextureLandscape != null && adForAtlasLink != null) {
			Debug.Log("LOADED SUCCESSFULLY!");
		}
		else {
			Debug.Log("LOADING DEFAULTS SPOTLIGHT!");
			if (refMan.guiMenu().isPurchased()) {
				// For example, a retina screen loads "ipad/ad_home_hd".
				adForAtlasTextureLandscape = (Texture2D) Resources.Load("ipad/ad_home_" + ((resolution_folder == "retina") ? "hd" : "sd"));
				adForAtlasLink = "https://play.google.com/store/apps/details?id=com.example.muscle&hl=en";
			}
			else {
				adForAtlasTextureLandscape = (Texture2D) Resources.Load("ipad/ad_ap_all_units_en_" + ((resolution_folder == "retina") ? "hd" : "sd"));
				// In the free build the fallback link is an empty string, not null.
				adForAtlasLink = string.Empty;
			}
		}
	}
}
