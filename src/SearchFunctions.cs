using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ReferenceManager : MonoBehaviour
{
    private Main_VB mainScriptReference;

    private XMLFunctions xmlFunctionsReference;

    private SelectionFunctions selectionFunctionsReference;

    private ObjectInspectionCamera objectInspectionScript;

    private VisibilityFunctions visibilityFunctionsReference;

    private GUIFunctions guiFunctionsReference;

    private LabelFunctions labelFunctionsReference;

    private CameraFunctions cameraFunctionsReference;

    private LoadingFunctions loadingFunctionsReference;

    private UtilityFunctions utilityFunctionsReference;

    private KeyboardMouseFunctions keyboardMouseFunctionsReference;

    private TimelineManagerFunctions timelineManagerFunctionsReference;

    private guiMenu guiMenuReference;

    private mobileControlFunctions mobileControlFunctionsReference;

    private TelestraterManager telestraterManagerReference;

    private QuizManager quizManagerReference;

    private SearchFunctions searchFunctionsReference;

    private PronunciationManager pronunciationManagerReference;

    private NotecardSaver notecardSaverReference;

    private MenuSwipeController menuSwipeReference;

    private FreemiumController freemiumManagerReference;

    public virtual MenuSwipeController menuSwipeController()
    {
        return menuSwipeReference;
    }

    public virtual TelestraterManager telestrater()
    {
        return telestraterManagerReference;
    }

    public virtual XMLFunctions xmlFunctions()
    {
        return xmlFunctionsReference;
    }

    public virtual VisibilityFunctions visibilityFunctions()
    {
        return visibilityFunctionsReference;
    }

    public virtual Main_VB main_VB()
    {
        return mainScriptReference;
    }

    public virtual SelectionFunctions selectionFunctions()
    {
        return selectionFunctionsReference;
    }

    public virtual global:: guiMenu guiMenu()
    {
        return guiMenuReference;
    }

    public virtual GUIFunctions guiFunctions()
    {
        return guiFunctionsReference;
    }

    public virtual CameraFunctions cameraFunctions()
    {
        return cameraFunctionsReference;
    }

    public virtual ObjectInspectionCamera objectInspectionCamera()
    {
        return objectInspectionScript;
    }

    public virtual QuizManager quizManager()
    {
        return quizManagerReference;
    }

    public virtual TimelineManagerFunctions timelineManager()
    {
        return timelineManagerFunctionsReference;
    }

    public virtual UtilityFunctions utilityFunctions()
    {
        return utilityFunctionsReference;
    }

    public virtual SearchFunctions searchFunctions()
    {
        return searchFunctionsReference;
    }

    public virtual NotecardSaver notecardSaver()
    {
        return notecardSaverReference;
    }

    public virtual FreemiumController freemiumMan()
    {
        return freemiumManagerReference;
    }

    /// <summary>
    /// Finds each helper by the name of its scene object. A reference stays null when the object or
    /// component is absent, so callers must allow for null.
    /// </summary>
    public virtual void Awake()
    {
        GameObject gameObject = GameObject.Find("Telestrater");
        TelestraterManager telestraterManager;
        if (gameObject != null)
        {
            telestraterManager = (TelestraterManager)gameObject.GetComponent("TelestraterManager");
            if (telestraterManager != null)
                telestraterManagerReference = telestraterManager;
            else
                telestraterManagerReference = null;
        }
        else
            telestraterManagerReference = null;
        GameObject gameObject2 = GameObject.Find("FreeMan");
        FreemiumController freemiumController;
        if (gameObject2 != null)
        {
            freemiumController = (FreemiumController)gameObject2.GetComponent("FreemiumController");
            if (freemiumController != null)
                freemiumManagerReference = freemiumController;
            else
                freemiumManagerReference = null;
        }
        else
            freemiumManagerReference = null;
        GameObject gameObject3 = GameObject.Find("QuizMan");
        QuizManager quizManager;
        if (gameObject3 != null)
        {
            quizManager = (QuizManager)gameObject3.GetComponent("QuizManager");
            if (quizManager != null)
                quizManagerReference = quizManager;
            else
                quizManagerReference = null;
        }
        else
            quizManagerReference = null;
        // Most helpers live on the "Body" object, and this one lookup is reused for all of them.
        GameObject gameObject4 = GameObject.Find("Body");
        XMLFunctions xMLFunctions;
        if (gameObject4 != null)
        {
            xMLFunctions = (XMLFunctions)gameObject4.GetComponent("XMLFunctions");
            if (xMLFunctions != null)
                xmlFunctionsReference = xMLFunctions;
            else
                xmlFunctionsReference = null;
        }
        else
            xmlFunctionsReference = null;
        VisibilityFunctions visibilityFunctions;
        if (gameObject4 != null)
        {
            visibilityFunctions = (VisibilityFunctions)gameObject4.GetComponent("VisibilityFunctions");
            if (visibilityFunctions != null)
                visibilityFunctionsReference = visibilityFunctions;
            else
                visibilityFunctionsReference = null;
        }
        else
            visibilityFunctionsReference = null;
        Main_VB main_VBScript;
        if (gameObject4 != null)
        {
            main_VBScript = (Main_VB)gameObject4.GetComponent("Main_VB");
            if (main_VBScript != null)
                mainScriptReference = main_VBScript;
            else
                mainScriptReference = null;
        }
        else
            mainScriptReference = null;
        SelectionFunctions selectionFunctions;
        if (gameObject4 != null)
        {
            selectionFunctions = (SelectionFunctions)gameObject4.GetComponent("SelectionFunctions");
            if (selectionFunctions != null)
                selectionFunctionsReference = selectionFunctions;
            else
                selectionFunctionsReference = null;
        }
        else
            selectionFunctionsReference = null;
        guiMenu guiMenu;
        if (gameObject4 != null)
        {
            guiMenu = (global::guiMenu)gameObject4.GetComponent("guiMenu");
            if (guiMenu != null)
                guiMenuReference = guiMenu;
            else
                guiMenuReference = null;
        }
        else
            guiMenuReference = null;
        NotecardSaver notecardSaver;
        if (gameObject4 != null)
        {
            notecardSaver = (NotecardSaver)gameObject4.GetComponent("NotecardSaver");
            if (notecardSaver != null)
                notecardSaverReference = notecardSaver;
            else
                notecardSaverReference = null;
        }
        else
            notecardSaverReference = null;
        GUIFunctions gUIFunctions;
        if (gameObject4 != null)
        {
            gUIFunctions = (GUIFunctions)gameObject4.GetComponent("GUIFunctions");
            if (gUIFunctions != null)
                guiFunctionsReference = gUIFunctions;
            else
                guiFunctionsReference = null;
        }
        else
            guiFunctionsReference = null;
        CameraFunctions cameraFunctions;
        if (gameObject4 != null)
        {
            cameraFunctions = (CameraFunctions)gameObject4.GetComponent("CameraFunctions");
            if (cameraFunctions != null)
                cameraFunctionsReference = cameraFunctions;
            else
                cameraFunctionsReference = null;
        }
        else
            cameraFunctionsReference = null;
        TimelineManagerFunctions timelineManagerFunctions;
        if (gameObject4 != null)
        {
            timelineManagerFunctions = (TimelineManagerFunctions)gameObject4.GetComponent("TimelineManagerFunctions");
            if (timelineManagerFunctions != null)
                timelineManagerFunctionsReference = timelineManagerFunctions;
            else
                timelineManagerFunctionsReference = null;
        }
        else
            timelineManagerFunctionsReference = null;
        UtilityFunctions utilityFunctions;
        if (gameObject4 != null)
        {
            utilityFunctions = (UtilityFunctions)gameObject4.GetComponent("UtilityFunctions");
            if (utilityFunctions != null)
                utilityFunctionsReference = utilityFunctions;
            else
                utilityFunctionsReference = null;
        }
        else
            utilityFunctionsReference = null;
        SearchFunctions searchFunctions;
        if (gameObject4 != null)
        {
            searchFunctions = (SearchFunctions)gameObject4.GetComponent("SearchFunctions");
            if (searchFunctions != null)
                searchFunctionsReference = searchFunctions;
            else
                searchFunctionsReference = null;
        }
        else
            searchFunctionsReference = null;
        GameObject gameObject5 = GameObject.Find("Main Camera");
        if (gameObject5 != null)
        {
            ObjectInspectionCamera objectInspectionCamera = (ObjectInspectionCamera)gameObject5.GetComponent("ObjectInspectionCamera");
            if (objectInspectionCamera != null)
                objectInspectionScript = objectInspectionCamera;
            else
                objectInspectionScript = null;
        }
        else
            objectInspectionScript = null;
        if (gameObject4 != null)
        {
            PronunciationManager pronunciationManager = (PronunciationManager)gameObject4.GetComponent("PronunciationManager");
            if (pronunciationManager != null)
                pronunciationManagerReference = pronunciationManager;
            else
                pronunciationManagerReference = null;
        }
        else
            pronunciationManagerReference = null;
        if (gameObject4 != null)
        {
            MenuSwipeController menuSwipeController = (MenuSwipeController)gameObject4.GetComponent("MenuSwipeController");
            if (menuSwipeController != null)
                menuSwipeReference = menuSwipeController;
            else
                menuSwipeReference = null;
        }
        else
            menuSwipeReference = null;
    }

    public virtual PronunciationManager proMan()
    {
        return pronunciationManagerReference;
    }

    public virtual void Update()
    {
    }
}

