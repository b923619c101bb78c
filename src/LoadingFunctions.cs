/*
 * Sets up the anatomy scene each time Unity reports a level load, and tears it down when asked.
 * Awake caches the sibling controller components plus the loading-bar and "Anatomy" objects.
 * OnLevelWasLoaded then empties the shared tables held by Main_VB and XMLFunctions and refills
 * Main_VB's exception lists by exact object name. It then moves the loaded "component" object
 * under sceneA, passes sceneA to xmlGen and starts the timeline coroutine. initColors and
 * initIndividualColor give objects distinct colour codes, record each code in Main_VB's colorHash
 * and retag the object "secretObject", a tag that saveMaterials later turns into "solidObject".
 * prepareToDie destroys the scene and its controllers over two frames and then calls out to the
 * hosting page.
 */
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Serializable lets Unity keep the public fields below with the component. Every collaborator is
/// resolved by type name on this same GameObject in Awake, so the script expects to share its
/// object with Main_VB, XMLFunctions and the other controllers it casts to.
/// </summary>
[System.Serializable]
public class LoadingFunctions : MonoBehaviour
{
    /// <summary>
    /// Sibling controllers cached once in Awake. Every method below reaches shared state (exception
    /// lists, hashes, shaders, timeline, labels) through these references, so none of them works
    /// before Awake has run.
    /// </summary>
    private Main_VB mainScriptReference;
    private XMLFunctions xmlFunctionsReference;
    private VisibilityFunctions visibilityFunctionsReference;
    private LabelFunctions labelFunctionsReference;
    private CameraFunctions cameraFunctionsReference;
    private UtilityFunctions utilityFunctionsReference;
    private TimelineManagerFunctions timelineManagerFunctionsReference;
    private CannedAnimationFunctions cannedAnimationFunctionsReference;
    /// <summary>
    /// Taken from the separate object named "systemLoadBarFill", not from this GameObject.
    /// </summary>
    private systemLoadingBar systemLoadingBarReference;
    private SearchFunctions searchFunctionsReference;
    private guiMenu guiMenuReference;

    /// <summary>
    /// Root object under which each loaded "component" object is parented, and the object passed to
    /// xmlGen. Awake looks it up by the name "Anatomy".
    /// </summary>
    public GameObject sceneA;

    /// <summary>
    /// Set on the first run of prepareToDie and never cleared, so the teardown runs at most once
    /// per instance.
    /// </summary>
    private bool tryingToDie;

    /// <summary>
    /// Assigned only when the level-1 branch runs and the named objects are present; otherwise they
    /// keep whatever value they had before.
    /// </summary>
    public Transform circulatorySystem;
    public Transform veinsA;
    public Transform veinsB;
    public Transform arteriesA;
    public Transform arteriesB;

    /// <summary>
    /// The last colour code produced by initColors or initIndividualColor. The Component fields
    /// hold whole steps of 15 in the range 0..240. The Float fields hold the same values divided by
    /// 255 and rounded to six decimals.
    /// </summary>
    public float redComponent;
    public float blueComponent;
    public float greenComponent;
    public float redFloat;
    public float blueFloat;
    public float greenFloat;

    /// <summary>
    /// Running counter that keeps colour codes distinct. It is reset to 10 on every handled level
    /// load and incremented before each use, so the first object coded after a load gets count 11.
    /// </summary>
    public int colorCount;

    /// <summary>
    /// Guards loadStreamLvl so that its flags are set only once.
    /// </summary>
    public bool loadedSceneA;

    public Animation cannedAnimation;

    /// <summary>
    /// Runs before any level callback and wires up every collaborator. GameObject.Find only sees
    /// active objects. The "systemLoadBarFill" object must be active at this point, because
    /// loadBarFill is dereferenced without a check.
    /// </summary>
    public virtual void Awake()
    {
        // GetComponent by string returns a general Component, hence the casts. A missing sibling
        // leaves its reference null, and the failure only shows up when a later method uses it.
        mainScriptReference = (Main_VB)(GetComponent("Main_VB"));
        xmlFunctionsReference = (XMLFunctions)(GetComponent("XMLFunctions"));
        visibilityFunctionsReference = (VisibilityFunctions)(GetComponent("VisibilityFunctions"));
        labelFunctionsReference = (LabelFunctions)(GetComponent("LabelFunctions"));
        cameraFunctionsReference = (CameraFunctions)(GetComponent("CameraFunctions"));
        utilityFunctionsReference = (UtilityFunctions)(GetComponent("UtilityFunctions"));
        timelineManagerFunctionsReference = (TimelineManagerFunctions)(GetComponent("TimelineManagerFunctions"));
        cannedAnimationFunctionsReference = (CannedAnimationFunctions)(GetComponent("CannedAnimationFunctions"));
        // The guiMenu reference is read only in the level-1 branch, to get the quick-views
        // timeline name.
        guiMenuReference = (guiMenu)gameObject.GetComponent("guiMenu");


        GameObject loadBarFill = GameObject.Find("systemLoadBarFill");
        systemLoadingBarReference = (systemLoadingBar)loadBarFill.GetComponent("systemLoadingBar");

        // sceneA stays null if no active "Anatomy" object exists yet. Both setup branches of
        // OnLevelWasLoaded dereference it.
        sceneA = GameObject.Find("Anatomy");
     }

    /// <summary>
    /// Appends a ready-made group to Main_VB's list. Both setup branches empty that list at the
    /// start of a load, so groups must be re-added after every load.
    /// </summary>
    public virtual void addExceptionList(ExceptionList newList)
    {
        // The list stores the reference to the group, so each group must be its own ExceptionList
        // instance.
        mainScriptReference.exceptionObjectLists.Add(newList);
    }

