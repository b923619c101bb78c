/*
 * Loads the course's XML text assets from Resources/data at startup and draws the home screen, the
 * in-app purchase window and the about dialog. Start fills viewsHash with quickview lists and
 * checklistHash with checklists, both keyed by system name. readSystems builds systemObjects whose
 * review sections come from per-system files, and flattens every node into indexedViews.
 * readSystems must run before readChecklist, because bold phrases in checklists are resolved by
 * getBoldID against the loaded systems and their sections. goToHomeScreen and leaveHomeScreen
 * toggle onHomeScreen and start or unload the spotlight assets that drawHomeScreen relies on.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System;

using UnityEngine;

public partial class guiMenu : MonoBehaviour
{
	/// <summary>
	/// The order matters: systems are loaded before checklists because getBoldID walks the systems
	/// list, and the per-system scroll arrays are sized from systems.Count only after that list is
	/// complete, giving one slot per system in the same index order.
	/// </summary>
	public virtual void Start () 
	{	
		searchString = string.Empty;
		tempString = searchString;
		kbWasOpened = false;
		
		// Each call stores one list in viewsHash under the display name passed as the second
		// argument; the false flag takes the element's text as the connector rather than its file
		// attribute.
		readQuickviews("qv_respiratory","Respiratory",false);
		readQuickviews("qv_circulatory","Circulatory",false);
		readQuickviews("qv_digestive","Digestive",false);
		readQuickviews("qv_muscular","Muscular",false);
		readQuickviews("qv_skeletal","Skeletal",false);
		readQuickviews("qv_urinary","Urinary",false);
		readQuickviews("qv_reproductive","Reproductive",false);
		readQuickviews("qv_nervous","Nervous",false);
		readQuickviews("qv_cells","Cells",false);
		readQuickviews("qv_integumentary","Integumentary",false);
		readQuickviews("qv_endocrine", "Endocrine", false);
		readQuickviews("qv_lymphatic", "Lymphatic", false);
		
		readSystems("systems",systems);
		readChecklist("check_circulatory","Circulatory");
		readChecklist("check_digestive","Digestive");
		readChecklist("check_respiratory","Respiratory");
		readChecklist("check_muscular","Muscular");
		readChecklist("check_skeletal","Skeletal");
		readChecklist("check_urinary","Urinary");
		readChecklist("check_reproductive","Reproductive");
		readChecklist("check_nervous","Nervous");
		readChecklist("check_cells","Cells");
		readChecklist("check_integumentary","Integumentary");
		readChecklist("check_endocrine","Endocrine");
		readChecklist("check_lymphatic", "Lymphatic");
		
		// Registers the current notecard and draw-bubble rectangles with the telestrater under
		// these two keys.
		referenceManager.telestrater().addOffLimitZone("notecard", notecardRect);
		referenceManager.telestrater().addOffLimitZone("drawBubble", drawRect);
		
		goToHomeScreen();
		
		// These arrays run parallel to systems, so index i in each belongs to systems[i].
		systemScrollPos = new Vector2[systems.Count];
		systemScrollMax = new float[systems.Count];
		systemScrollFadeTime = new float[systems.Count];
		systemScrollRect = new Rect[systems.Count];
		totalIndexViews = new float[systems.Count];

		
	}
	

	/// <summary>
	/// Treats every element in the file that has a name attribute as a system, whatever its tag.
	/// Each system's sections are read from the file named by its target attribute, indexed, then
	/// appended to views. A missing asset leaves views untouched, and a non-numeric dlc attribute
	/// makes int.Parse throw.
	/// </summary>
	public virtual void readSystems(string fileName,List<systemObject> views)
	{	
		
		TextAsset systemData = Resources.Load("data/"+fileName) as TextAsset;
		
		string systemName = null;

		if(systemData != null)
		{
			XmlTextReader systemReader = new XmlTextReader(new StringReader(systemData.text));
			// Clearing the resolver stops the reader from fetching external DTDs or entities
			// referenced by the text.
			systemReader.XmlResolver = null;
			
			while(systemReader.Read())
			{
				XmlNodeType nType = systemReader.NodeType;
				if (nType == XmlNodeType.Element)
				{
					systemName = systemReader.GetAttribute("name");
				
					if(systemName != null)
					{
						systemObject systemObj = new systemObject(systemName);
						List<reviewSection> reviewViews = new List<reviewSection>();
						// Systems without a target file get no sections.
						if(systemReader.GetAttribute("target") != null && systemReader.GetAttribute("target")!=string.Empty)
						{
							readReviewSections(systemReader.GetAttribute("target"),reviewViews);
						}
						
						systemObj.sections = reviewViews;
						
						if(systemReader.GetAttribute("fullName") != null)
							systemObj.fullName =systemReader.GetAttribute("fullName");
						
						if(systemReader.GetAttribute("tag") != null)
							systemObj.tag = systemReader.GetAttribute("tag");
						
						if(systemReader.GetAttribute("dlc") != null)
							systemObj.dlc = int.Parse(systemReader.GetAttribute("dlc"));
						
						if(systemReader.GetAttribute("abbrev") != null)
							systemObj.abbrev = systemReader.GetAttribute("abbrev");
						
						// Indexing happens before the system is appended, so indexedViews gains
						// this system's nodes even though views does not yet list it.
						addToReviewIndex(systemObj);
						
						views.Add(systemObj);
					}
				} 
			}
		}
	}
	
	/// <summary>
	/// Each element with a name attribute becomes a section, and the elements read inside its
	/// subtree become its nodes. Node names are prefixed with the section's leading number: for
	/// section "3.Heart" with nodes view, quiz, view, the names become "3.1 …", "3.a …", "3.3 …",
	/// because nodeCount advances for quizzes too.
	/// </summary>
	public virtual void readReviewSections(string fileName,List<reviewSection> views)
	{
		
		TextAsset reviewData = Resources.Load("data/"+fileName) as TextAsset;
		
		string reviewName = null;
		string reviewBullet = null;
		
		List<reviewObject> reviewNodes = null;

		if(reviewData != null)
		{
			XmlTextReader reviewReader = new XmlTextReader(new StringReader(reviewData.text));
			reviewReader.XmlResolver = null;
			string reviewRawName = string.Empty;
			int quizNumber = 0;
			
			// Quiz letters come from this array, so a section can label at most 26 quizzes; a 27th
			// would index past it and throw.
			string[] quizAlphabet = new string[] {"a","b","c","d","e","f","g","h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","x","y","z"};


			while(reviewReader.Read())
			{
				XmlNodeType nType = reviewReader.NodeType;
				if (nType == XmlNodeType.Element)
				{
					reviewName = reviewReader.GetAttribute("name");
				
					if(reviewName != null)
					{
						reviewBullet = reviewReader.GetAttribute("bullet");
						// Takes only the text before the first dot, so "3.Heart" gives "3"; a name
						// without a dot is used whole.
						reviewRawName = reviewName.Split('.')[0];
						
						XmlReader subReader = reviewReader.ReadSubtree();
						
						reviewNodes = new List<reviewObject>();
						bool firstRead= true;
						
						int nodeCount = 1;
						quizNumber = 0;
						// The first pass jumps straight to the first node descendant; later passes
						// use Read to walk the remaining nodes of the subtree, and only element
						// nodes are turned into reviewObjects.
						while(firstRead?subReader.ReadToDescendant("node"):subReader.Read())
						{
							firstRead = false;
							if(subReader.NodeType== XmlNodeType.Element)
							{
								float tempTime = 0;
								
								if(subReader.GetAttribute("time")!= null && subReader.GetAttribute("time")!=string.Empty)
									tempTime = float.Parse(subReader.GetAttribute("time"), System.Globalization.CultureInfo.InvariantCulture);
								
								reviewObject rObject = new reviewObject(subReader.GetAttribute("name"),
					                         					 		subReader.GetAttribute("type"),
					                         					 		subReader.GetAttribute("target"),
					                         					 		tempTime);
								
								if(subReader.GetAttribute("text")!= null)
									rObject.text = subReader.GetAttribute("text");
								
								
								if(subReader.GetAttribute("scene")!= null)
									rObject.scene = subReader.GetAttribute("scene");
								else
									rObject.scene = string.Empty;
								
								if(rObject.type != "quizzes")
									rObject.name = reviewRawName + "." + nodeCount + " " + rObject.name;
								else{
									rObject.name = reviewRawName + "." + quizAlphabet[quizNumber] + " " + rObject.name;
									quizNumber++;
								}
					
					
								
								
								List<reviewButton> buttonList = null;
								
								if(rObject.type == "view")
								{
									
									// Only view nodes read nested button elements; each button
									// pairs its own target with the node's target.
									XmlReader buttonReader = subReader.ReadSubtree();
									
									bool firstButtonFlag = true;
									
									
									while(firstButtonFlag?buttonReader.ReadToDescendant("button"):buttonReader.Read())
									{		
										firstButtonFlag = false;	
										if(buttonReader.NodeType == XmlNodeType.Element)
										{
											reviewButton tempButton = new reviewButton(buttonReader.GetAttribute("target"),rObject.target);
											if(buttonList == null)
												buttonList = new List<reviewButton>();
											
											buttonList.Add(tempButton);
										}
									}
								}
								
								// buttons stays null when a node has no buttons, which
								// convertToIndexedObjects checks before iterating.
								rObject.buttons =	buttonList;						 
								reviewNodes.Add(rObject);
								
								nodeCount++;
							}
								
						}
						
						reviewSection rSection = new reviewSection(reviewName);
						rSection.bullet = reviewBullet;
						rSection.nodes = reviewNodes;
						
						// The finished section is kept only if the outer reader can advance past
						// the consumed subtree; if this Read returns false, the section is
						// dropped.
						if(reviewReader.Read())
							views.Add(rSection);
						
						
					}
				} 
			}
		}
	}
	
	/// <summary>
	/// Reads three levels: named section elements, their bullet descendants, and each bullet's
	/// phrase descendants. An empty list is still stored when the asset is missing. checklistHash
	/// is a Hashtable created lazily, and Add throws ArgumentException if the same systemName is
	/// loaded twice.
	/// </summary>
	public virtual void readChecklist(string fileName,string systemName)
	{
		List<checklistSection> sectionList = new List<checklistSection>();
		
		TextAsset checklistData = Resources.Load("data/"+fileName) as TextAsset;
		
		string secName = null;
		
		List<checklistBullet> bulletList = null;

		if(checklistData != null)
		{
			XmlTextReader checklistReader = new XmlTextReader(new StringReader(checklistData.text));
			checklistReader.XmlResolver = null;
			
			while(checklistReader.Read())
			{
				XmlNodeType nType = checklistReader.NodeType;
				if (nType == XmlNodeType.Element)
				{
					secName = checklistReader.GetAttribute("name");
				
					if(secName != null)
					{
						XmlReader bReader = checklistReader.ReadSubtree();
						
						bulletList = new List<checklistBullet>();
						bool firstBullet= true;
						
						while(firstBullet?bReader.ReadToDescendant("bullet"):bReader.Read())
						{
							firstBullet = false;
							if(bReader.NodeType== XmlNodeType.Element)
							{
								// Only the exact string "true" marks a bullet as continuous; any
								// other value or a missing attribute gives false.
								checklistBullet bObj = new checklistBullet(bReader.GetAttribute("continuous")=="true");

								List<bulletPhrase> phraseList= null;
								XmlReader pReader = bReader.ReadSubtree();
								bool  firstPhrase = true;
								
								while(firstPhrase?pReader.ReadToDescendant("phrase"):pReader.Read())
								{
									firstPhrase = false;
									
									if(pReader.NodeType== XmlNodeType.Element)
									{
										bulletPhrase phraseObj = new bulletPhrase(pReader.GetAttribute("bold"),
												     					    pReader.GetAttribute("text"),
												     					    pReader.GetAttribute("target"));
										// A bold value of "1" is replaced by a computed
										// section.node label such as "3.2" that points at the
										// review node with the same target.
										if(phraseObj.boldText=="1")
											phraseObj.boldText = getBoldID(systemName,secName,phraseObj.target);
										
										if(phraseList==null)
											phraseList = new List<bulletPhrase>();
										
										phraseList.Add(phraseObj);
									}
								}
							
								bObj.phrases = phraseList;
								bulletList.Add(bObj);
							}
						
						}
						
						checklistSection cSection = new checklistSection(secName);
						cSection.bullets = bulletList;
						
						if(checklistReader.Read())
							sectionList.Add(cSection);
						
					}
				} 
			}
		}
		
		
		if(checklistHash == null)
			checklistHash = new Hashtable();
			
	    checklistHash.Add(systemName,sectionList);
		
		
	}

	/// <summary>
	/// Returns a "chapter.node" label for the review node whose target matches. Node positions are
	/// 1-based and count every node, matching the numbering from readReviewSections. If the node is
	/// not in the named chapter, the search moves to the next chapter, or to the previous one when
	/// the chapter is last or unmatched, and the chapter number is shifted by one. Example: target
	/// missing from "4.Blood" but second in the following section gives "5.2".
	/// </summary>
	public virtual string getBoldID(string systemName, string chapterName, string target)
	{
		string boldNum = string.Empty;
		
		systemObject sys = null;
		
		// If no system matches, the loop leaves sys on the last system; an empty systems list
		// leaves it null.
		foreach(systemObject tempSys in systems)
		{
			sys = tempSys;
			if(sys.name == systemName)
				break;
		}
		
		reviewSection chapter = null;
		int chapterNum = 0;
		
		// chapterNum ends as the matched index, or as sections.Count when nothing matches, with
		// chapter left on the last section.
		foreach(reviewSection tempChapter in sys.sections)
		{
			chapter = tempChapter;
			if(chapter.name == chapterName)
				break;
			chapterNum++;
		}
		
		int nodeNum = 1;
		bool foundNode = false;
		
		reviewObject node = null;
		foreach(reviewObject tempNode in chapter.nodes)
		{
			node = tempNode;
			if(node.target==target)
			{
				foundNode = true;
				break;
				
			}else{
				nodeNum++;
			}	
		}
		
		if(!foundNode)
		{
			bool reverse = false;
			
			// An unmatched chapter (chapterNum == Count) also takes the reverse branch and lands
			// on the last section. A chapter name whose leading text isn't numeric makes int.Parse
			// throw below.
			if(chapterNum >= sys.sections.Count - 1)
			{
				reverse=true;
				chapterNum--;
			}else{
				chapterNum++;
			}
			
			chapter = sys.sections[chapterNum];
			// If the target is not found here either, nodeNum ends at the node count plus one.
			nodeNum = 1;
			foreach(reviewObject tempNode in chapter.nodes)
			{
				node = tempNode;
				if(node.target==target)
				{
					foundNode = true;
					break;
					
				}else{
					nodeNum++;
				}	
			}
			
			int chapterNameNum = int.Parse(chapterName.Split('.')[0]);
			if(reverse)
				chapterNameNum--;
			else
				chapterNameNum++;

			boldNum = chapterNameNum+"."+nodeNum;
		}else{
			boldNum = chapterName.Split('.')[0]+"."+nodeNum;	
		}
		
		return boldNum;
	}
	
	/// <summary>
	/// Appends one indexedObject per node of the system to indexedViews. On the first call the
	/// converted list itself becomes indexedViews, and later systems are added to it.
	/// </summary>
	public virtual void addToReviewIndex(systemObject system)
	{
		List<reviewSection> sortedSections = sortByName(system.sections);
		
		List<indexedObject> iObjects =convertToIndexedObjects(system.sections,system.name,system.dlc);
		if(indexedViews == null)
		{
			indexedViews = iObjects;	
		}else{
			foreach(indexedObject iObject in iObjects)
			{
				indexedViews.Add(iObject);
			}
		}
	}
	
	/// <summary>
	/// Builds a new list of clones made by cloneWithSortedNodes and adds nothing else to the input
	/// list.
	/// </summary>
	public virtual List<reviewSection> sortByName(List<reviewSection> sections)
	{
		List<reviewSection> tempSections = new List<reviewSection>();
			
		foreach(reviewSection section in sections)
		{
			tempSections.Add(section.cloneWithSortedNodes());
		}
		
		return tempSections;
	}
	
	/// <summary>
	/// Flattens sections into one indexedObject per node, carrying the section name, system name
	/// and dlc. buttonNames stays null for nodes without buttons and is filled in button order
	/// otherwise.
	/// </summary>
	public virtual List<indexedObject> convertToIndexedObjects(List<reviewSection> sections,string sysName, int dlc)
	{
		List<indexedObject> iObjects = new List<indexedObject>();
		
		foreach(reviewSection section in sections)
		{
			string tempSectionName = section.name;
			
			foreach(reviewObject rObj in section.nodes)
			{
				string tempViewType = rObj.type;
				string tempViewName = rObj.name;
				string tempViewTarget = rObj.target;
				string tempSearchText = rObj.text;
				
				indexedObject iObj = new indexedObject(tempViewType,tempSectionName,tempViewName,tempViewTarget,sysName,tempSearchText,dlc);
				
				
				
				if(rObj.buttons!=null)
				{
					foreach(reviewButton rButton in rObj.buttons)
					{
						if(iObj.buttonNames == null)
							iObj.buttonNames = new List<string>();
						
						iObj.buttonNames.Add(rButton.name);
					}
				}
				iObjects.Add(iObj);	
			}
		}
		
		return	iObjects;
	}

	/// <summary>
	/// Any element with a short attribute becomes one quickview. The connector is the element's
	/// text, or its file attribute when isMedia is set; in that case full falls back to short. A
	/// missing or empty size defaults to 848, and gender is true only for male="true". The list is
	/// stored in viewsHash under viewName even when the asset is missing.
	/// </summary>
	public virtual void readQuickviews(string fileName, string viewName, bool isMedia)
	{
		List<quickviewsObject> list = new List<quickviewsObject>();
		TextAsset viewData = Resources.Load("data/"+fileName) as TextAsset;

		string viewName1 = string.Empty;
		string viewName2 = string.Empty;
		string connector = string.Empty;
		string viewSize = string.Empty;
		string viewFile = string.Empty;
		
		bool viewGender = false;

		if(viewData != null)
		{
			XmlTextReader quickviewReader = new XmlTextReader(new StringReader(viewData.text));
			quickviewReader.XmlResolver = null;
			
			while(quickviewReader.Read())
			{
			    XmlNodeType nType = quickviewReader.NodeType;
			    if (nType == XmlNodeType.Element)
			    { 
					viewName1 = quickviewReader.GetAttribute("short");
					viewName2 = quickviewReader.GetAttribute("full");

					viewSize = quickviewReader.GetAttribute("size");

					viewFile = quickviewReader.GetAttribute("file");

					// Reset per element so a previous element's male flag doesn't carry over.
					viewGender = false;

					if(quickviewReader.GetAttribute("male")!=null)
						viewGender = (quickviewReader.GetAttribute("male")=="true");
					
					
					if(viewName1 != null)
					{
						
						// Advances from the start tag to the next node; for an element holding
						// plain text, that node's Value is the text used as the connector.
						if(quickviewReader.Read())
						{
							if(isMedia)
							{
								if(viewName2 == null)
									viewName2 = viewName1;
								
								connector = viewFile;
							}else{
								connector = quickviewReader.Value;
							}
							
							if(string.IsNullOrEmpty(viewSize))
								viewSize = "848";
							
							list.Add(new quickviewsObject(connector,
													      viewName1,
													      viewName2,
													      float.Parse(viewSize, System.Globalization.CultureInfo.InvariantCulture),
												          viewGender));
						}
					}
				} 
			}
		}
		
		viewsHash.Add(viewName,list);
		viewData = null;
	}
	
	/// <summary>
	/// Clears pause, tool and shift state, sets the filmstrip time to -1, and starts the coroutine
	/// that loads the home spotlight assets.
	/// </summary>
	public virtual void goToHomeScreen()
	{
		mainScriptReference.shiftDown=false;
		toolsFlag = false;
		manuallyPaused = false;
		filmstripCurrentTime = -1;
		
		onHomeScreen = true;
		StartCoroutine(externalAssetFunctionsReference.loadHomeSpotlightAssets());
	}
	
	/// <summary>
	/// Background images are destroyed only if either one exists, and then the spotlight assets are
	/// unloaded.
	/// </summary>
	public virtual void leaveHomeScreen()
	{
		if(bgImagePortrait != null || bgImageLandscape != null)
			destroyBgImages();
		
		onHomeScreen = false;
		
		externalAssetFunctionsReference.unloadHomeSpotlightAssets();
	}
	
	
	
	/// <summary>
	/// Splits the screen into four columns: [0, halfBox], [halfBox, halfX], [halfX, threeHalfX] and
	/// [threeHalfX, width], and centres one button in each. With width 1024, halfBox ≈ 284, halfX =
	/// 512 and threeHalfX ≈ 740. Buttons are 0.875 times as tall as they are wide, and their
	/// bottoms sit at 96.1% of screen height.
	/// </summary>
	public virtual void drawHomeScreen()
	{
		GUI.skin = homescreenSkin;
		
		if(!currentlyLoading)
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Resources.Load("ipad/bg_home_en_"+((!usingiPad2())?"hd":"sd")) as Texture);
		else
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Resources.Load("ipad/bg_home_blank_en_"+((!usingiPad2())?"hd":"sd")) as Texture);
		
		float boxSize = (200f)*guiModifier();
		float buttonSize = (0.875f)*boxSize;
		
		float halfBox = (0.2773f)*Screen.width;
		
		// Screen.width is an int, so this division truncates on odd widths before converting to
		// float.
		float halfX = Screen.width/2;
		float threeHalfX = Screen.width - halfBox;
		
		float boxStart = (halfBox - boxSize)/2;
		
	    float yButtonStart = (0.961f)*Screen.height - buttonSize;
	
		if(movieSpinner>0 || currentlyLoading)
		{ 
			// While a movie spinner runs or content loads, controls are disabled and the tint's
			// alpha is doubled.
			GUI.enabled = false;
			GUI.color = new Color(1,1,1,2);
		}
			 
	
		if(!currentlyLoading)
			if(GUI.Button(new Rect(boxStart,yButtonStart,boxSize,buttonSize),"","CourseReview"))
			{ 
				manuallyPaused = false;
				leaveHomeScreen();
				goToReviewScreen();
				titleString = "Course Topics";
			}
		
		boxStart = (((halfX-halfBox)-boxSize)/2) + halfBox;
		if(!currentlyLoading)
			if(GUI.Button(new Rect(boxStart,yButtonStart,boxSize,buttonSize),"","TakeQuiz"))
			{
				leaveHomeScreen();
				goToQuizScreen();
				
				// A culling mask of 0 stops the main camera from rendering any layer and the
				// lights from lighting any, so the 3D scene goes dark behind the quiz.
				// GameObject.Find returns null when a named light is absent.
				mainScriptReference.mainCamera.camera.cullingMask =0;
				mainScriptReference.mainCamera.light.cullingMask=0;
				GameObject.Find("Reflected light").light.cullingMask = 0;
				GameObject.Find("Key light").light.cullingMask = 0;
				
				titleString = "Quiz";
			}
		
		boxStart = (((threeHalfX-halfX)-boxSize)/2) + halfX;
		if(!currentlyLoading)
		if(GUI.Button(new Rect(boxStart,yButtonStart,boxSize,buttonSize),"","ContactUs"))
		{
			// Opens an external customer page in the system browser.
			Application.OpenURL("http://go.vendor.example/anatomy-and-physiology-android-customer-page");
		}
		
		boxStart = (((Screen.width-threeHalfX)-boxSize)/2) + threeHalfX;
		if(!currentlyLoading)
		if(GUI.Button(new Rect(boxStart,yButtonStart,boxSize,buttonSize),"","AccessHelp"))
		{
			Application.OpenURL("http://support.vendor.example/categories/20074600-Anatomy-Physiology-for-Android");
		}
		
		if(!currentlyLoading)
		if(movieSpinner>0 || currentlyLoading)
		{
			GUI.enabled = true;
			GUI.color = new Color(1,1,1,1);
		}
			
		
		GUI.Label(new Rect(2*guiModifier(), (Screen.height-27*guiModifier()), 500*guiModifier(), 25*guiModifier()),"Version "+versionCheckerReference.version+"  © Sample Press Ltd., 2007-2013. All Rights Reserved.");
		
		GUI.skin = vbSkin;
		
		if(currentlyLoading)
		{
			drawSpinner();
		}else{
			// The ad keeps its 914×257 proportion scaled by guiModifier. While hidden, it is
			// shifted right so only a buttonWidth-wide strip shows at the screen edge, and
			// clicking that strip brings it back.
			int adWidth = (int)(914f*guiModifier());
			int adHeight = (int)(257f*guiModifier());
			int buttonWidth = (int)(40f*guiModifier());
			
			if(showHomeAd)
			{
				if(GUI.Button(new Rect(Screen.width-40*guiModifier(),100*guiModifier(),40*guiModifier(),40*guiModifier()),""))
				{
					showHomeAd = false;
				}
				if(GUI.Button(new Rect(Screen.width-adWidth,100*guiModifier(),adWidth,adHeight),externalAssetFunctionsReference.adForAtlasTextureLandscape))
				{
					// Links containing ".com" open externally; anything else opens the purchase
					// window on the first system's dlc page.
					if(externalAssetFunctionsReference.adForAtlasLink.Contains(".com"))
					{
						Debug.Log(externalAssetFunctionsReference.adForAtlasLink);
						Application.OpenURL(externalAssetFunctionsReference.adForAtlasLink);
					}else{
						openInAppPurchase(systems[0].dlc);
					}
				}
				
			}else{
				if(GUI.Button(new Rect(Screen.width-buttonWidth,100*guiModifier(),adWidth,adHeight),externalAssetFunctionsReference.adForAtlasTextureLandscape))
				{
					showHomeAd = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the coroutine that sets the currency string before the window shows, and records
	/// which page to display.
	/// </summary>
	public virtual void openInAppPurchase(int page)
	{
		StartCoroutine(referenceManager.freemiumMan().SetCurrencyString());
		showIAP= true;
		iapPage = page;
	}
	
	/// <summary>
	/// The back, close and buy hit areas are drawn before the full-screen background button. In
	/// immediate-mode GUI the earlier controls take the click, and the full-screen button absorbs
	/// the rest so nothing behind the window reacts. The ad texture is drawn on top of them all.
	/// </summary>
	public virtual void drawInAppPurchase(int windowID)
	{
		// back
		if(GUI.Button(new Rect((0.0078f+0)*Screen.width,(0.008f*Screen.height),(0.0527f*Screen.width),(0.044f*Screen.height)),"","Background"))
		{
			// Restore and buy need the same conditions: no purchase in progress, not already
			// purchased, and a price not still downloading. When billing is deactivated,
			// billingDisabledFlag records which action was attempted: 2 for restore, 1 for buy.
			if(PlayerPrefs.GetInt("_purchasingAllSystems")<1 && !referenceManager.freemiumMan().isPurchased() && PlayerPrefs.GetString("_currencyString")!="DOWNLOADING")
			{
				if(PlayerPrefs.GetInt("_purchasingDeactivated")==1)
				{
					billingDisabledFlag = 2;
				}else{
					PlayerPrefs.SetInt("_restoringPurchase",1);
					showIAP =false;
				}
			}else{
				Debug.Log("Can't restore for some reason?");
			}
		}
		
		// close
		if(GUI.Button(new Rect((0.9609f+0)*Screen.width,(0.008f*Screen.height),(0.0332f*Screen.width),(0.044f*Screen.height)),"","Background"))
		{
			showIAP =false;
		}
		
		// buy
		if(GUI.Button(new Rect((0.4424f)*Screen.width,(0.905f*Screen.height),(0.1152f*Screen.width),(0.044f*Screen.height)),"","Background"))
		{
			
			if(PlayerPrefs.GetInt("_purchasingAllSystems")<1 && !referenceManager.freemiumMan().isPurchased() && PlayerPrefs.GetString("_currencyString")!="DOWNLOADING")
			{
				if(PlayerPrefs.GetInt("_purchasingDeactivated")==1)
				{
					billingDisabledFlag =1;
				}else{
					PlayerPrefs.SetInt("_purchasingAllSystems",1);
					showIAP =false;
				}
			}else{
				Debug.Log("Can't buy for some reason?");
			}
		}
		
		
		GUI.Button(new Rect(0,0,Screen.width,Screen.height),"","Background");
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Resources.Load("ipad/ad_en_"+((!usingiPad2())?"hd":"sd")) as Texture);
		
		// The label over the buy area shows the stored price string, or "BUY" when it is empty.
		if(PlayerPrefs.GetString("_currencyString")!=string.Empty)
			GUI.Label(new Rect((0.4424f)*Screen.width,(0.905f*Screen.height),(0.1152f*Screen.width),(0.044f*Screen.height)),PlayerPrefs.GetString("_currencyString") ,"BlackCenterText");
		else
			GUI.Label(new Rect((0.4424f)*Screen.width,(0.905f*Screen.height),(0.1152f*Screen.width),(0.044f*Screen.height)),"BUY" ,"BlackCenterText");
	}
	
	/// <summary>
	/// Centres a modal of 735×282 plus a 24-unit tab, all scaled by guiModifier. The close hit area
	/// is computed in screen space to line up with the close box drawn inside the group. The
	/// full-screen background button blocks clicks behind the modal.
	/// </summary>
	public virtual void drawHelp(int windowID)
	{
		GUI.skin = homescreenSkin;
		
		float width = (735)*guiModifier();
		float height = (282)*guiModifier();
		float tabSize = (24)*guiModifier();
		
		Rect modalWindow = new Rect((Screen.width - width)/2,(Screen.height - height - tabSize)/2,width,height+tabSize);
		
		Rect txButton = new Rect(modalWindow.x+modalWindow.width-30*guiModifier(),modalWindow.y+4*guiModifier(),18*guiModifier(),16*guiModifier());
		
		if(GUI.Button(txButton,"","Background"))
		{
			helpFlag = false;	
		}
		
		GUI.Button(new Rect(0,0,Screen.width,Screen.height),"","Background");
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Resources.Load("ipad/trans_white") as Texture);
		
		GUI.BeginGroup(modalWindow);
		
		GUI.Box(new Rect(0,0,modalWindow.width,tabSize),"About","DefinitionHeaderTab");
		
		GUI.DrawTexture(new Rect(0,tabSize,width,height),Resources.Load("ipad/bg_info_en_"+((!usingiPad2())?"hd":"sd")) as Texture);
		
		GUI.Box(new Rect((modalWindow.width-30*guiModifier()),4*guiModifier(),18*guiModifier(),16*guiModifier()), "","NotecardCloseBtn");
		
		float labelSize = (20f)*guiModifier();
		
		// The text block starts at the modal's horizontal midpoint, 125 units below the tab, and
		// holds five rows of labelSize each.
		Rect labelWindow = new Rect(modalWindow.width/2,tabSize + 125*guiModifier(),300*guiModifier(),labelSize*5);
		
		GUI.BeginGroup(labelWindow);
		GUI.Label(new Rect(0,0,labelWindow.width,labelSize),"www.vendor.example","BlueDialogText");
		
		GUI.Label(new Rect(0,labelSize,labelWindow.width,labelSize),"Anatomy & Physiology","BlueDialogText");
		GUI.Label(new Rect(0,labelSize*2,labelWindow.width,labelSize),"Version "+versionCheckerReference.version,"BlueDialogText");
		GUI.Label(new Rect(0,labelSize*3,labelWindow.width,labelSize),"© Sample Press Ltd., 2007-2013.","BlueDialogText");
		GUI.Label(new Rect(0,labelSize*4,labelWindow.width,labelSize),"All Rights Reserved","BlueDialogText");
		
		GUI.EndGroup();
		
		
		
		GUI.EndGroup();
		
		GUI.skin = vbSkin;
	}

}
