/*
 * Keeps the Dispatcher object alive across scene loads and loads scene index 1 once it can be
 * streamed. Because Awake already sets jsStart, loading does not wait for startPresentation to
 * report jsReady; the page calls in Update run only while pluginReady is false.
 */
using UnityEngine;
using System;

[Serializable]
public class loadFirstScene : MonoBehaviour
{
	public Boolean USE_SECURITY = false;
	
	public loadFirstScene()
	{
	}

	public virtual void Awake()
	{
		jsStart = true;
		pluginReady = true;
		DontDestroyOnLoad( GameObject.Find( "Dispatcher" ) );
		// When USE_SECURITY is set, browser script drops the first label of the page host and
		// redirects the page unless the remainder is in an allowed list.
		if( USE_SECURITY )
			Application.ExternalEval("var myHost = document.location.host; var dotIndex = myHost.indexOf('.'); myHost = myHost.substring(dotIndex + 1); if (myHost != 'primary-site.example' && myHost != 'partner-site.example' && myHost != 'second-partner-site.example') {document.location='http://www.primary-site.example';}");
	}
	
	public virtual void startPresentation( String inValue )
	{
		if( inValue == "jsReady" )
			jsStart = true;
	}

	public virtual void Update()
	{
		if(jsStart == true && Application.CanStreamedLevelBeLoaded(1))
			Application.LoadLevel(1);
		else
		{
			if(Application.CanStreamedLevelBeLoaded(1))
			{
				if(!pluginReady)
				{
					pluginReady = true;
					Application.ExternalCall( "pluginReady", "unity" );
					Application.ExternalCall( "ready", "vb", true );
				}
			}
		}
	}


	public Boolean jsStart;
	public Boolean pluginReady;

}
