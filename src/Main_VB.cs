using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The viewer's central state, shared by the Body scripts: the model's renderers and lookup tables,
/// the picking colours, the gender shown and the input flags.
/// </summary>
[Serializable]
public class Main_VB : MonoBehaviour
{
	public List<Renderer> allRenderers = new List<Renderer>();
	public Shader transSecretShader;
	public Shader revealSecretShader;
	public float transLevel = 0.3f;
	public List<GameObject> exceptionObjects = new List<GameObject>();
	public List<ExceptionList> exceptionObjectLists = new List<ExceptionList>();
	// Keyed by transform instance ID; a missing key reads as null.
	public Hashtable duplicateObjects = new Hashtable();
	// Picking colour, as a Vector3 of 0-255 components, to the part drawn in that colour.
	public Hashtable colorHash = new Hashtable();
	public GameObject mainCamera;
	public GameObject GUICamera;
	public GameObject joystick;
	public GameObject wheel;
	public string gender = "female";
	public bool shiftDown;
	public bool pDown;
	public bool dblClick;
	public bool mouseClickOverGUI;
	public bool rightMouseDownSavePosition;
	public bool mouseDownOnBody;
	public bool distanceOverride;
	public bool readyForGUI;
	public Vector3 p;
	public Vector3 q;
	public float initScreenHeight;
	
	private LoadingFunctions loadingFunctionsReference;
	
	public virtual void Awake()
	{
		// Every object of the viewer's scene outlives the level loads; each level only brings its
		// model, which is parented under Anatomy.
		foreach( GameObject obj in FindObjectsOfType( typeof(GameObject) ) )
			if( obj.transform.parent == null )
				DontDestroyOnLoad( obj );
		
		transSecretShader = Shader.Find( "TransSecret" );
		revealSecretShader = Shader.Find( "RevealSecret" );
		loadingFunctionsReference = (LoadingFunctions) GetComponent( "LoadingFunctions" );
	}
	
	public virtual void Start()
	{
		initScreenHeight = Screen.height;
		readyForGUI = true;
	}
	
	public virtual void Update()
	{
		// The model's first level may still be streaming in; the loading bar is released once it
		// can be loaded.
		if( !loadingFunctionsReference.loadedSceneA )
			StartCoroutine( loadingFunctionsReference.loadStreamLvl() );
	}
	
	public virtual Hashtable getColorHash()
	{
		return colorHash;
	}
}