    /// <summary>
    /// Coroutine that only sets flags; it does not load any level itself. If it has not run before
    /// and the scene at build index 2 can be streamed, it marks the loading bar initialized,
    /// records loadedSceneA and waits one frame. Once loadedSceneA is true, every later call ends
    /// at once.
    /// </summary>
    public virtual System.Collections.IEnumerator loadStreamLvl()
    {
        if ((!(this.loadedSceneA)) && (Application.CanStreamedLevelBeLoaded(2)))
        {
            // The bar is flagged before loadedSceneA is set, and both happen in the same frame,
            // before the single yield.
            systemLoadingBarReference.initialized = true;
            this.loadedSceneA = true;
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Registers one scene object by its exact name. Because the lookup uses GameObject.Find, an
    /// inactive or misnamed object is skipped with a log line instead of raising an error. Nothing
    /// checks whether the object is already in the list.
    /// </summary>
    public virtual void addException(string objName)
    {
        // Find searches the whole active scene by full name. The names used here carry a "#" and
        // "~" suffix, and that suffix must match too.
        GameObject exceptionObject = GameObject.Find(objName);

        if (exceptionObject != null)
        {
            mainScriptReference.exceptionObjects.Add(exceptionObject);
        }


        else
        {
                  // A missing object is only logged, so an exception registered for a part that a
                  // given model lacks costs nothing.
                  Debug.Log(objName + " does not exist; no exception added.");
        }
        

    }

    /// <summary>
    /// Sorts sex-specific anatomy into layers. Each name in the first table is passed to
    /// UtilityFunctions.setLayer with layer 11, and each name in the second with layer 10. Names
    /// must match GameObject names exactly. Any name not found in the loaded model is skipped
    /// silently, so the tables can list more objects than one scene holds.
    /// </summary>
    public virtual void initializeMaleFemale()
    {        
        //Female only obects
        string[] femaleObjectsToChange =  { "Bladder#Female Dummy~001568", "Urethra#Female~001567", "Genitalia#Female Dummy~001445", "Mammary glands (breast tissue)#Freeze Female~001473", "Genitofemoral, genital branch, L#Female~002004", "Genitofemoral, genital branch, R#Female~002035", "Gonadal (ovarian), L#FemaleArtery~002259", "Gonadal (ovarian), L#Female~000368", "Gonadal (ovarian), R#FemaleArtery~002260", "Gonadal (ovarian), R#Female~000378", "Ilioinguinal, L#Female~002001", "Ilioinguinal, R#Female~002032", "Internal pudendal, L#Female~002216", "Internal pudendal, L#Female~000559", "Internal pudendal, R#Female~002215", "Internal pudendal, R#Female~000571", "Levator ani, part (puborectalis and pubococcygeus) and prerectal fibers, L#Female~1000465", "Levator ani, part (puborectalis and pubococcygeus) and prerectal fibers, R#Female~1000468", "Pudendal, L#Female~001987", "Pudendal, R#Female~002018", "Female (skin) foot, L#~020336", "Female (skin) foot, R#~020335", "Female (skin) hair, L#~020329", "Female (skin) hair, R#~020338", "Female (skin) hand, L#~020337", "Female (skin) hand, R#~020334", "Female (skin) head, L#~020330", "Female (skin) head, R#~020331", "Female (skin) leg, lower, L#~020327", "Female (skin) leg, lower, R#~020328", "Female (skin) leg, upper, L#~020326", "Female (skin) leg, upper, R#~020323", "Female (skin) neck, L#~020332", "Female (skin) neck, R#~020333", "Female (skin) pelvis, L#~020321", "Female (skin) pelvis, R#~020322", "Female (skin) shoulder and arm, L#~020324", "Female (skin) shoulder and arm, R#~020325", "Female (skin) torso, L#~020320", "Female (skin) torso, R#~020339", "Uterine branch of lymph vessels, R#Female~020028", "Uterine branch of lymph vessels, L#Female~020083", "Interpectoral lymph vessels, L#Female~020132", "Interpectoral lymph vessels, R#Female~020209", "Branches of parasternal lymph vessels, L#Female~020133", "Branches of parasternal lymph vessels, R#Female~020208", "Anterior axillary (pectoral) lymph vessels, L#Female~020131", "Anterior axillary (pectoral) lymph vessels, R#Female~020210", "Ureter, L#Female~001582", "Ureter, R#Female~001575", "Deep transverse perineal, L#female~1000512", "Deep transverse perineal, R#female~1000516", "Cisterna chyli#Female~020423", "Labia minora#Female~001449", "Female (skin) labia majora, L#~020424", "Female (skin) labia majora, R#~020425", "Ligaments of the pelvis#dummy~300048", "Tendinous arch, L#female~300002", "Tendinous arch, R#female~300006", "Uterosacral ligament, L#female~300003", "Uterosacral ligament, R#female~300010", "Pubocervical fascia, L#female~300005", "Pubocervical fascia, R#female~300009", "Endopelvic fascia, R#female~300008", "Endopelvic fascia, L#female~300035", "Cardinal ligament, L#female~300004", "Cardinal ligament, R#female~300007", "Female (skin) perineum#~300017", "Detrusor muscle, L half#Female~300540", "Detrusor muscle, R half#Female~300541", "Internal urethral sphincter#Female~300542", "External urethral sphincter#Female~300543", "Gonadal (ovarian), tubal branch, L#Female~300550", "Inferior rectal, L#Female~300549", "Internal iliac, anterior trunk, L#Female~300586", "Superior vesical, L#Female~300548", "Uterine, L#Female~300547", "Uterine, ovarian branch, L#Female~300552", "Uterine, vaginal branch, L#Female~300551", "Vaginal, L#Female~300546", "Gonadal (ovarian), tubal branch, R#Female~300559", "Inferior rectal, R#Female~300553", "Internal iliac, anterior trunk, R#Female~300590", "Superior vesical, R#Female~300558", "Uterine, ovarian branch, R#Female~300557", "Uterine, R#Female~300556", "Uterine, vaginal branch, R#Female~300554", "Vaginal, R#Female~300555", "Inferior rectal, L#VeinFemale~300613", "Inferior vesical, L#VeinFemale~300609", "Internal iliac vein, anterior trunk, L#Female~300577", "Middle rectal, L#VeinFemale~300611", "Ovarian venous plexus, L#Female~300608", "Superior vesical, L#VeinFemale~300610", "Uterine venous plexus, L#Female~300606", "Uterine, L#VeinFemale~300607", "Uterine, ovarian branch, L#Female~300605", "Vaginal venous plexus, L#Female~300604", "Vesical venous plexus, L#Female~300612", "Inferior rectal, R#VeinFemale~300599", "Inferior vesical, R#VeinFemale~300602", "Internal iliac, anterior trunk, R#VeinFemale~300573", "Middle rectal, R#VeinFemale~300603", "Ovarian venous plexus, L#Female~300595", "Superior vesical, R#VeinFemale~300600", "Uterine venous plexus, R#Female~300598", "Uterine, ovarian branch, R#Female~300597", "Uterine, R#VeinFemale~300596", "Vaginal venous plexus, R#Female~300594", "Vesical venous plexus, R#Female~300601" };

        //Male only objects
        string[] maleObjectsToChange =  { "Bladder#Male Dummy~300082", "Urethra#Male dummy~300060", "Genitalia#Male Dummy~001416", "Anterior scrotal (branch of ilioinguinal), L#Male~002014", "Anterior scrotal (branch of ilioinguinal), R#Male~002061", "Bulbospongiosus, L#Male~100067", "Bulbospongiosus, R#Male~100068", "Bulbourethral (Cowper's) glands#Male Dummy~001424", "Deep artery of the penis, L#Male~000095", "Deep artery of the penis, R#Male~000081", "Deep dorsal vein (of the penis)#Male~002230", "Dorsal artery of the penis, L#Male~000094", "Dorsal artery of the penis, R#Male~000080", "Dorsal penile nerve (branch of pudendal), L#Male~002013", "Dorsal penile nerve (branch of pudendal), R#Male~002060", "Genitofemoral, genital branch, L#Male~002011", "Genitofemoral, genital branch, R#Male~002059", "Gonadal (testicular, internal spermatic), L#MaleArtery~000028", "Gonadal (testicular, internal spermatic), L#Male~002217", "Gonadal (testicular, internal spermatic), R#MaleArtery~000035", "Ilioinguinal, L#Male~002012", "Ilioinguinal, R#Male~002058", "Internal pudendal, L#Male~000096", "Internal pudendal, L#Male~002226", "Internal pudendal, R#Male~000082", "Internal pudendal, R#Male~002227", "Ischiocavernosus, L#Male~1000224", "Ischiocavernosus, R#Male~1000225", "Levator ani, part (puborectalis and pubococcygeus) and prerectal fibers, L#Male~1000240", "Levator ani, part (puborectalis and pubococcygeus) and prerectal fibers, R#Male~1000241", "Pudendal, L#Male~002231", "Pudendal, R#Male~002232", "Superficial dorsal vein (of the penis)#Male~002229", "Gonadal (testicular, internal spermatic), R#Male~002220", "Male (skin) foot, L#~020352", "Male (skin) foot, R#~020345", "Male (skin) hand, L#~020357", "Male (skin) hand, R#~020344", "Male (skin) head, L#~020350", "Male (skin) head, R#~020347", "Male (skin) leg, lower, L#~020353", "Male (skin) leg, lower, R#~020346", "Male (skin) leg, upper, L#~020356", "Male (skin) leg, upper, R#~020341", "Male (skin) neck, L#~020351", "Male (skin) neck, R#~020348", "Male (skin) pelvis, L#~020349", "Male (skin) pelvis, R#~020343", "Male (skin) penis, L#~020355", "Male (skin) penis, R#~020342", "Male (skin) shoulder and arm, L#~020354", "Male (skin) shoulder and arm, R#~020340", "Male (skin) torso, L#~020358", "Male (skin) torso, R#~020359", "Testis and epididymis lymph vessels, L#Male~020419", "Testis and epididymis lymph vessels, R#Male~020080", "Superficial lymph vessels from the penis, L#Male~020219", "Superficial lymph vessels from the penis, R#Male~020079", "Interpectoral lymph vessels, R#Male~020206", "Interpectoral lymph vessels, L#Male~020128", "Gonadal lymph vessel, R#Male~020027", "Gonadal lymph vessel, L#Male~020084", "Collecting lymph vessels from glans penis, R#Male~020081", "Collecting lymph vessels from glans penis, L#Male~020222", "Branches of parasternal lymph vessels, R#Male~020205", "Branches of parasternal lymph vessels, L#Male~020129", "Anterior axillary (pectoral) lymph vessels, R#Male~020204", "Anterior axillary (pectoral) lymph vessels, L#Male~020127", "Ureter, L#Male~001561", "Ureter, R#Male~001554", "Male (skin) hair, L#~020422", "Male (skin) hair, R#~020421", "Deep transverse perineal, L#male~1000511", "Deep transverse perineal, R#male~1000514", "Cisterna chyli#Male~020094", "Male (skin) perineum, R half#~300081", "Male (skin) perineum, L half#~300080", "External urethral sphincter#Male~300070", "Detrusor muscle, L half#Male~300067", "Detrusor muscle, R half#Male~300068", "Internal urethral sphincter#Male~300069", "Dorsal artery of the penis, L#Male~000094", "Inferior rectal, L#Male~300561", "Inferior vesical, L#Male~300560", "Internal iliac, anterior trunk, L#Male~300585", "Superior vesical, L#Male~300562", "Inferior rectal, R#Male~300563", "Inferior vesical, R#Male~300565", "Internal iliac, anterior trunk, R#Male~300589", "Superior vesical, R#Male~300564", "Inferior rectal, L#VeinMale~300625", "Inferior vesical, L#VeinMale~300623", "Internal iliac, anterior trunk, R#VeinMale~300578", "Middle rectal, L#VeinMale~300620", "Prostatic venous plexus, L#Male~300624", "Superior vesical, L#VeinMale~300621", "Vesical venous plexus, L#Male~300622", "Inferior rectal, R#VeinMale~300619", "Inferior vesical, R#VeinMale~300615", "Internal iliac, anterior trunk, R#VeinMale~300574", "Middle rectal, R#VeinMale~300616", "Prostatic venous plexus, R#Male~300618", "Superior vesical, R#VeinMale~300614", "Vesical venous plexus, R#Male~300617" };

        int i = 0;

        GameObject part = null;

        // Female-only names go to layer 11; the loop further down uses layer 10 for the male-only
        // names.
        for (i = 0; i < femaleObjectsToChange.Length; i++)
        {
            // part is reassigned on every pass, so a failed lookup never reuses the previous
            // object.
            part = GameObject.Find(femaleObjectsToChange[i]);

            if (part != null)
            {
                utilityFunctionsReference.setLayer(part, 11);
            }
        }

        for (i = 0; i < maleObjectsToChange.Length; i++)
        {
            part = GameObject.Find(maleObjectsToChange[i]);

            if (part != null)
            {
                utilityFunctionsReference.setLayer(part, 10);
            }
        }
    }

    /// <summary>
    /// Called by Unity with the build index of the scene just loaded. Indices above 24 are ignored.
    /// </summary>
    public virtual void OnLevelWasLoaded(int level)
    {
        // Build indices above 24 get no setup at all, not even the loading-bar flag or the
        // PlayerPrefs write.
        if (level > 24)
        {
            return;
        }

        // Shifts to a zero-based scene number. Build index 2 becomes level 1 (the first setup
        // branch), and indices 3..24 become 2..23 (the second branch). Indices 0 and 1 become -1
        // and 0, which run only the shared steps up to the branch test.
        level -= 1;

        // Null when Awake found the bar object but it had no systemLoadingBar component.
        if (systemLoadingBarReference != null)
        {
            systemLoadingBarReference.loadedFirstScene = true;
        }

        GameObject obj = null;

        // Written on every handled load, before either branch runs.
        PlayerPrefs.SetInt("_vb_showSpinner", -1);

        // PlayerPrefs.GetInt returns 0 when the key is absent. The second branch treats 0 as
        // permission to start its timeline; only a negative value stops it.
        int loadContent = PlayerPrefs.GetInt("_load_content");
        // Restarts colour numbering so that codes after each load begin at 11. Both branches also
        // clear colorHash, so codes from the previous scene cannot collide with the new ones.
        colorCount = 10;

        // Level 1 runs these steps in order: reset the shared tables, register single exceptions
        // and groups, assign the sex layers, cache the circulatory transforms, pair the pharynx
        // duplicates, attach "component", generate the XML, then start the quick-views timeline.
        if (level == 1)
        {
            Debug.Log("Adding Exception Objects");
            // Every entry registered for the previous scene points at objects that may be gone.
            // All shared tables are therefore emptied before any new entry is added. TrimExcess
            // also frees the list capacity before the forced collection below.
            mainScriptReference.exceptionObjects.Clear();
            mainScriptReference.exceptionObjects.TrimExcess();

            mainScriptReference.exceptionObjectLists.Clear();
            mainScriptReference.exceptionObjectLists.TrimExcess();

            mainScriptReference.duplicateObjects.Clear();

            // The three XMLFunctions hashes are rebuilt from scratch when xmlGen runs further
            // down. initColors and initIndividualColor read shaderHash, so they need xmlGen to
            // have filled it first.
            xmlFunctionsReference.gamObjHash.Clear();
            xmlFunctionsReference.shaderHash.Clear();
            xmlFunctionsReference.gameobjectIDHash.Clear();
            mainScriptReference.colorHash.Clear();

            // Forces a collection right after the large tables are dropped, before the new scene's
            // entries are created.
            System.GC.Collect();

            // Single-object exceptions. Each one is registered only if its object exists in the
            // loaded scene, so this list can name parts that some models lack.
            addException("Conduction system#dummyHeart~000652");
            addException("Pulmonary valve#dummyHeart~000678");
            addException("Aortic valve#dummyHeart~000671");
            addException("Heart, front (sternocostal surface)#dummyHeart~000697");
            addException("Heart, back (diaphragmatic surface)#dummyHeart~000682");

            addException("Mitral (bicuspid) valve#dummyHeart~000677");
            addException("Tricuspid valve#dummyHeart~000676");

            addException("Left ventricle, diaphragmatic surface#back portion dummyHeart~000687");
            addException("Right ventricle, diaphragmatic surface#back dummyHeart~000691");
            addException("Right ventricle, sternocostal surface#dummyHeart~000700");
            addException("Left ventricle, sternocostal surface#dummyHeart~000702");


            addException("Liver, right lobe#dummyDigestive~001339");
            addException("Ligaments of the liver#dummyDigestive~001331");
            addException("Gall bladder#dummyDigestive~001303");
            addException("Stomach, back (cut)#dummyDigestive~001265");


            addException("Lung, R#dummy~001396");
            addException("Lung, L#dummy~001403");


            addException("Frontal#dummy~001096");
            addException("Occipital#dummy~001121");
            addException("Temporal, R#dummy~001111");
            addException("Temporal, L#dummy~001101");
            addException("Ethmoid#dummy~001134");
            addException("Sphenoid#dummy~001142");

            addException("Mandible#dummy~001088");
            addException("Maxilla, L#~001063");
            addException("Maxilla, R#~001078");

            addException("Zygomatic, L#~001072");
            addException("Zygomatic, R#~001085");

            addException("Hip bones (innominate bones, os coxae), L#dummy~001002");
            addException("Hip bones (innominate bones, os coxae), R#dummy~001009");


            addException("Ascending colon#dummy~001284");
            addException("Descending colon#dummy~001287");

            addException("Sigmoid colon#dummy~001290");

            addException("Transverse colon#dummy~001281");

            addException("Cecum (intestinum caecum)#dummy~001296");


            addException("Cerebellum, right side#dummy~002182");
            addException("Cerebellum, left side#dummy~002191");


            addException("Cerebrum, R#dummy~002137");
            addException("Cerebrum, L#dummy~002124");


            addException("Ligaments of the hip, L#dummy~000918");
            addException("Ligaments of the hip, R#dummy~000975");


            addException("Deltoid, R#dummy~100088");
            addException("Deltoid, L#dummy~100083");


            addException("Longissimus (intermediate tract), R#dummy~1000649");
            addException("Iliocostalis (lateral tract), R#dummy~1000656");
            addException("Longissimus (intermediate tract), L#dummy~1000602");
            addException("Iliocostalis (lateral tract), L#dummy~1000606");

            addException("Uterus, L half#dummy Female~300030");
            addException("Uterus, R half#dummy Female~300029");


            // Each ExceptionList groups names that belong together, such as the two halves of one
            // muscle and its tendon. A fresh instance is made for every group, because
            // addExceptionList stores the reference and reusing one would merge groups.
            ExceptionList newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Iliotibial (Maissiat's) tract (band), R#~1000467");
            newExceptionList.addExceptionObject("Tensor fascia lata (fasciae latae), R#~1000469");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Iliotibial (Maissiat's) tract (band), L#~1000476");
            newExceptionList.addExceptionObject("Tensor fascia lata (fasciae latae), L#~1000477");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Gastrocnemius (triceps surae, part), R#~1000187");
            newExceptionList.addExceptionObject("Achilles tendon (calcaneal tendon, triceps surae, part), R#~100015");

            addExceptionList(newExceptionList);

            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Gastrocnemius (triceps surae, part), L#~1000186");
            newExceptionList.addExceptionObject("Achilles tendon (calcaneal tendon, triceps surae, part), L#~100014");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Longus colli (vertical), R#~1000643");
            newExceptionList.addExceptionObject("Longus colli (inferior oblique), R#~1000644");
            newExceptionList.addExceptionObject("Longus colli (superior oblique), R#~1000645");

            addExceptionList(newExceptionList);

            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Longus colli (vertical), L#~1000638");
            newExceptionList.addExceptionObject("Longus colli (inferior oblique), L#~1000639");
            newExceptionList.addExceptionObject("Longus colli (superior oblique), L#~1000637");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Biceps brachii, short head, R#~100054");
            newExceptionList.addExceptionObject("Biceps brachii, long head, R#~100052");

            addExceptionList(newExceptionList);

            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Biceps brachii, short head, L#~100053");
            newExceptionList.addExceptionObject("Biceps brachii, long head, L#~100051");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Triceps (triceps brachii), lateral head, R#~1000443");
            newExceptionList.addExceptionObject("Triceps (triceps brachii), long head, R#~1000445");
            newExceptionList.addExceptionObject("Triceps (brachii), medial head, R#~1000439");
            newExceptionList.addExceptionObject("Triceps (triceps brachii) tendon, R#~1000441");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Triceps (triceps brachii), lateral head, L#~1000442");
            newExceptionList.addExceptionObject("Triceps (triceps brachii), long head, L#~1000444");
            newExceptionList.addExceptionObject("Triceps (triceps brachii) tendon, L#~1000440");
            newExceptionList.addExceptionObject("Triceps (brachii), medial head, L#~1000438");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Inferior colliculus, L#~002210");
            newExceptionList.addExceptionObject("Superior colliculus, L#~002209");
            newExceptionList.addExceptionObject("Midbrain, L#~002204");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Inferior colliculus, R#~002213");
            newExceptionList.addExceptionObject("Superior colliculus, R#~002212");
            newExceptionList.addExceptionObject("Midbrain, R#~002206");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Bladder, inner surface, L half#Male~300056");
            newExceptionList.addExceptionObject("Bladder, L half#Male~300050");
            newExceptionList.addExceptionObject("Bladder, neck, L half#Male~300052");
            newExceptionList.addExceptionObject("Bladder, trigone, L half#Male~300058");
            newExceptionList.addExceptionObject("Ureteral orifice, L#Male~300054");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Bladder, inner surface, R half#Male~300057");
            newExceptionList.addExceptionObject("Bladder, neck, R half#Male~300053");
            newExceptionList.addExceptionObject("Bladder, R half#Male~300051");
            newExceptionList.addExceptionObject("Bladder, trigone, R half#Male~300059");
            newExceptionList.addExceptionObject("Ureteral orifice, R#Male~300055");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Bladder, body, L half#Female~300019");
            newExceptionList.addExceptionObject("Bladder, inner surface, L half#Female~300020");
            newExceptionList.addExceptionObject("Bladder, neck, L half#Male~300052");
            newExceptionList.addExceptionObject("Trigone of bladder, L half#Female~300022");
            newExceptionList.addExceptionObject("Ureteral orifice, L#Female~300021");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Bladder, body, R half#Female~300024");
            newExceptionList.addExceptionObject("Bladder, inner surface, R half#Female~300025");
            newExceptionList.addExceptionObject("Bladder, R half#Male~300051");
            newExceptionList.addExceptionObject("Trigone of bladder, R half#Female~300027");
            newExceptionList.addExceptionObject("Ureteral orifice, R#Female~300026");

            addExceptionList(newExceptionList);

            // Sex layers are assigned only in this branch; the branch for levels 2..23 does not
            // call initializeMaleFemale.
            initializeMaleFemale();

            // Only the first vein object is tested. The other three are dereferenced directly, so
            // they must exist whenever it does.
            if (GameObject.Find("Veins#dummy~000365") != null)
            {
                veinsA = GameObject.Find("Veins#dummy~000365").transform;
                veinsB = GameObject.Find("Veins#dummyVeins#~000715").transform;
                arteriesA = GameObject.Find("Arteries#dummyArteries#~000021").transform;
                arteriesB = GameObject.Find("Arteries#dummyArteries#~000708").transform;
            }


            // circulatorySystem is replaced only when the named root is present.
            if (GameObject.Find("Circulatory (Cardiovascular) System#dummy~000001") != null)
            {
                circulatorySystem = GameObject.Find("Circulatory (Cardiovascular) System#dummy~000001").transform;
            }

            // The two pharynx parts exist twice, once under the respiratory hierarchy and once
            // under the digestive one.
            GameObject respiratoryOral = GameObject.Find("Oropharynx* (see also: respiratory system)#~001255");
            GameObject respiratoryLaryngo = GameObject.Find("Laryngopharynx* (see also: respiratory system)#~001250");

            GameObject digestiveOral = GameObject.Find("Oropharynx* (see also: digestive system)#~001376");
            GameObject digestiveLaryngo = GameObject.Find("Laryngopharynx* (see also: digestive system)#~001377");

            // Each copy's transform instance ID is mapped to its counterpart in the other
            // hierarchy, in both directions, giving four entries. Only respiratoryOral is tested,
            // so the other three objects must exist whenever it does.
            if (respiratoryOral != null)
            {
                mainScriptReference.duplicateObjects[digestiveOral.transform.GetInstanceID()] = respiratoryOral;
                mainScriptReference.duplicateObjects[digestiveLaryngo.transform.GetInstanceID()] = respiratoryLaryngo;

                mainScriptReference.duplicateObjects[respiratoryOral.transform.GetInstanceID()] = digestiveOral;
                mainScriptReference.duplicateObjects[respiratoryLaryngo.transform.GetInstanceID()] = digestiveLaryngo;
            }


            // The loaded content root must be found and moved under sceneA before sceneA is passed
            // to xmlGen. Find returns null when no active object is named "component", and the
            // next line then throws.
            obj = GameObject.Find("component");
            obj.transform.parent = sceneA.transform;

            xmlFunctionsReference.xmlGen(sceneA);

            // Level 1 always starts the timeline with the GUI menu's quick-views timeline,
            // whatever _load_content holds; the other branch checks it.
            StartCoroutine_Auto(timelineManagerFunctionsReference.initTimeline(guiMenuReference.quickviewsTimeline));
        }
        else if (level > 1 && level < 24)
        {
            // Same reset as level 1, and needed for the same reason: nothing registered for the
            // previous scene may survive into this one.
            mainScriptReference.exceptionObjects.Clear();
            mainScriptReference.exceptionObjects.TrimExcess();
            mainScriptReference.exceptionObjectLists.Clear();
            mainScriptReference.exceptionObjectLists.TrimExcess();
            mainScriptReference.duplicateObjects.Clear();

            xmlFunctionsReference.gamObjHash.Clear();
            xmlFunctionsReference.shaderHash.Clear();
            xmlFunctionsReference.gameobjectIDHash.Clear();
            mainScriptReference.colorHash.Clear();

            System.GC.Collect();

            // Single exceptions from the skull bones onward, the same as the level-1 list from
            // that point.
            addException("Frontal#dummy~001096");
            addException("Occipital#dummy~001121");
            addException("Temporal, R#dummy~001111");
            addException("Temporal, L#dummy~001101");
            addException("Ethmoid#dummy~001134");
            addException("Sphenoid#dummy~001142");

            addException("Mandible#dummy~001088");
            addException("Maxilla, L#~001063");
            addException("Maxilla, R#~001078");

            addException("Zygomatic, L#~001072");
            addException("Zygomatic, R#~001085");

            addException("Hip bones (innominate bones, os coxae), L#dummy~001002");
            addException("Hip bones (innominate bones, os coxae), R#dummy~001009");


            addException("Ascending colon#dummy~001284");
            addException("Descending colon#dummy~001287");

            addException("Sigmoid colon#dummy~001290");

            addException("Transverse colon#dummy~001281");

            addException("Cecum (intestinum caecum)#dummy~001296");


            addException("Cerebellum, right side#dummy~002182");
            addException("Cerebellum, left side#dummy~002191");


            addException("Cerebrum, R#dummy~002137");
            addException("Cerebrum, L#dummy~002124");


            addException("Ligaments of the hip, L#dummy~000918");
            addException("Ligaments of the hip, R#dummy~000975");


            addException("Deltoid, R#dummy~100088");
            addException("Deltoid, L#dummy~100083");


            addException("Longissimus (intermediate tract), R#dummy~1000649");
            addException("Iliocostalis (lateral tract), R#dummy~1000656");
            addException("Longissimus (intermediate tract), L#dummy~1000602");
            addException("Iliocostalis (lateral tract), L#dummy~1000606");

            addException("Uterus, L half#dummy Female~300030");
            addException("Uterus, R half#dummy Female~300029");


            // The groups from here to the bladder halves repeat the level-1 groups in the same
            // order.
            ExceptionList newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Iliotibial (Maissiat's) tract (band), R#~1000467");
            newExceptionList.addExceptionObject("Tensor fascia lata (fasciae latae), R#~1000469");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Iliotibial (Maissiat's) tract (band), L#~1000476");
            newExceptionList.addExceptionObject("Tensor fascia lata (fasciae latae), L#~1000477");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Gastrocnemius (triceps surae, part), R#~1000187");
            newExceptionList.addExceptionObject("Achilles tendon (calcaneal tendon, triceps surae, part), R#~100015");

            addExceptionList(newExceptionList);

            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Gastrocnemius (triceps surae, part), L#~1000186");
            newExceptionList.addExceptionObject("Achilles tendon (calcaneal tendon, triceps surae, part), L#~100014");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Longus colli (vertical), R#~1000643");
            newExceptionList.addExceptionObject("Longus colli (inferior oblique), R#~1000644");
            newExceptionList.addExceptionObject("Longus colli (superior oblique), R#~1000645");

            addExceptionList(newExceptionList);

            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Longus colli (vertical), L#~1000638");
            newExceptionList.addExceptionObject("Longus colli (inferior oblique), L#~1000639");
            newExceptionList.addExceptionObject("Longus colli (superior oblique), L#~1000637");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Biceps brachii, short head, R#~100054");
            newExceptionList.addExceptionObject("Biceps brachii, long head, R#~100052");

            addExceptionList(newExceptionList);

            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Biceps brachii, short head, L#~100053");
            newExceptionList.addExceptionObject("Biceps brachii, long head, L#~100051");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Triceps (triceps brachii), lateral head, R#~1000443");
            newExceptionList.addExceptionObject("Triceps (triceps brachii), long head, R#~1000445");
            newExceptionList.addExceptionObject("Triceps (brachii), medial head, R#~1000439");
            newExceptionList.addExceptionObject("Triceps (triceps brachii) tendon, R#~1000441");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Triceps (triceps brachii), lateral head, L#~1000442");
            newExceptionList.addExceptionObject("Triceps (triceps brachii), long head, L#~1000444");
            newExceptionList.addExceptionObject("Triceps (triceps brachii) tendon, L#~1000440");
            newExceptionList.addExceptionObject("Triceps (brachii), medial head, L#~1000438");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Inferior colliculus, L#~002210");
            newExceptionList.addExceptionObject("Superior colliculus, L#~002209");
            newExceptionList.addExceptionObject("Midbrain, L#~002204");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Inferior colliculus, R#~002213");
            newExceptionList.addExceptionObject("Superior colliculus, R#~002212");
            newExceptionList.addExceptionObject("Midbrain, R#~002206");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Bladder, inner surface, L half#Male~300056");
            newExceptionList.addExceptionObject("Bladder, L half#Male~300050");
            newExceptionList.addExceptionObject("Bladder, neck, L half#Male~300052");
            newExceptionList.addExceptionObject("Bladder, trigone, L half#Male~300058");
            newExceptionList.addExceptionObject("Ureteral orifice, L#Male~300054");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Bladder, inner surface, R half#Male~300057");
            newExceptionList.addExceptionObject("Bladder, neck, R half#Male~300053");
            newExceptionList.addExceptionObject("Bladder, R half#Male~300051");
            newExceptionList.addExceptionObject("Bladder, trigone, R half#Male~300059");
            newExceptionList.addExceptionObject("Ureteral orifice, R#Male~300055");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Bladder, body, L half#Female~300019");
            newExceptionList.addExceptionObject("Bladder, inner surface, L half#Female~300020");
            newExceptionList.addExceptionObject("Bladder, neck, L half#Male~300052");
            newExceptionList.addExceptionObject("Trigone of bladder, L half#Female~300022");
            newExceptionList.addExceptionObject("Ureteral orifice, L#Female~300021");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Bladder, body, R half#Female~300024");
            newExceptionList.addExceptionObject("Bladder, inner surface, R half#Female~300025");
            newExceptionList.addExceptionObject("Bladder, R half#Male~300051");
            newExceptionList.addExceptionObject("Trigone of bladder, R half#Female~300027");
            newExceptionList.addExceptionObject("Ureteral orifice, R#Female~300026");

            addExceptionList(newExceptionList);

            // The two heart groups exist only in this branch. The first covers the back and front
            // surfaces, the papillary muscles and the front vessels; the second is a front-surface
            // subset.
            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Heart, diaphragmatic surface#~000683");

            newExceptionList.addExceptionObject("Interventricular septum#back surface~002614");
            newExceptionList.addExceptionObject("Moderator band (septomarginal trabecula)#~000696");
            newExceptionList.addExceptionObject("Conus arteriosus#~000684");

            newExceptionList.addExceptionObject("Papillary muscle, anterior, L#~000690");
            newExceptionList.addExceptionObject("Papillary muscle, anterior, R#~000695");
            newExceptionList.addExceptionObject("Papillary muscle, medial#~000694");
            newExceptionList.addExceptionObject("Papillary muscle, posterior, L#~000689");
            newExceptionList.addExceptionObject("Papillary muscle, posterior, R#~000693");

            newExceptionList.addExceptionObject("Myocardium#back portion~000686");
            newExceptionList.addExceptionObject("Right ventricle#back portion~000692");
            newExceptionList.addExceptionObject("Left ventricle#back portion~000688");

            newExceptionList.addExceptionObject("Interventricular septum#front surface~000704");
            newExceptionList.addExceptionObject("Myocardium#front surface~000699");

            newExceptionList.addExceptionObject("Heart, sternocostal surface#front~000698");

            newExceptionList.addExceptionObject("Anterior artery of right ventricle#~020246");
            newExceptionList.addExceptionObject("Anterior cardiac veins of right ventricle#Coronary vein~000720");
            newExceptionList.addExceptionObject("Anterior interventricular branch (left anterior descending) of left coronary artery#~000712");
            newExceptionList.addExceptionObject("Great cardiac (anterior interventricular) vein#Coronary vein~000717");
            newExceptionList.addExceptionObject("Left ventricle#front surface~000703");
            newExceptionList.addExceptionObject("Right ventricle#front surface~000701");

            addExceptionList(newExceptionList);


            newExceptionList = new ExceptionList();

            newExceptionList.addExceptionObject("Myocardium#front surface~000699");

            newExceptionList.addExceptionObject("Interventricular septum#front surface~000704");
            newExceptionList.addExceptionObject("Anterior interventricular branch (left anterior descending) of left coronary artery#~000712");

            newExceptionList.addExceptionObject("Anterior cardiac veins of right ventricle#Coronary vein~000720");

            newExceptionList.addExceptionObject("Anterior artery of right ventricle#~020246");

            newExceptionList.addExceptionObject("Great cardiac (anterior interventricular) vein#Coronary vein~000717");

            newExceptionList.addExceptionObject("Anterior interventricular branch (left anterior descending) of left coronary artery#~000712");

            newExceptionList.addExceptionObject("Anterior artery of right ventricle#~020246");

            newExceptionList.addExceptionObject("Anterior cardiac veins of right ventricle#Coronary vein~000720");

            addExceptionList(newExceptionList);


            // Unlike in level 1, the component is also snapped to sceneA's world position before
            // xmlGen runs.
            obj = GameObject.Find("component");
            obj.transform.parent = sceneA.transform;
            obj.transform.position = sceneA.transform.position;

            // xmlGen gets sceneA with the component already parented under it and positioned.
            xmlFunctionsReference.xmlGen(sceneA);


            // The animation is taken from the component itself when it has one, otherwise from its
            // "animation" child. Either way, the length comes from the camera rail, if there is
            // one.
            if (obj.animation != null)
            {
                // The foreach leaves myAnimationLength at the length of the last state on the
                // camera rail's Animation. With no rail, the length keeps whatever value it held
                // before.
                cannedAnimationFunctionsReference.myAnimation = obj.animation;
                if (GameObject.Find("component/cameraRail") != null)
                foreach (AnimationState anims in (GameObject.Find("component/cameraRail").animation))
                {
                    cannedAnimationFunctionsReference.myAnimationLength = anims.length;
                }
                // Only this path sets a single play and turns off automatic playback; the
                // child-animation path below leaves both settings as they are. gotoAndStop("0.0")
                // then parks the clip at its start.
                cannedAnimationFunctionsReference.myAnimation.wrapMode = WrapMode.Once;
                cannedAnimationFunctionsReference.myAnimation.playAutomatically = false;

                cannedAnimationFunctionsReference.gotoAndStop("0.0");
            }
            else
            {
                // The path lookup finds an object named "animation" directly under "component". If
                // neither the component nor that child has an Animation, myAnimation is left
                // unchanged.
                GameObject aObj = GameObject.Find("component/animation");
                if (aObj != null && aObj.animation != null)
                {
                    cannedAnimationFunctionsReference.myAnimation = aObj.animation;
                    if (GameObject.Find("component/cameraRail") != null)
                    foreach (AnimationState anims in (GameObject.Find("component/cameraRail").animation))
                    {
                        cannedAnimationFunctionsReference.myAnimationLength = anims.length;
                    }
                    cannedAnimationFunctionsReference.gotoAndStop("0.0");
                }
            }

            // Runs whatever happened above. If the rail has an Animation, it becomes
            // cameraAnimation and gotoAndStop("0.0") runs again, so it can be called twice per
            // load. The loop here only logs lengths and changes nothing.
            GameObject cameraRail = GameObject.Find("component/cameraRail");
            if (cameraRail != null && cameraRail.animation)
            {
                cannedAnimationFunctionsReference.cameraAnimation = cameraRail.animation;
                foreach (AnimationState anims in cameraRail.animation)
                {
                    Debug.Log("Camera Animation length: " + anims.length);
                }
                cannedAnimationFunctionsReference.gotoAndStop("0.0");
            }


            // Movie mode overrides any length found above and sets it to 1.
            if (timelineManagerFunctionsReference.movieModeOn)
                cannedAnimationFunctionsReference.myAnimationLength = 1;


            Debug.Log("Animation length: " + cannedAnimationFunctionsReference.myAnimationLength);

            // Skipped only when _load_content is negative. A missing key reads as 0 and still
            // starts the timeline, with an empty name instead of the quick-views one.
            if(loadContent >= 0)
                StartCoroutine(timelineManagerFunctionsReference.initTimeline(""));
        }
    }


    /// <summary>
    /// Works on objects that initColors or initIndividualColor tagged "secretObject". Each of their
    /// materials is marked DontDestroyOnLoad so it survives the next scene load. The object is then
    /// retagged "solidObject", so a second call skips objects already handled.
    /// </summary>
    public virtual void saveMaterials()
    {
        GameObject[] allSecretObjects = GameObject.FindGameObjectsWithTag("secretObject");
        foreach (GameObject secretObj in allSecretObjects)
        {
            if (secretObj.renderer != null)
            {
                foreach (Material mat in secretObj.renderer.materials)
                {
                    // Materials are kept one by one; the GameObject itself is not marked and is
                    // still destroyed on load.
                    Object.DontDestroyOnLoad(mat);
                }
            }

            // The object is retagged even when it has no renderer.
            secretObj.tag = "solidObject";
        }
    }


    /// <summary>
    /// Gives one object the next colour code. The counter becomes three channel values, each a
    /// base-17 digit times 15 (0..240), so codes are distinct for counts below 4913 (17 cubed).
    /// Worked example, count going from 10 to 11: red = 165 % 255 = 165, green = 15 * floor(11 /
    /// 17) = 0, blue = 0, and redFloat = round(165000000 / 255) / 1000000 = 0.647059.
    /// </summary>
    public virtual void initIndividualColor(GameObject obj)
    {
        Color tempColor = new Color();

        // The increment happens before the values are derived, so the reset value 10 itself is
        // never used as a code.
        colorCount++;

        redComponent = (15 * colorCount) % 255;
        // colorCount / 17 is integer division done before the cast, so green steps once every 17
        // objects, and blue steps every 289 = 17 * 17. At count 17: red = 255 % 255 = 0, green =
        // 15, blue = 0.
        greenComponent = (15 * (Mathf.Floor((float)(colorCount / 17)))) % 255;
        blueComponent = (15 * (Mathf.Floor((float)(colorCount / 289)))) % 255;

        if (colorCount == 0) Debug.Log("colorCount is zero. This is wrong.");

        redFloat = Mathf.Round((float)((float)((float)((redComponent / 255) * 1000000))) / 1000000);
        greenFloat = Mathf.Round((float)((float)((float)((greenComponent / 255) * 1000000))) / 1000000);
        blueFloat = Mathf.Round((float)((float)((float)((blueComponent / 255) * 1000000))) / 1000000);

        // Scales first, then divides, rounding to six decimals. Example: a channel of 15 gives
        // round(15000000 / 255) = 58824, that is 0.058824.
        redFloat = Mathf.Round((float)((float)((float)((redComponent * 1000000)) / 255))) / 1000000;
        greenFloat = Mathf.Round((float)((float)((float)((greenComponent * 1000000)) / 255))) / 1000000;
        blueFloat = Mathf.Round((float)((float)((float)((blueComponent * 1000000)) / 255))) / 1000000;

        // Happens when the count is a multiple of 4913, where all three digits are 0.
        if (redFloat == 0 && greenFloat == 0 && blueFloat == 0)
            Debug.Log("Colors are zeroed. colorCount = " + colorCount);

        tempColor = new Color(redFloat, greenFloat, blueFloat);

        if (obj.renderer != null)
        {
            // For each material, the secret colour is written while revealSecretShader is
            // assigned. The original colour and main texture are written while transSecretShader
            // is assigned. The shader stored in XMLFunctions.shaderHash under the material's name
            // is then restored, and the original colour and texture are written again. Every
            // material name needs an entry in shaderHash, because the lookup result is cast and
            // assigned as the shader.
            foreach (Material mat in obj.renderer.materials)
            {
                mat.shader = mainScriptReference.revealSecretShader;
                mat.SetColor("_SecretColor", tempColor);

                mat.shader = mainScriptReference.transSecretShader;
                mat.SetColor("_OrigColor", mat.color);
                mat.SetTexture("_OrigTex", mat.mainTexture);
                mat.shader = (Shader)(xmlFunctionsReference.shaderHash[mat.name]);

                mat.SetColor("_OrigColor", mat.color);
                mat.SetTexture("_OrigTex", mat.mainTexture);
            }
        }

        // colorHash is keyed by the 0..255 channel triple, for example (165, 0, 0), not by the
        // rounded floats. Within one load each count gives a new key, so no entry is overwritten.
        Vector3 vecColor = new Vector3(redComponent, greenComponent, blueComponent);
        mainScriptReference.colorHash[vecColor] = obj;

        // The new tag marks the object as coded; saveMaterials looks for this tag.
        obj.tag = "secretObject";

    }

    /// <summary>
    /// Applies the same colour coding as initIndividualColor to every active object tagged
    /// "xmlObject", in one pass. Each object is retagged "secretObject", so a second call finds
    /// only objects tagged since. colorCount carries on from its current value, so codes stay
    /// unique within a load.
    /// </summary>
    public virtual void initColors()
    {
        Color tempColor = new Color();
        GameObject[] objects = GameObject.FindGameObjectsWithTag("xmlObject");

        foreach (GameObject xmlObj in objects)
        {
            colorCount++;

            // Same base-17 split as in initIndividualColor. Count 18, for example, gives red 15,
            // green 15 and blue 0.
            redComponent = (15 * colorCount) % 255;
            greenComponent = (15 * (Mathf.Floor((float)(colorCount / 17)))) % 255;
            blueComponent = (15 * (Mathf.Floor((float)(colorCount / 289)))) % 255;


            // Rounded to six decimals; a channel of 240 gives round(240000000 / 255) / 1000000 =
            // 0.941176.
            redFloat = Mathf.Round((float)((float)((float)((redComponent * 1000000)) / 255))) / 1000000;
            greenFloat = Mathf.Round((float)((float)((float)((greenComponent * 1000000)) / 255))) / 1000000;
            blueFloat = Mathf.Round((float)((float)((float)((blueComponent * 1000000)) / 255))) / 1000000;

            tempColor = new Color(redFloat, greenFloat, blueFloat);

            if (xmlObj.renderer != null)
            {
                foreach (Material mat in xmlObj.renderer.materials)
                {
                    mat.shader = mainScriptReference.revealSecretShader;
                    mat.SetColor("_SecretColor", tempColor);

                    mat.shader = mainScriptReference.transSecretShader;
                    mat.SetColor("_OrigColor", mat.color);
                    mat.SetTexture("_OrigTex", mat.mainTexture);
                    // Restores the material's own shader from the table filled by xmlGen, keyed by
                    // material name.
                    mat.shader = (Shader)(xmlFunctionsReference.shaderHash[mat.name]);

                    mat.SetColor("_OrigColor", mat.color);
                    mat.SetTexture("_OrigTex", mat.mainTexture);
                }
            }

            Vector3 vecColor = new Vector3(redComponent, greenComponent, blueComponent);
            // Channel triple to object, the same key form initIndividualColor uses, so both
            // methods share one numbering.
            mainScriptReference.colorHash[vecColor] = xmlObj;

            xmlObj.tag = "secretObject";

        }
        objects = null;

    }

    /// <summary>
    /// Teardown coroutine. It turns off camera animation and label drawing, waits one frame,
    /// destroys the scene roots and each controller on "Body", waits a second frame, destroys Body
    /// and then calls out to the hosting page.
    /// </summary>
    public virtual System.Collections.IEnumerator prepareToDie(object inValue)
    {
        if (!(tryingToDie))
        {
            // Set before the first yield, so a second start during the wait finds the flag already
            // set and ends at once.
            tryingToDie = true;

            cameraFunctionsReference.animating = false;
            labelFunctionsReference.drawLabels = false;

            // One frame passes with animating and drawLabels both off before the objects those
            // flags govern are removed.
            yield return null;

            Object.Destroy(GameObject.Find("Anatomy"));
            Object.Destroy(GameObject.Find("Saved Views"));

            Object.Destroy(GameObject.Find("GUI"));
            Object.Destroy(GameObject.Find("Main Camera"));
            Object.Destroy(GameObject.Find("GUI Camera"));

            // "Body" is looked up again for each component. It must still exist and be active
            // here, because each GetComponent result goes straight to Destroy.
            Object.Destroy(GameObject.Find("Body").GetComponent("CameraFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("CannedAnimationFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("GUIFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("KeyboardMouseFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("LabelFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("Main_VB"));
            Object.Destroy(GameObject.Find("Body").GetComponent("MovieImageAssetFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("SelectionFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("TimelineManagerFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("UtilityFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("VisibilityFunctions"));
            Object.Destroy(GameObject.Find("Body").GetComponent("XMLFunctions"));

            // The extra frame lets the component removals take effect before Body itself is
            // destroyed.
            yield return null;

            Object.Destroy(GameObject.Find("Body"));

            // Calls the JavaScript function unityReadyToDie in the hosting web page. Destroy only
            // takes effect at the end of the frame, so this line still runs after Body is marked
            // above.
            Application.ExternalCall("unityReadyToDie", "placeholder");
        }

        yield break;
    }
    public LoadingFunctions()
    {
    }
}
