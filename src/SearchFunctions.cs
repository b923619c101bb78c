/*
 * Provides fuzzy, trigram-based name search over scene objects, plus a shared lookup of scene
 * components. ReferenceManager finds a few named GameObjects in Awake and caches components from
 * them for other scripts to fetch. SearchFunctions collects names through addEntry into neutral,
 * male and female lists. initialize then turns each lowercased name into a unit-length token
 * vector and selects the list matching Main_VB.gender. search builds a query vector and sets
 * searchOn; Update scores up to 150 entries per frame and, once every entry is scored, sorts the
 * kept hits by descending similarity into the array that getLatestResults returns. The calls must
 * run in this order: Start, the addEntry calls, initialize, then search.
 */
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
    /// Looks up the GameObjects named Telestrater, FreeMan, QuizMan, Body and Main Camera once,
    /// taking most components from Body. The null checks leave a field null when its GameObject is
    /// absent instead of calling GetComponent on null.
    /// </summary>
    public virtual void Awake()
    {
        GameObject telestrater = GameObject.Find("Telestrater");
        telestraterManagerReference = telestrater != null ? (TelestraterManager)telestrater.GetComponent("TelestraterManager") : null;
        GameObject freeMan = GameObject.Find("FreeMan");
        freemiumManagerReference = freeMan != null ? (FreemiumController)freeMan.GetComponent("FreemiumController") : null;
        GameObject quizMan = GameObject.Find("QuizMan");
        quizManagerReference = quizMan != null ? (QuizManager)quizMan.GetComponent("QuizManager") : null;
        GameObject body = GameObject.Find("Body");
        xmlFunctionsReference = body != null ? (XMLFunctions)body.GetComponent("XMLFunctions") : null;
        visibilityFunctionsReference = body != null ? (VisibilityFunctions)body.GetComponent("VisibilityFunctions") : null;
        mainScriptReference = body != null ? (Main_VB)body.GetComponent("Main_VB") : null;
        selectionFunctionsReference = body != null ? (SelectionFunctions)body.GetComponent("SelectionFunctions") : null;
        guiMenuReference = body != null ? (global::guiMenu)body.GetComponent("guiMenu") : null;
        notecardSaverReference = body != null ? (NotecardSaver)body.GetComponent("NotecardSaver") : null;
        guiFunctionsReference = body != null ? (GUIFunctions)body.GetComponent("GUIFunctions") : null;
        cameraFunctionsReference = body != null ? (CameraFunctions)body.GetComponent("CameraFunctions") : null;
        timelineManagerFunctionsReference = body != null ? (TimelineManagerFunctions)body.GetComponent("TimelineManagerFunctions") : null;
        utilityFunctionsReference = body != null ? (UtilityFunctions)body.GetComponent("UtilityFunctions") : null;
        searchFunctionsReference = body != null ? (SearchFunctions)body.GetComponent("SearchFunctions") : null;
        GameObject mainCamera = GameObject.Find("Main Camera");
        objectInspectionScript = mainCamera != null ? (ObjectInspectionCamera)mainCamera.GetComponent("ObjectInspectionCamera") : null;
        pronunciationManagerReference = body != null ? (PronunciationManager)body.GetComponent("PronunciationManager") : null;
        menuSwipeReference = body != null ? (MenuSwipeController)body.GetComponent("MenuSwipeController") : null;
    }

    public virtual PronunciationManager proMan()
    {
        return pronunciationManagerReference;
    }

    public virtual void Update()
    {
    }
}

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

    /// <summary>
    /// Caps how many entries Update scores per frame, so a search over a long list is spread across
    /// several frames.
    /// </summary>
    private int searchesPerFrame;

    /// <summary>
    /// Holds the list currently searched. After initialize it refers to the same Array instance as
    /// femaleTextData or maleTextData.
    /// </summary>
    private Array textData;

    private Array neutralTextData;

    private Array maleTextData;

    private Array femaleTextData;

    private string lastGender;

    public bool changedGender;

    /// <summary>
    /// Runs parallel to textData: entry i is the token vector of textData[i].key, so the two must
    /// always be switched together.
    /// </summary>
    private Array tokenData;

    private Array neutralTokenData;

    private Array maleTokenData;

    private Array femaleTokenData;

    private string searchTerm;

    /// <summary>
    /// Holds the normalized token vector of the current query, built once per search and compared
    /// against every entry.
    /// </summary>
    private Hashtable inputVector;

    /// <summary>
    /// Collects unsorted hits from searchData during a search; Update empties it while sorting.
    /// </summary>
    private Array resultArray;

    /// <summary>
    /// Gives the next textData position to score. It is a float and is cast to int when indexing.
    /// </summary>
    private float idx;

    private Array sortedIndexResults;

    /// <summary>
    /// Marks the first token of a string in createTokenVector, while terminator marks the last, so
    /// letters at the start and end of a name form their own tokens.
    /// </summary>
    private string initiator;

    private string terminator;

    /// <summary>
    /// Holds the finished, ordered results for getLatestResults. It is replaced when a search
    /// completes or by returnAlphabeticalIndex.
    /// </summary>
    private Array lastResult;

    private bool redoSearch;

    private float lastSearchEndTime;

    private bool searchOn;

    /// <summary>
    /// Is set by initialize; until then Update ignores gender changes.
    /// </summary>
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
    /// Reads sibling components on the same GameObject, so Main_VB, XMLFunctions and
    /// UtilityFunctions must sit next to this script. The arrays are created here, so addEntry
    /// needs Start to have run first.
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

    /// <summary>
    /// Does two separate jobs each frame: it reacts to a gender change once initialized, then
    /// advances any active search.
    /// </summary>
    public virtual void Update()
    {
        // A gender other than female or male records the change but keeps the previously selected
        // lists.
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
        if (searchOn)
        {
            // changedGender is cleared on the first frame of an active search, so other scripts
            // can see the flag only until a search runs.
            changedGender = false;
            // Example: a list of 400 entries is scored over three frames, as 150, 150, then 100.
            for (int i = 0; i < searchesPerFrame && idx < textData.length; i++)
            {
                searchData(idx++);
            }

            // Once every entry is scored, a selection sort orders the hits by descending
            // similarity. The strict greater-than test picks the earliest of equal scores, so ties
            // keep their list order.
            if (!(idx < textData.length))
            {
                Array sorted = new Array();
                float bestSimilarity = -1;
                int bestIndex = 0;
                float similarity = 0;
                while (resultArray.length > 0)
                {
                    bestIndex = -1;
                    bestSimilarity = -1;
                    for (int j = 0; j < resultArray.length; j++)
                    {
                        similarity = ((ResultObject)resultArray[j]).similarity;
                        if (!(similarity <= bestSimilarity))
                        {
                            bestSimilarity = similarity;
                            bestIndex = j;
                        }
                    }

                    sorted.Push(resultArray[bestIndex]);
                    resultArray.RemoveAt(bestIndex);
                }

                lastResult = sorted;
                searchOn = false;
            }
        }
    }

    /// <summary>
    /// Publishes the list built by prepareAlphabeticalIndexes as the latest result without running
    /// a search.
    /// </summary>
    public virtual void returnAlphabeticalIndex()
    {
        lastResult = sortedIndexResults;
        searchOn = false;
    }

    /// <summary>
    /// Builds the browse list from the current textData, giving every entry similarity 1, sorted by
    /// origStr.
    /// </summary>
    public virtual void prepareAlphabeticalIndexes()
    {
        string systemName = string.Empty;
        resultArray = new Array();
        for (int i = 0; i < textData.length; i++)
        {
            systemName = findSystemName(RuntimeServices.UnboxInt32(((TextDataUnit)textData[i]).val));
            ResultObject entry = new ResultObject(((TextDataUnit)textData[i]).key, RuntimeServices.UnboxInt32(((TextDataUnit)textData[i]).val), 1, ((TextDataUnit)textData[i]).origStr, systemName);
            resultArray.push(entry);
        }

        var beforeLetters = new Array();
        sortedIndexResults = new Array();
        string smallest = "zzzzzzzzzzzz";
        int smallestIndex = 0;
        string strA = string.Empty;
        while (resultArray.length > 0)
        {
            smallestIndex = -1;
            // Each pass picks the smallest remaining origStr using a case-sensitive, culture-aware
            // comparison, starting from a sentinel of twelve z characters.
            smallest = "zzzzzzzzzzzz";
            for (int j = 0; j < resultArray.length; j++)
            {
                strA = ((ResultObject)resultArray[j]).origStr;
                if (string.Compare(strA, smallest, false) < 0)
                {
                    smallest = strA;
                    smallestIndex = j;
                }
            }

            // Names that sort before A, such as ones starting with a digit or punctuation, are set
            // aside and appended after the lettered names. For example, 3rd Ventricle ends up
            // after Zygomatic Bone.
            if (string.Compare(smallest, "A", false) < 0)
                beforeLetters.Push(resultArray[smallestIndex]);
            else
                sortedIndexResults.Push(resultArray[smallestIndex]);

            resultArray.RemoveAt(smallestIndex);
        }

        for (int i = 0; i < beforeLetters.length; i++)
            sortedIndexResults.Push(beforeLetters[i]);
    }

    public virtual void resetSearchTerms()
    {
        // Replaces only the selected list. The gender lists and tokenData are untouched, and
        // Update reselects only on a gender change.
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
    /// Drops everything from the first # on and turns square brackets into parentheses before
    /// storing. For example, Aorta [Arch]#2 gives key aorta (arch) and origStr Aorta (Arch).
    /// genderLayer 10 files the entry as male, 11 as female, and any other value as neutral.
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
    /// Trims leading and trailing spaces, lowercases the text, and keeps only words of three or
    /// more characters. For example, "  Of the Heart " becomes "the heart". Results arrive later:
    /// isSearching stays true until Update has scored every entry.
    /// </summary>
    public virtual void search(string str)
    {
        while (str.Length > 0 && str.LastIndexOf(" ") == str.Length - 1)
            str = str.Substring(0, str.LastIndexOf(" "));

        while (str.IndexOf(" ") == 0)
            str = str.Substring(1, str.Length - 1);

        searchTerm = str.ToLower();
        // Repeated spaces split into empty words, and the length filter below drops them.
        Array words = searchTerm.Split(' ');
        string longWords = string.Empty;
        for (int i = 0; i < words.length; i++)
            if ((words[i] as string).Length >= 3)
                if (longWords != string.Empty)
                    longWords = longWords + " " + words[i];
                else
                    longWords = (string)words[i];

        searchTerm = longWords;
        inputVector = createTokenVector(searchTerm);
        resultArray = new Array();
        // Resetting idx and setting searchOn hands the work to Update. Calling search again
        // mid-search starts over and discards the earlier hits.
        idx = 0;
        searchOn = true;
    }

    /// <summary>
    /// Must follow every addEntry call. It tokenizes each list, then places the neutral entries in
    /// front of both gender lists, so neutral names come first and indexes into the text and token
    /// arrays line up.
    /// </summary>
    public virtual void initialize()
    {
        neutralTokenData.Clear();
        System.GC.Collect();
        for (int i = 0; i < neutralTextData.length; i++)
            neutralTokenData.push(createTokenVector(((TextDataUnit)neutralTextData[i]).key));

        for (int i = 0; i < femaleTextData.length; i++)
            femaleTokenData.push(createTokenVector(((TextDataUnit)femaleTextData[i]).key));

        for (int i = 0; i < maleTextData.length; i++)
            maleTokenData.push(createTokenVector(((TextDataUnit)maleTextData[i]).key));

        femaleTextData = neutralTextData.Concat(femaleTextData);
        maleTextData = neutralTextData.Concat(maleTextData);
        femaleTokenData = neutralTokenData.Concat(femaleTokenData);
        maleTokenData = neutralTokenData.Concat(maleTokenData);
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
        // Builds the alphabetical index from the list just selected, so it reflects the gender at
        // initialization time.
        prepareAlphabeticalIndexes();
    }

    /// <summary>
    /// Maps an object id to its GameObject through XMLFunctions and asks UtilityFunctions for its
    /// system. It returns the system name up to the first space, so Circulatory System gives
    /// Circulatory, while a one-word name gives an empty string.
    /// </summary>
    private string findSystemName(int objId)
    {
        string leadingWord = string.Empty;
        GameObject obj = (GameObject)xmlFunctionsReference.getGamObjHash()[objId];
        GameObject system = utilityFunctionsReference.findSystem(obj);
        if (system.name.IndexOf(" ") != -1)
            leadingWord = system.name.Substring(0, system.name.IndexOf(" "));

        return leadingWord;
    }

    /// <summary>
    /// Scores one entry with the cosine of the two token vectors, averaged with a word bonus when
    /// any query word matches.
    /// </summary>
    private void searchData(float index)
    {
        TextDataUnit entry = (TextDataUnit)textData[(int)index];
        string systemName = findSystemName(RuntimeServices.UnboxInt32(entry.val));
        ResultObject result = new ResultObject(entry.key, RuntimeServices.UnboxInt32(entry.val), cosineMeasure(inputVector, (Hashtable)tokenData[(int)index]), entry.origStr, systemName);
        Array words = searchTerm.Split(' ');
        float wordBonus = 0;
        // A word of tokenSize (3) or more characters earns 1 if found anywhere in the key. A
        // shorter word earns 0.75 at the start of the key or 0.5 as its last character. For any
        // non-empty query, search has already removed words under three characters.
        for (int w = 0; w < words.length; w++)
            if (!((words[w] as string).Length < tokenSize))
            {
                if (entry.key.IndexOf(words[w] as string) != -1)
                    wordBonus = wordBonus + 1f;
            }
            else if (entry.key.IndexOf(words[w] as string) == 0)
                wordBonus = wordBonus + 0.75f;
            else if (entry.key.IndexOf(words[w] as string) == entry.key.Length - 1)
                wordBonus = wordBonus + 0.5f;
        // Example: the query left atrium against the key right atrium matches 1 of 2 words, an
        // average of 0.5, so the similarity becomes (cosine + 0.5) / 2.
        float averageBonus = wordBonus / words.length;
        if (wordBonus != 0)
            result.similarity = (result.similarity + averageBonus) / 2;
        // Keeps results scoring up to tolerance (1). The string comparison also lets values that
        // print the same as 1 at seven significant digits pass. An entry is kept only when at
        // least one word matched.
        if (result.similarity <= tolerance || result.similarity.ToString("G7") == tolerance.ToString("G7"))
            if (!(wordBonus <= 0))
            {
                // Adds the Circulatory boost after the tolerance test. This lifts those hits above
                // all others in the final sort, since every other kept score is at most about 1.
                if (result.system == "Circulatory")
                    result.similarity = result.similarity + 10;
                resultArray.push(result);
            }
    }

    /// <summary>
    /// Splits str into overlapping three-character tokens, pads the first with # and the last with
    /// %, counts repeats, and scales the counts to unit length. Example: heart gives #he, hea, ear,
    /// art and rt%, each worth 1/sqrt(5), about 0.447. An empty string yields an empty vector.
    /// </summary>
    private Hashtable createTokenVector(string str)
    {
        Hashtable vector = new Hashtable();
        Hashtable counts = new Hashtable();
        string token;
        // For a string of two or more characters, start runs from -1 up to Length - 2, giving one
        // token per character. The first and last tokens take tokenSize - 1 characters of text
        // plus a marker.
        for (float start = -1; start < str.Length - tokenSize + 2f; start = start + 1f)
        {
            token = string.Empty;
            if (start == -1)
            {
                token = token + initiator;
                token = token + str.Substring(0, (int)(tokenSize - 1));
            }
            else if (start == str.Length - tokenSize + 1f)
            {
                token = token + str.Substring((int)start, (int)(tokenSize - 1));
                token = token + terminator;
            }
            else
                token = token + str.Substring((int)start, (int)tokenSize);

            // Repeated tokens add to their count. For example, aaaa gives #aa, aaa twice, and aa%,
            // so aaa weighs 2 before scaling and the vector length is sqrt(6).
            if (!counts.ContainsKey(token))
                counts.Add(token, 1);
            else
                counts[token] = RuntimeServices.UnboxSingle(counts[token]) + 1;
        }

        float length = 0;
        foreach (DictionaryEntry entry in counts)
            length = length + Mathf.Pow(RuntimeServices.UnboxSingle(entry.Value), 2f);

        length = Mathf.Sqrt(length);
        foreach (DictionaryEntry entry in counts)
            vector[entry.Key] = RuntimeServices.UnboxSingle(counts[entry.Key]) / length;

        return vector;
    }

    /// <summary>
    /// Walks the vector with more entries (v2 on a tie) and looks each token up in the other,
    /// counting a missing token as 0. Both inputs come from createTokenVector at unit length, so
    /// squares1 and squares2 are both about 1 and the result is about the dot product. Example:
    /// heart against itself gives 1, while heart against hearts shares 4 tokens, giving 4/sqrt(30),
    /// about 0.73.
    /// </summary>
    private float cosineMeasure(Hashtable v1, Hashtable v2)
    {
        float dot = 0;
        float squares1 = 0;
        float squares2 = 0;
        float value1;
        float value2;
        if (!(v1.Count <= v2.Count))
        {
            foreach (DictionaryEntry entry in v1)
            {
                value1 = RuntimeServices.UnboxSingle(entry.Value);
                if (!v2.ContainsKey(entry.Key))
                    value2 = 0;
                else
                    value2 = RuntimeServices.UnboxSingle(v2[entry.Key]);

                if (float.IsNaN(value2))
                    value2 = 0;

                dot = dot + value1 * value2;
                squares1 = squares1 + Mathf.Pow(value1, 2f);
            }

            foreach (DictionaryEntry entry in v2)
                squares2 = squares2 + Mathf.Pow(RuntimeServices.UnboxSingle(entry.Value), 2f);
        }
        else
        {
            foreach (DictionaryEntry entry in v2)
            {
                if (!v1.ContainsKey(entry.Key))
                    value1 = 0;
                else
                    value1 = RuntimeServices.UnboxSingle(v1[entry.Key]);

                value2 = RuntimeServices.UnboxSingle(entry.Value);
                if (float.IsNaN(value1))
                    value1 = 0;

                dot = dot + value1 * value2;
                squares2 = squares2 + Mathf.Pow(value2, 2f);
            }

            foreach (DictionaryEntry entry in v1)
                squares1 = squares1 + Mathf.Pow(RuntimeServices.UnboxSingle(entry.Value), 2f);
        }

        return dot / (Mathf.Sqrt(squares1) / Mathf.Sqrt(squares2));
    }
}