/// <summary>
/// One searchable entry: key is the lowercased text, val is the object id, and origStr is the text
/// as given.
/// </summary>
[Serializable]
public class TextDataUnit
{
    public string key;

    public object val;

    public string origStr;

    public TextDataUnit(string newKey, object newVal, string newOrigStr)
    {
        key = newKey;
        val = newVal;
        origStr = newOrigStr;
    }
}

/// <summary>
/// One scored hit, with its similarity and the leading word of its system's name.
/// </summary>
[Serializable]
public class ResultObject
{
    public string key;

    public int val;

    public float similarity;

    public string origStr;

    public string system;

    public ResultObject(string newKey, int newVal, float newSimilarity, string newOrigStr, string newSystem)
    {
        key = newKey;
        val = newVal;
        similarity = newSimilarity;
        origStr = newOrigStr;
        system = newSystem;
    }
}

[Serializable]
public class SearchFunctions : MonoBehaviour
{
    private float tokenSize;

    private float tolerance;

    private float procTime;

    private float procDelay;

    private int searchesPerFrame;

    private Array textData;

    private Array neutralTextData;

    private Array maleTextData;

    private Array femaleTextData;

    private string lastGender;

    public bool changedGender;

    private Array tokenData;

    private Array neutralTokenData;

    private Array maleTokenData;

