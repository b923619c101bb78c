/*
 * Keeps a list of user-made notecards, each a screenshot PNG plus a thumbnail PNG with a system
 * name and a display name, and stores that list in PlayerPrefs. Awake finds the shared references
 * and rebuilds the list from PlayerPrefs. Thumbnail textures are read from disk only when
 * loadNotecardThumbs is called, and unloadNotecardThumbs releases them. makeNewNotecard captures
 * the screen, writes both PNGs to persistentDataPath, then adds the note, sorts the list and saves
 * it; removeNotecard and renameNotecard also save the list again. currentlySaving reports whether
 * that capture coroutine is still running.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using System.IO;

[Serializable]
	public class NotecardSaver : MonoBehaviour
	{
		/// <summary>
		/// The notecard count is stored as a string, so it is read back with parseInt.
		/// </summary>
		string notecardsNumberKey = "_numberCustomNotecards";
		/// <summary>
		/// Per-index key base: "prefix+i" holds "system$fileName", and the suffixes _width, _height
		/// and _name hold the other fields of entry i.
		/// </summary>
		string notecardPrefix = "_customNotecardsNumber";
		ReferenceManager refMan; 
		ObjectInspectionCamera objectInspectionScript; 
		XMLFunctions xmlFunctionsReference;
		/// <summary>
		/// Set to true when makeNewNotecard starts and back to false after its final save.
		/// </summary>
		bool currentlySaving = false;
		string timelineStr;
		
		public List<CustomNotecard> notecardList; 
		
		public virtual void Awake ()
		{
			refMan = (ReferenceManager)GameObject.Find("RefMan").GetComponent("ReferenceManager");
			xmlFunctionsReference = (XMLFunctions)GetComponent("XMLFunctions");
			GameObject cam = GameObject.Find("Main Camera");
			objectInspectionScript = (ObjectInspectionCamera)cam.GetComponent("ObjectInspectionCamera");

			    	// Clearing the list first makes loadCustomNotecardList build every entry from
			    	// PlayerPrefs.
			    	notecardList=null;
					loadCustomNotecardList();

		}
		public virtual bool isCurrentlySaving () 
		{
		return currentlySaving;
		}
		
	public virtual void  loadCustomNotecardList () 
		{
		// Defaults to "0" when the count key is missing, so a first run loads nothing.
		int notesNumber = UnityBuiltins.parseInt(PlayerPrefs.GetString(notecardsNumberKey, "0"));
		
		if(notecardList==null){
				notecardList = new List<CustomNotecard>();
			}
		if(notesNumber > 0){

					string noteStr;
					string systemStr;
					string noteFileNameStr;
					for(int i=0; i < notesNumber; i++)
					{
					noteStr = PlayerPrefs.GetString(notecardPrefix+i, string.Empty);
				
					// Empty or missing entries are skipped and add nothing to the list.
					if(noteStr != string.Empty)
							{
							// Splits at the first '$', so "Mars$shot" gives system "Mars" and file
							// "shot". Entries without a '$' are skipped.
							int delimiterIndex = noteStr.IndexOf("$");
							if(delimiterIndex > -1)
								{
								systemStr = noteStr.Substring(0,delimiterIndex);
								noteFileNameStr = noteStr.Substring(delimiterIndex+1, noteStr.Length-(delimiterIndex+1));
								// Acts only when position i is past the end of the list or its
								// thumb is still null. Entries whose thumbnails are already loaded
								// are left as they are.
								if(notecardList.Count <= i || notecardList[i].thumb==null){
								CustomNotecard newNote = new CustomNotecard(systemStr, noteFileNameStr);
								string newFilePath = Application.persistentDataPath+"/"+noteFileNameStr+"_thumb.png";
								// Past the end, a new note is appended. Otherwise the existing
								// entry at i is updated in place.
								if(notecardList.Count <= i){
								newNote.thumbPath = newFilePath;
								newNote.fileWidth = PlayerPrefs.GetInt(notecardPrefix+i+"_width");
								newNote.fileHeight = PlayerPrefs.GetInt(notecardPrefix+i+"_height");
								
								// Without a stored _name key, the display name falls back to the
								// file name.
								newNote.actualName = (PlayerPrefs.HasKey(notecardPrefix+i+"_name"))?PlayerPrefs.GetString(notecardPrefix+i+"_name"):newNote.fileName;
								notecardList.Add(newNote);
								}
								else{
								notecardList[i].thumbPath = newFilePath;
								notecardList[i].fileWidth = PlayerPrefs.GetInt(notecardPrefix+i+"_width");
								notecardList[i].fileHeight = PlayerPrefs.GetInt(notecardPrefix+i+"_height");
								
								// In this branch newNote is never added to the list; it only
								// supplies the fallback file name.
								notecardList[i].actualName = (PlayerPrefs.HasKey(notecardPrefix+i+"_name"))?PlayerPrefs.GetString(notecardPrefix+i+"_name"):newNote.fileName;
								}
								}
								
								}
				}
			}
				
			}

		
		}
	
	/// <summary>
	/// Loads every thumbnail from its thumbPath. The files must already exist, because
	/// FileMode.Open does not create them.
	/// </summary>
	public virtual void  loadNotecardThumbs () 
		{
		if(notecardList.Count > 0){
						for(int i=0; i < notecardList.Count; i++)
						{
							string newFilePath = notecardList[i].thumbPath;
							
							FileStream file = new FileStream(newFilePath,FileMode.Open);
							BinaryReader br = new BinaryReader(file);
						
							byte[] tex = br.ReadBytes((int)file.Length);
							br.Close();
							file.Close();
							
							// The starting size is 155x125 when either screen side is 1024 and
							// 310x250 otherwise. LoadImage then resizes the texture to the PNG's
							// own size.
							Texture2D t = new Texture2D((Screen.width==1024 || Screen.height==1024)?155:310,(Screen.width==1024 || Screen.height==1024)?125:250,TextureFormat.RGB24,false);
							t.LoadImage(tex);
							t.Apply();
							notecardList[i].thumb = t;
						}
			}
		}
		
	/// <summary>
	/// Drops each thumbnail reference first, so UnloadUnusedAssets can free textures that nothing
	/// uses any more.
	/// </summary>
	public virtual void  unloadNotecardThumbs () 
		{
		if(notecardList.Count > 0){
						for(int i=0; i < notecardList.Count; i++)
						{
							notecardList[i].thumb = null;
						}
						Resources.UnloadUnusedAssets();
						
			}
			
			
		}
		
	/// <summary>
	/// Reads the full-size image "&lt;fileName&gt;.png" and creates the texture with the width and
	/// height stored for the note.
	/// </summary>
	public virtual Texture2D loadNotecardImage(CustomNotecard note) 
		{
			
						string filePath = Application.persistentDataPath+"/"+note.fileName+".png";
						
						FileStream file = new FileStream(filePath,FileMode.Open);
						BinaryReader br = new BinaryReader(file);
						
						byte[] tex = br.ReadBytes((int)file.Length);
						br.Close();
						file.Close();
						
						Texture2D t = new Texture2D(note.fileWidth,note.fileHeight,TextureFormat.RGB24,false);
						t.LoadImage(tex);
						t.Apply();
						return t;

		}
	/// <summary>
	/// Finds the note with == and is true only if it is in the list and not first.
	/// </summary>
	public virtual bool  hasPreviousNotecard (CustomNotecard note) 
		{
		            var i = 0;
					while (i < notecardList.Count) {
						if (note == notecardList[i]) {
							return i > 0;
						}
						i++;
					}
					return false;
			}
		
	/// <summary>
	/// Precondition: the note is in the list and not first. At index 0 the lookup of i - 1 throws.
	/// </summary>
	public virtual CustomNotecard getPreviousNotecard (CustomNotecard note) 
		{
		            var i = 0;
					while (i < notecardList.Count) {
						if (note == notecardList[i]) {
							return notecardList[i - 1];
						}
						i++;
					}
					return null;
			}
		
	/// <summary>
	/// True only if the note is in the list and is not the last entry.
	/// </summary>
	public virtual bool  hasNextNotecard (CustomNotecard note) 
		{
			var i = 0;
					while (i < notecardList.Count) {
						if (note == notecardList[i]) {
							return i < notecardList.Count - 1;
						}
						i++;
					}
					return false;
			}
		
	/// <summary>
	/// Precondition: the note is in the list and not last. For the last entry, i + 1 is out of
	/// range.
	/// </summary>
	public virtual CustomNotecard getNextNotecard (CustomNotecard note) 
		{
			var i = 0;
					while (i < notecardList.Count) {
						if (note == notecardList[i]) {
							return notecardList[i + 1];
						}
						i++;
					}
					return null;
			}
		
	/// <summary>
	/// Deletes the keys of indices that the shorter list no longer uses. For example, if 5 were
	/// stored and 3 remain, the keys for indices 3 and 4 are removed.
	/// </summary>
	public virtual void  saveCurrentNotecardsList () 
		{
				//Clear previous notes on new file save or reset
				var previousCount = notecardList.Count;
				var count = UnityBuiltins.parseInt(PlayerPrefs.GetString(notecardsNumberKey, "0"));
			
				if(count > previousCount){
			
			for(int i = previousCount;i < count; i++) {
			PlayerPrefs.DeleteKey(notecardPrefix+i);
			PlayerPrefs.DeleteKey(notecardPrefix+i+"_width");
			PlayerPrefs.DeleteKey(notecardPrefix+i+"_height");
				PlayerPrefs.DeleteKey(notecardPrefix+i+"_name");
			
			}
						
				}
						//Save note number
						PlayerPrefs.SetString(notecardsNumberKey, notecardList.Count.ToString());
						
						for(int i=0; i < notecardList.Count; i++)
						{
						// The '$' join is the format that loadCustomNotecardList splits back
						// apart.
						PlayerPrefs.SetString(notecardPrefix+i, notecardList[i].system + "$" + notecardList[i].fileName);
						PlayerPrefs.SetInt(notecardPrefix+i+"_width",notecardList[i].fileWidth);
						PlayerPrefs.SetInt(notecardPrefix+i+"_height",notecardList[i].fileHeight);
						PlayerPrefs.SetString(notecardPrefix+i+"_name",notecardList[i].actualName);
						}
						// Writes the PlayerPrefs changes to disk right away.
						PlayerPrefs.Save();


			}
		
	/// <summary>
	/// Orders notes by the order of the GUI menu's systems and keeps their relative order within
	/// each system. Notes whose system matches no entry in that list are not carried over.
	/// </summary>
	public virtual void  sortNotecardList () 
		{
		List<CustomNotecard> newList  = new List<CustomNotecard>(); 
		List<systemObject> systemList = refMan.guiMenu().systems;
		systemObject s;
		int i;
		foreach(var item in systemList){
		s = item;
		for(i=0;i<notecardList.Count;i++){
		if(notecardList[i].system == s.name)newList.Add(notecardList[i]);
		}
		}
			notecardList = newList;

			}
		
	/// <summary>
	/// Makes a new width x height texture by sampling the source with bilinear interpolation.
	/// </summary>
	public virtual Texture2D  resizeScreenshot (Texture2D tex,int width,int height) 
		{
		Debug.Log("Resizing screenshot");
		
		Texture2D result;
		result = new Texture2D(width,height);
		
		// Bilinear sampling between the four neighbouring source pixels.
		float fracX;
		fracX = 0.0f;
		float fracY;
		fracY = 0.0f;
		float invFracX;
		invFracX = 0.0f;
		float invFracY;
		invFracY = 0.0f;
		int x1;
		x1 = 0;
		int y1;
		y1 = 0;
		int y0;
		y0 = 0;
		int x0;
		x0 = 0;
		Color c00;
		c00 = new Color();
		Color c10;
		c10 = new Color();
		Color c01;
		c01 = new Color();
		Color c11;
		c11 = new Color();
		float green;
		green = 0.0f;
		float red;
		red = 0.0f;
		float blue;
		blue = 0.0f;
		float top;
		top = 0.0f;
		float bottom;
		bottom = 0.0f;
		float ratioX;
		ratioX = 0.0f;
		// This is the number of source pixels per target pixel. For example, 1012 source pixels
		// over a 155-pixel target gives about 6.53.
		ratioX = UnityBuiltins.parseFloat(tex.width) / UnityBuiltins.parseFloat(width);
		float ratioY;
		ratioY = 0.0f;
		ratioY = UnityBuiltins.parseFloat(tex.height) / UnityBuiltins.parseFloat(height);
		for(int px = 0; px < width; px++)
		{
			for(int py = 0; py < height; py++)
			{
				// With a ratio of 6.53, px 10 maps to 65.3, so x0 is 65 and fracX is 0.3.
				x0 = UnityBuiltins.parseInt(Mathf.Floor(px * ratioX));
				y0 = UnityBuiltins.parseInt(Mathf.Floor(py * ratioY));
				x1 = (x0+1);
				// At the right and top edges the neighbour is clamped to the same pixel, so
				// GetPixel stays inside the texture.
				if(x1 >= tex.width)
				{
					x1 = x0;
				}
				y1 = (y0+1);
				if(y1 >= tex.height)
				{
					y1 = y0;
				}
				fracX = ((px * ratioX)-x0);
				fracY = ((py * ratioY)-y0);
				invFracX = (1.0f - fracX);
				invFracY = (1.0f - fracY);
				c00 = tex.GetPixel(x0, y0);
				c10 = tex.GetPixel(x1, y0);
				c01 = tex.GetPixel(x0, y1);
				c11 = tex.GetPixel(x1, y1);
				// Each channel is blended horizontally (top and bottom rows) and then vertically.
				// Alpha is not sampled and stays at the default of the three-argument Color.
				top = ((invFracX * c00.b) + (fracX * c10.b));
				bottom = ((invFracX * c01.b) + (fracX * c11.b));
				blue = ((invFracY * UnityBuiltins.parseFloat(top)) + (fracY * UnityBuiltins.parseFloat(bottom)));
				top = ((invFracX * c00.g) + (fracX * c10.g));
				bottom = ((invFracX * c01.g) + (fracX * c11.g));
				green = ((invFracY * UnityBuiltins.parseFloat(top)) + (fracY * UnityBuiltins.parseFloat(bottom)));
				top = ((invFracX * c00.r) + (fracX * c10.r));
				bottom = ((invFracX * c01.r) + (fracX * c11.r));
				red = ((invFracY * UnityBuiltins.parseFloat(top)) + (fracY * UnityBuiltins.parseFloat(bottom)));
				result.SetPixel(px, py, new Color(red, green, blue));
			}
		}
		result.Apply();
		return result;
		}
		
	/// <summary>
	/// An exact, case-sensitive match on the display name.
	/// </summary>
	public virtual bool  hasNotecardNamed (string newName) 
		{
		
		int i = 0;
					while (i < notecardList.Count) {

					if (notecardList[i].actualName == newName) {
							return true;
						}

					i++;

					}
					return false;

			}
		
	/// <summary>
	/// Returns positions in notecardList. They stay valid only until the list is next changed or
	/// sorted.
	/// </summary>
	public virtual List<int> getNotecardsForSystem (string systemName) 
		{

		var systemNotes = new List<int>();
			for(int i=0; i< notecardList.Count; i++){
				
				if(notecardList[i].system==systemName) systemNotes.Add(i);
			}
			return systemNotes;
			}
		
	public virtual string  getNewNotecardName (string systemName, string newName, bool fixNumber) 
		{
		int count = 2;
			string sent;
			sent= newName;
			// An empty or null name falls back to systemName, which then serves as the base for
			// numbered suffixes.
			if (newName == null || newName == string.Empty) {
				newName = systemName;

			}
			// With fixNumber the name is always numbered, starting at " 1". For example, if "Mars
			// 1" exists, the result is "Mars 2".
			if (fixNumber == true) { /// fix system screenshots defaults

				count = 1;
					sent = newName+" "+(count);
				   count++;
				while (hasNotecardNamed(sent)) {

					sent = newName;

					sent = sent + " " + count;
					count += 1;
				}
			} else {
				// Without fixNumber the name is kept if it is free. Otherwise " 2", " 3" and so on
				// are tried, each built from the base so suffixes never stack.
				while (hasNotecardNamed(sent)) {

					sent = newName;

					sent = sent + " " + count;
					count += 1;

				}
			}
			newName = sent;
		return newName;
		} 
		
	/// <summary>
	/// A coroutine, so it must be run with StartCoroutine. Its yields spread the work across
	/// frames.
	/// </summary>
	public virtual IEnumerator  makeNewNotecard (string systemName, string newName) 
		{

			
		  currentlySaving = true;
			// We should only read the screen after all rendering is complete
			yield return new WaitForFixedUpdate ();
		
			// Waiting for the end of the frame lets ReadPixels see the finished frame.
			yield return new WaitForEndOfFrame ();
			
			Debug.Log("makeNewNotecard");
						

						//Create new note
						CustomNotecard note = new CustomNotecard(systemName, newName);
						note.fileWidth = Screen.width;
						note.fileHeight = Screen.height;
						note.actualName = newName;
						
						//Create Screenshot
						var shot = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
						shot.ReadPixels(new Rect(0,0,Screen.width,Screen.height), 0, 0); 
						
						// The image is named after newName. loadNotecardImage later reads it back
						// by the note's fileName.
						string filePath = Application.persistentDataPath+"/"+newName+".png";
						//Save Image
						
						byte[] bytes = shot.EncodeToPNG();
						
						Debug.Log("Saving screenshot: "+filePath);
						//Write to File
						FileStream file = new FileStream(filePath,FileMode.Create);
						BinaryWriter bw = new BinaryWriter(file);
						bw.Write(bytes);
						bw.Close();
						file.Close();
						
						//Save thumbnail
						
						var pixels = shot.GetPixels(6, 0, Screen.width-12, Screen.height);//Crop black borders
						var cropped = new Texture2D(Screen.width-12, Screen.height);
						cropped.SetPixels(pixels);
						cropped.Apply();
						// The thumbnail is 155x125 scaled by the menu's GUI modifier.
						var thumb = resizeScreenshot(cropped,(int)(155 * refMan.guiMenu().guiModifier()),(int)(125 * refMan.guiMenu().guiModifier()));
						// Yields one frame after the per-pixel resize and before the thumbnail is
						// written.
						yield return null;
						string newFilePath = Application.persistentDataPath+"/"+newName+"_thumb.png";
						
						bytes = thumb.EncodeToPNG();
						
						Debug.Log("Saving thumbnail: "+newFilePath);
						//Write to File
						file = new FileStream(newFilePath,FileMode.Create);
						bw = new BinaryWriter(file);
						bw.Write(bytes);
						bw.Close();
						file.Close();
						
						
						Destroy(shot);
						shot=null;
						Destroy(cropped);
						cropped = null;
						Destroy(thumb);
						thumb = null;
						
						System.Array.Clear(bytes, 0, bytes.Length-1);
						bytes = null;
						
						System.Array.Clear(pixels,0, pixels.Length);
						pixels = null;
						
						file=null;
						bw = null;
			
						// Only the path is stored. The note's thumbnail texture stays unset until
						// loadNotecardThumbs reads it.
						note.thumbPath = newFilePath;
			
						
						notecardList.Add(note);
						// Sorting before saving makes the stored indices follow the sorted order.
						sortNotecardList();
						saveCurrentNotecardsList();
					
						Resources.UnloadUnusedAssets();
						System.GC.Collect();
						currentlySaving = false;
			
			
		}
		
	/// <summary>
	/// The index is a position in notecardList. This removes only the list entry and its
	/// PlayerPrefs keys and leaves the PNG files on disk.
	/// </summary>
	public virtual void  removeNotecard (int noteIndex) 
		{
		notecardList.RemoveAt(noteIndex);
		sortNotecardList();
		saveCurrentNotecardsList();
		}

	public virtual void  renameNotecard (int noteIndex, string newName) 
		{
			var count = 2;
			var sent = newName;
				// A name already taken gets a suffix. For example, renaming to "Moon" when "Moon"
				// exists gives "Moon 2"; the note's own current name also counts as taken.
				while (hasNotecardNamed(sent)) {
					
				sent = newName;
					
				sent = sent + " " +count;
				count+=1;						
				}
			
			notecardList[noteIndex].actualName = sent;
			saveCurrentNotecardsList();
			}
		
	public virtual void  Update () 
		{


			}
		
		}