    private Array femaleTokenData;

    private string searchTerm;

    private Hashtable inputVector;

    private Array resultArray;

    private float idx;

    private Array sortedIndexResults;

    private string initiator;

    private string terminator;

    private Array lastResult;

    private bool redoSearch;

    private float lastSearchEndTime;

    private bool searchOn;

    private bool initialized;

    private UtilityFunctions utilityFunctionsReference;

    private XMLFunctions xmlFunctionsReference;

    private Main_VB mainScriptReference;

    public SearchFunctions()
    {
        initiator = "#";
        terminator = "%";
    }

    /// <summary>
    /// tokenSize 3 sets the triplet length. tolerance caps the accepted score, and searchesPerFrame
    /// limits the work done each frame.
    /// </summary>
    public virtual void Start()
    {
        tokenSize = 3;
        tolerance = 1f;
        procTime = 0.1f;
        procDelay = 0.1f;
        searchesPerFrame = 150;
        redoSearch = false;
        lastSearchEndTime = -1;
        textData = new Array();
        neutralTextData = new Array();
        maleTextData = new Array();
        femaleTextData = new Array();
        tokenData = new Array();
        maleTokenData = new Array();
        femaleTokenData = new Array();
        neutralTokenData = new Array();
        searchOn = false;
        utilityFunctionsReference = (UtilityFunctions)GetComponent("UtilityFunctions");
        xmlFunctionsReference = (XMLFunctions)GetComponent("XMLFunctions");
        mainScriptReference = (Main_VB)GetComponent("Main_VB");
    }

    public virtual void ClearArrays()
    {
        textData.Clear();
        neutralTextData.Clear();
        maleTextData.Clear();
        femaleTextData.Clear();
        tokenData.Clear();
        maleTokenData.Clear();
        femaleTokenData.Clear();
        neutralTokenData.Clear();
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void Update()
    {
        bool flag = true;
        // Switching gender repoints textData and tokenData at the matching combined arrays. Both
        // must switch together, because searchData reads them by the same index.
        if (lastGender != mainScriptReference.gender && initialized)
        {
            lastGender = mainScriptReference.gender;
            changedGender = true;
            if (mainScriptReference.gender == "female")
            {
                textData = femaleTextData;
                tokenData = femaleTokenData;
            }
            else if (mainScriptReference.gender == "male")
            {
                textData = maleTextData;
                tokenData = maleTokenData;
            }
        }
        // The search is spread over frames. Each frame scores up to searchesPerFrame entries,
        // starting at idx, so the UI stays responsive.
        if (searchOn == flag)
        {
            changedGender = false;
            for (int i = 0; i < searchesPerFrame && idx < textData.length; i++)
            {
                searchData(idx++);
            }

            // Once every entry is scored, results are ordered by selection, highest similarity
            // first. Because the test is strict, ties keep their original order.
            if (!(idx < textData.length))
            {
                Array array = new Array();
                float num = -1;
                int num2 = 0;
                float num3 = 0;
                while (resultArray.length > 0)
                {
                    num2 = -1;
                    num = -1;
                    for (int j = 0; j < resultArray.length; j++)
                    {
                        num3 = ((ResultObject)resultArray[j]).similarity;
                        if (!(num3 <= num))
                        {
                            num = num3;
                            num2 = j;
                        }
                    }

                    array.Push(resultArray[num2]);
                    resultArray.RemoveAt(num2);
                }

                lastResult = array;
                searchOn = false;
            }
        }
    }

    /// <summary>
    /// Publishes the prebuilt index as the latest result instead of running a search.
    /// </summary>
    public virtual void returnAlphabeticalIndex()
    {
        lastResult = sortedIndexResults;
        searchOn = false;
    }

    /// <summary>
    /// Builds an index of every current entry, each given similarity 1 and sorted by original text.
    /// </summary>
    public virtual void prepareAlphabeticalIndexes()
    {
        int num = 0;
        string text = string.Empty;
        resultArray = new Array();
        num = 0;
        while (num < textData.length)
        {
            text = findSystemName(RuntimeServices.UnboxInt32(((TextDataUnit)textData[num]).val));
            ResultObject val = new ResultObject(((TextDataUnit)textData[num]).key, RuntimeServices.UnboxInt32(((TextDataUnit)textData[num]).val), 1, ((TextDataUnit)textData[num]).origStr, text);
            resultArray.push(val);
            num++;
        }

        var array = new Array();
        sortedIndexResults = new Array();
        string text2 = "zzzzzzzzzzzz";
        int num2 = 0;
        string strA = string.Empty;
        // Selection sort by origStr, using a case-sensitive culture comparison. The "z" string
        // only serves as the starting upper bound.
        while (resultArray.length > 0)
        {
            num2 = -1;
            text2 = "zzzzzzzzzzzz";
            int num3 = 0;
            while (num3 < resultArray.length)
            {
                strA = ((ResultObject)resultArray[num3]).origStr;
                if (string.Compare(strA, text2, false) < 0)
                {
                    text2 = strA;
                    num2 = num3;
                }

                num3++;
            }

            // Entries that sort before "A", such as digits or symbols, are held aside and appended
            // after the letters.
            if (string.Compare(text2, "A", false) < 0)
                array.Push(resultArray[num2]);
            else
                sortedIndexResults.Push(resultArray[num2]);

            resultArray.RemoveAt(num2);
        }

        for (num = 0; num < array.length; num = checked(num + 1))
            sortedIndexResults.Push(array[num]);
    }

    public virtual void resetSearchTerms()
    {
        textData = new Array();
    }

    public virtual bool isSearching()
    {
        return searchOn;
    }

    public virtual Array getLatestResults()
    {
        return lastResult;
    }

    /// <summary>
    /// Layer 10 is male, 11 is female, and anything else is neutral. Text after "#" is dropped, and
    /// square brackets become parentheses. The lowercased key is used for matching, while origStr
    /// keeps the casing for display and sorting.
    /// </summary>
    public virtual void addEntry(string key, int val, int genderLayer)
    {
        if (key.IndexOf("#") != -1)
            key = key.Substring(0, key.IndexOf("#"));
        key = key.Replace("[", "(");
        key = key.Replace("]", ")");
        if (genderLayer == 10)
            maleTextData.push(new TextDataUnit(key.ToLower(), val, key));
        else if (genderLayer == 11)
            femaleTextData.push(new TextDataUnit(key.ToLower(), val, key));
        else
            neutralTextData.push(new TextDataUnit(key.ToLower(), val, key));
    }

    /// <summary>
    /// Trims leading and trailing spaces and drops words shorter than 3 letters. It then resets the
    /// result state; Update performs the actual scoring.
    /// </summary>
    public virtual void search(string str)
    {
        for (; str.Length > 0 && str.LastIndexOf(" ") == str.Length - 1;)
            str = str.Substring(0, str.LastIndexOf(" "));

        for (; str.IndexOf(" ") == 0;)
            str = str.Substring(1, str.Length - 1);

        searchTerm = str.ToLower();
        Array array = (Array)(System.Array)searchTerm.Split(new char[] {
            ' '
        });
        string text = string.Empty;
        for (int i = 0; i < array.length; i = checked(i + 1))
            if ((array[i] as string).Length >= 3)
                if (text != string.Empty)
                    text = text + " " + array[i];
                else
                {
                    text = (string)RuntimeServices.Coerce(array[i], typeof(string));
                }

        searchTerm = text;
        inputVector = createTokenVector(searchTerm);
        resultArray = new Array();
        // Restarts at the first entry. While searchOn is true, Update keeps advancing idx.
        idx = 0;
        searchOn = true;
    }

    public virtual void initialize()
    {
        int num = default(int);
        neutralTokenData.Clear();
        System.GC.Collect();
        num = 0;
        // Token vectors are built per list before the lists are concatenated below. That way every
        // text entry and its vector stay at the same index.
        while (num < neutralTextData.length)
        {
            neutralTokenData.push(
				createTokenVector(
					((
						TextDataUnit)neutralTextData[num]).key));
            num = checked(num + 1);
        }

        num = 0;
        while (num < femaleTextData.length)
        {
            femaleTokenData.push(
				createTokenVector(
					((
						TextDataUnit)femaleTextData[num]).key));
            num = checked(num + 1);
        }

        num = 0;
        while (num < maleTextData.length)
        {
            maleTokenData.push(
				createTokenVector(
					((
						TextDataUnit)maleTextData[num]).key));
            num = checked(num + 1);
        }

        // Neutral entries come first in both combined lists. A gender list therefore also searches
        // every entry added with a layer other than 10 or 11.
        femaleTextData =
			neutralTextData
				.Concat(
					femaleTextData);
        maleTextData =
			neutralTextData
				.Concat(
					maleTextData);
        femaleTokenData =
			neutralTokenData
				.Concat(
					femaleTokenData);
        maleTokenData =
			neutralTokenData
				.Concat(
					maleTokenData);
        // Any gender other than "female" or "male" leaves textData and tokenData unchanged.
        if (mainScriptReference.gender == "female")
        {
            textData = femaleTextData;
            tokenData = femaleTokenData;
        }
        else if (mainScriptReference.gender == "male")
        {
            textData = maleTextData;
            tokenData = maleTokenData;
        }

        lastGender = mainScriptReference.gender;
        initialized = true;
        // Needs textData set above, because the index is built only from the current gender's
        // entries.
        prepareAlphabeticalIndexes();
    }

    /// <summary>
    /// Returns the text before the first space in the name of the object's system, or an empty
    /// string when that name has no space.
    /// </summary>
    private string findSystemName(int objId)
    {
        GameObject gameObject = null;
        GameObject gameObject2 = null;
        string empty = string.Empty;
        gameObject =
			(
				GameObject)
					RuntimeServices.Coerce(
						xmlFunctionsReference
							.getGamObjHash()[
									objId],
						typeof(GameObject));
        gameObject2 =
			utilityFunctionsReference
				.findSystem(gameObject);
        if (gameObject2.name.IndexOf(" ") != -1)
            empty = gameObject2.name.Substring(0, gameObject2.name.IndexOf(" "));

        return empty;
    }

    private void searchData(float ti)
    {
        string text = string.Empty;
        text =
			findSystemName(
				RuntimeServices.UnboxInt32(
					((
						TextDataUnit)textData[(int)ti]).val));
        ResultObject val =
			new ResultObject(
				((
					TextDataUnit)textData[(int)ti]).key,
				RuntimeServices.UnboxInt32(
					((
						TextDataUnit)textData[(int)ti]).val),
				cosineMeasure(
					inputVector,
					(Hashtable)
						RuntimeServices.Coerce(
							tokenData[(int)ti],
							typeof(Hashtable))),
				((
					TextDataUnit)textData[(int)ti]).origStr,
				text);
        Array array = (Array)(System.Array)searchTerm.Split(new char[] {
            ' '
        });
        float num = 0;
        float num2 = default(float);
        // Word bonus: a search word of at least tokenSize letters scores 1 if it appears anywhere
        // in the key. A shorter word scores 0.75 at the start of the key, or 0.5 if it sits at the
        // key's last index.
        for (float num3 = 0; num3 < array.length; num3 = num3 + 1f)
            if (!((array[(int)num3] as string).Length < tokenSize))
            {
                if (((
					TextDataUnit)textData[(int)ti]).key.IndexOf(array[(int)num3] as string) != -1)
                    num = num + 1f;
            }
            else if (((
					TextDataUnit)textData[(int)ti]).key.IndexOf(array[(int)num3] as string) == 0)
                num = num + 0.75f;
            else if (((
					TextDataUnit)textData[(int)ti]).key.IndexOf(array[(int)num3] as string) == ((
					TextDataUnit)textData[(int)ti]).key.Length - 1)
                num = num + 0.5f;
        // Averages the bonus over all search words. For example, with 2 words of which 1 matches
        // and a cosine of 0.8, the score becomes (0.8 + 0.5) / 2 = 0.65.
        num2 = num / array.length;
        if (num != 0)
            val.similarity = (val.similarity + num2) / 2;
        // Keeps results scoring up to tolerance (1). The string comparison also lets values that
        // print the same as 1 at seven significant digits pass. An entry is kept only when at
        // least one word matched.
        if (val.similarity <= tolerance || val.similarity.ToString("G7") == tolerance.ToString("G7"))
            if (!(num <= 0))
            {
                // Circulatory entries get +10, so the descending sort in Update always ranks them
                // above every other system.
                if (val.system == "Circulatory")
                    val.similarity = val.similarity + 10;
                resultArray.push(val);
            }
    }

    private Hashtable createTokenVector(string str)
    {
        Hashtable hashtable = new Hashtable();
        Hashtable hashtable2 = new Hashtable();
        float num = default(float);
        float num2 = default(float);
        string text;
        // Builds letter-triplet counts padded with initiator and terminator. For "abc" with
        // tokenSize 3, the loop runs for -1, 0 and 1 and yields "#ab", "abc" and "bc%". Each count
        // of 1 is then divided by sqrt(3), giving about 0.577 each. An empty string yields no
        // triplets and an empty map.
        for (num2 = -1; num2 < str.Length - tokenSize + 2f; num2 = num2 + 1f)
        {
            text = string.Empty;
            if (num2 == -1)
            {
                text = text + initiator;
                text = text + str.Substring(0, (int)(tokenSize - 1));
            }
            else if (num2 == str.Length - tokenSize + 1f)
            {
                text = text + str.Substring((int)num2, (int)(tokenSize - 1));
                text = text + terminator;
            }
            else
                text = text + str.Substring((int)num2, (int)tokenSize);

            // Each map holds its trigram vector, so this is a dot product over shared triplets.
            // The loop walks whichever map has more entries, and keys missing from the other map
            // count as 0.
            if (!hashtable2.ContainsKey(text))
                hashtable2.Add(text, 1);
            else
            {
                num = RuntimeServices.UnboxSingle(hashtable2[text]);
                hashtable2[text] = num + 1;
            }
        }

        float num4 = 0;
        IEnumerator enumerator = hashtable2.GetEnumerator();
        while (enumerator.MoveNext())
        {
            DictionaryEntry entry = (DictionaryEntry)enumerator.Current;
            num4 = num4 + Mathf.Pow(RuntimeServices.UnboxSingle(entry.Value), 2f);
        }

        // Dividing by the Euclidean length scales the vector to length 1, so cosineMeasure
        // compares direction rather than word length.
        num4 = Mathf.Sqrt(num4);
        IEnumerator enumerator2 = hashtable2.GetEnumerator();
        while (enumerator2.MoveNext())
        {
            DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator2.Current;
            num = RuntimeServices.UnboxSingle(hashtable2[dictionaryEntry.Key]);
            hashtable[dictionaryEntry.Key] = num / num4;
        }

        hashtable2 = null;
        return hashtable;
    }

    private float cosineMeasure(Hashtable v1, Hashtable v2)
    {
        float num = 0;
        float num2 = 0;
        float num3 = 0;
        float num4 = 0;
        float num5 = 0;
        float num6 = default(float);
        float num7 = default(float);
        num = v1.Count;
        num2 = v2.Count;
        if (!(num <= num2))
        {
            IEnumerator enumerator = v1.GetEnumerator();
            while (enumerator.MoveNext())
            {
                DictionaryEntry dictionaryEntry = (DictionaryEntry)enumerator.Current;
                num6 = RuntimeServices.UnboxSingle(dictionaryEntry.Value);
                if (!v2.ContainsKey(dictionaryEntry.Key))
                    num7 = 0;
                else
                {
                    num7 = RuntimeServices.UnboxSingle(v2[dictionaryEntry.Key]);
                }

                if (float.IsNaN(num7))
                    num7 = 0;

                num3 = num3 + num6 * num7;
                num4 = num4 + Mathf.Pow(num6, 2f);
            }

            IEnumerator enumerator2 = v2.GetEnumerator();
            while (enumerator2.MoveNext())
            {
                DictionaryEntry dictionaryEntry2 = (DictionaryEntry)enumerator2.Current;
                num7 = RuntimeServices.UnboxSingle(dictionaryEntry2.Value);
                num5 = num5 + Mathf.Pow(num7, 2f);
            }
        }
        else
        {
            IEnumerator enumerator3 = v2.GetEnumerator();
            while (enumerator3.MoveNext())
            {
                DictionaryEntry dictionaryEntry3 = (DictionaryEntry)enumerator3.Current;
                if (!v1.ContainsKey(dictionaryEntry3.Key))
                    num6 = 0;
                else
                {
                    num6 = RuntimeServices.UnboxSingle(v1[dictionaryEntry3.Key]);
                }

                num7 = RuntimeServices.UnboxSingle(dictionaryEntry3.Value);
                if (float.IsNaN(num6))
                    num6 = 0;

                num3 = num3 + num6 * num7;
                num5 = num5 + Mathf.Pow(num7, 2f);
            }

            IEnumerator enumerator4 = v1.GetEnumerator();
            while (enumerator4.MoveNext())
            {
                DictionaryEntry dictionaryEntry4 = (DictionaryEntry)enumerator4.Current;
                num6 = RuntimeServices.UnboxSingle(dictionaryEntry4.Value);
                num4 = num4 + Mathf.Pow(num6, 2f);
            }
        }

        // The dot product is combined with both vector lengths. createTokenVector already scales
        // every vector to length 1, so for its output this is the dot product itself.
        return num3 / (Mathf.Sqrt(num4) / Mathf.Sqrt(num5));
    }
}
