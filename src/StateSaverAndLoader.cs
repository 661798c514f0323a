/*
 * Saves and restores a scene's play state in a binary file named after the scene in the persistent
 * data folder. On Start, an existing file makes LoadTheState run one second later. Without a file,
 * the listed objects get initial sorting orders from their height and the placing areas are
 * refreshed. SaveTheState, called by the scene-leaving scripts, copies hierarchy links, local
 * positions, scale, sorting, drag and active flags, generator, switcher and state-changer
 * progress, and the camera x into a MyLevelData object and serializes it. Loading replays that
 * object onto the same inspector arrays, so their contents and order must match between save and
 * load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class StateSaverAndLoader : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the latest instance, so BackButtonScript and GoToNextSceneDirect can save
    /// without holding a reference.
    /// </summary>
    public static StateSaverAndLoader instance;

    [Header("Interactable To Save Data")]
    public Interactable[] arrayOfObjectStateToSave;
    /// <summary>
    /// The save stores indexes into this list for parent links, so the list must keep the same
    /// order between save and load.
    /// </summary>
    [Space(10)]
    public List<Transform> arrayOfAllObjects;

    string savingFileName;
    string pathName;

    Camera myCamera;


    [Header("Placing Area To Refresh")]
    public PlacingObjectData[] arrayOfPlacingObjectsToRefresh = new PlacingObjectData[] { };

    [Space(10)]
    public ObjectGenerator[] arrayOfGeneratorsObjects = new ObjectGenerator[] { };

    public SwitcherObject[] arrayOfSwitcherObjects = new SwitcherObject[] { };

    public StateChangerObject[] arrayOfStateChangerObjects = new StateChangerObject[] { };

    [Header("-- Optional Features --")]

    [Header("To Initial Change State")]
    public Transform[] arrayOfInteractableForInitStoringOrder = new Transform[] { };

    private void Awake()
    {
        instance = this; // Setting Instance To This Script
    }

    void Start () 
    {

        myCamera = Camera.main;

        // The scene name keys the save file, so each scene keeps its own state and renaming a
        // scene leaves its old file unread.
        savingFileName = SceneManager.GetActiveScene ().name;

        pathName = Path.Combine(Application.persistentDataPath, savingFileName+".dat"); // file name you want to save the data in
        Debug.Log("Saving Path Name = "+pathName);
        if (File.Exists (pathName)) {
            
            StartCoroutine (LoadTheState ());
        } 
        else // to make initial sorting order
        {
                for(int i =0; i < arrayOfInteractableForInitStoringOrder.Length; i++)
                {
                    ChangeMySortingOrder (arrayOfInteractableForInitStoringOrder [i]);
                }

            // Calls InteractedWith on every Interactable under each placing area; the same refresh
            // closes LoadTheState.
            for(int i = 0; i < arrayOfPlacingObjectsToRefresh.Length; i++)
            {
                Interactable[] _arrayOfInteractables = arrayOfPlacingObjectsToRefresh [i].GetComponentsInChildren<Interactable> ();

                for(int j = 0; j < _arrayOfInteractables.Length; j++)
                {
                    _arrayOfInteractables [j].InteractedWith ();
                }
            }
        }
	}

    #region Save And Load Methods

    /// <summary>
    /// Builds the data arrays at the sizes of the inspector lists, so each saved index matches the
    /// same list slot on load. The character panel is closed and every LockerObject locks its
    /// objects before anything is read, so the saved hierarchy and positions reflect that state.
    /// </summary>
    public void SaveTheState() {
        Debug.Log("State is Saving,...");
        MyLevelData data = new MyLevelData (arrayOfObjectStateToSave.Length, arrayOfAllObjects.Count, arrayOfGeneratorsObjects.Length, arrayOfSwitcherObjects.Length, arrayOfStateChangerObjects.Length);

        // closing Ccharacter Panel
        CharacterBarController.instance.ClosePanel();

		// Locking childs
		LockerObject[] _arrayOfLockingObj = FindObjectsOfType<LockerObject>();
		for (int i = 0; i < _arrayOfLockingObj.Length; i++) {
			_arrayOfLockingObj [i].LockObjects ();
		}

        int lengthOfFullArray = arrayOfAllObjects.Count;
        for(int i = 0; i < lengthOfFullArray; i++)
        {
            // IndexOf returns -1 when the parent is not in arrayOfAllObjects, so such an object is
            // saved like a root and is unparented on load. For an entry listed twice, childIndex
            // is its first position.
            serializationInfo _structureInfo = new serializationInfo () { parentIndex = arrayOfAllObjects[i].parent != null ? arrayOfAllObjects.IndexOf(arrayOfAllObjects[i].parent) : -1 , childIndex = arrayOfAllObjects.IndexOf(arrayOfAllObjects[i]) };

            data.arrayOfStructure [i] = _structureInfo;
        }

        lengthOfFullArray = arrayOfObjectStateToSave.Length;
        for (int i = 0; i < lengthOfFullArray; i++) {
            data.arrayOfPositionsX [i] = arrayOfObjectStateToSave [i].transform.localPosition.x;
            data.arrayOfPositionsY [i] = arrayOfObjectStateToSave [i].transform.localPosition.y;
			data.arrayOfPositionsZ [i] = arrayOfObjectStateToSave [i].transform.localPosition.y;

            data.arrayOfLocalScaleX [i] = arrayOfObjectStateToSave [i].transform.localScale.x;

            // saving sorting orders.....
            data.arrayOfBaseSortingOrder [i] = arrayOfObjectStateToSave [i].GetLowesetSortingOrder ();
            // The layer name comes from the first SpriteRenderer found among the children,
            // inactive ones included. Only when there is none does it come from an Anima2D
            // SpriteMeshInstance.
            data.arrayOfSortingLayerName [i] = arrayOfObjectStateToSave [i].GetComponentInChildren<SpriteRenderer> (true) ? arrayOfObjectStateToSave [i].GetComponentInChildren<SpriteRenderer> (true).sortingLayerName : arrayOfObjectStateToSave [i].GetComponentInChildren<Anima2D.SpriteMeshInstance>(true).sortingLayerName;


            data.arrayOfIsAllowToDrag [i] = arrayOfObjectStateToSave [i].isAllowToDrag;
            data.arrayOfActiveStatus [i] = arrayOfObjectStateToSave [i].gameObject.activeSelf;
        }

        // generating objects
        for(int i = 0; i < arrayOfGeneratorsObjects.Length; i++)
        {
            data.arrayOfGeneratorObjectUsed [i] = arrayOfGeneratorsObjects [i].currentIndexToActive;
        }

        // switching objects
        for(int i = 0; i < arrayOfSwitcherObjects.Length; i++)
        {
            // Stores the switcher's bool toggle, which starts true and flips on each toggling tap.
            data.arrayOfSwitcherObjectsUsed [i] = arrayOfSwitcherObjects [i].touchCount;
        }

        // state changing objects
        for(int i = 0; i < arrayOfStateChangerObjects.Length; i++)
        {
            // A state changer's touchCount is stored as a tap count, which the load replays.
            data.arrayOfStateChangerObjectsUsed [i] = arrayOfStateChangerObjects [i].touchCount;
        }

        // saving camera
        data.CameraX = myCamera.transform.position.x;




        BinaryFormatter binaryFormater = new BinaryFormatter ();// its used for serialization and Deserialization

        // File.Create truncates the old save; the file is closed even when Serialize throws.
        using FileStream saveFile = File.Create (pathName);

        binaryFormater.Serialize (saveFile, data); // serialization step


        saveFile.Close ();
    }

    /// <summary>
    /// Restores the saved state in a fixed order. The hierarchy comes first, so positions are then
    /// applied as local positions under the restored parents. Next come the camera, generators,
    /// switcher and state-changer replays, then transforms, drag, active and sorting state, and
    /// finally the placing area refresh.
    /// </summary>
    IEnumerator LoadTheState()
    {
        Debug.Log("State is Loading,...");

        yield return new WaitForSeconds(1f); // to set active all objects in the scene before loading state

        if (File.Exists (pathName)) // checking to avoid an error
        {
            BinaryFormatter bf = new BinaryFormatter(); // its used for Deserialization
            bf.Binder = new LevelDataBinder(); // only the level data types may be read back
            using FileStream file = File.Open (pathName, FileMode.Open); // closed even when Deserialize refuses the file

            // A file holding any other type makes Deserialize throw, which ends this coroutine
            // before any state is applied.
            MyLevelData data = (MyLevelData)bf.Deserialize (file); // deserialization step

            file.Close();

            int lengthOfFullArray = data.arrayOfStructure.Length;
            for(int i = 0; i < lengthOfFullArray; i++)
            {
                // A parentIndex of -1 detaches the object to the scene root. Otherwise SetParent
                // is called with its default, which keeps the world position.
                if (data.arrayOfStructure [i].parentIndex == -1)
                {
                    arrayOfAllObjects [data.arrayOfStructure [i].childIndex].parent = null;
                } 
                else
                {
                    Transform _targetTransfrom = arrayOfAllObjects [data.arrayOfStructure [i].parentIndex];
                    arrayOfAllObjects [data.arrayOfStructure [i].childIndex].SetParent (_targetTransfrom);
                }

            }


            // loading camera
            Vector3 _pos = Vector3.zero;
            _pos.x = data.CameraX; 
            // Only x comes from the save; y and z stay as the live camera has them.
            _pos.y = myCamera.transform.position.y;
            _pos.z = myCamera.transform.position.z;

            myCamera.transform.position = _pos;

            // generating objects
            for (int i = 0; i < arrayOfGeneratorsObjects.Length; i++) {
                arrayOfGeneratorsObjects [i].currentIndexToActive = data.arrayOfGeneratorObjectUsed [i];
            }

            // switching objects
            for(int i = 0; i < arrayOfSwitcherObjects.Length; i++)
            {
                // A stored false means the switcher was left toggled, so one replayed tap restores
                // it; true needs no tap.
                if (!data.arrayOfSwitcherObjectsUsed [i]) {
                    arrayOfSwitcherObjects [i].OnMouseDown ();
                }
            }

            // state changing objects
            for(int i = 0; i < arrayOfStateChangerObjects.Length; i++)
            {
                // Replays the saved tap count; for example, 3 means three OnMouseDown calls in a
                // row.
                for(int j = 0; j < data.arrayOfStateChangerObjectsUsed [i]; j++) {
                    arrayOfStateChangerObjects [i].OnMouseDown ();
                }
            }
            // A replayed tap holds the camera as a real one does, and no release follows it here.
            CameraController.stop = false;


            lengthOfFullArray = arrayOfObjectStateToSave.Length;
            for (int i = 0; i < lengthOfFullArray; i++) {
                Vector3 _pos2 = Vector3.zero;
                _pos2.x = data.arrayOfPositionsX [i];
                _pos2.y = data.arrayOfPositionsY [i];
				// Depth is set to 0, so restored objects sit on the z = 0 plane of their parent.
				_pos2.z = 0;

                arrayOfObjectStateToSave [i].transform.localPosition = _pos2;
                // A single saved scale value drives both x and y, with z fixed at 1.
                arrayOfObjectStateToSave[i].transform.localScale = new Vector3(data.arrayOfLocalScaleX [i], data.arrayOfLocalScaleX [i], 1f);
            }


            // loading sorting order
            for (int i = 0; i < lengthOfFullArray; i++) {
                arrayOfObjectStateToSave [i].isAllowToDrag = data.arrayOfIsAllowToDrag [i];
                // Activation is restored before the sorting call, and the base order is raised by
                // one when it is applied.
                arrayOfObjectStateToSave [i].gameObject.SetActive (data.arrayOfActiveStatus [i]);

                arrayOfObjectStateToSave[i].ChangeMySortingOrderAccordingToPlace(data.arrayOfBaseSortingOrder[i]+1 ,data.arrayOfSortingLayerName[i] );
            }

            for(int i = 0; i < arrayOfPlacingObjectsToRefresh.Length; i++)
            {
                Interactable[] _arrayOfInteractables = arrayOfPlacingObjectsToRefresh [i].GetComponentsInChildren<Interactable> ();

                for(int j = 0; j < _arrayOfInteractables.Length; j++)
                {
                    _arrayOfInteractables [j].InteractedWith ();
                }
            }
        }

    }

    /// <summary>
    /// Gives an item a sorting base from its world height, measured in hundredths as the distance
    /// from MainScript.maxHeightFromCenter. It moves every sprite and Anima2D mesh child to the
    /// Default layer at that base, keeping their offsets from the first child found. Example:
    /// maxHeightFromCenter 5 and y 1.234 give 500 - 123 = 377, and children at orders 10 and 12
    /// become 377 and 379. Below that height, a lower item gets a larger order and draws in front.
    /// </summary>
    private void ChangeMySortingOrder(Transform item)
    {
        // The int cast truncates toward zero, so y 1.239 gives 123.
        int _layerBaseOrder = (int)(item.position.y*100f);
        _layerBaseOrder = Mathf.Abs ((int)(MainScript.maxHeightFromCenter*100f)-_layerBaseOrder);




        SpriteRenderer[] _sortingLayersLocalChild = item.GetComponentsInChildren<SpriteRenderer> (true);
        Anima2D.SpriteMeshInstance[] _skinnedSortingLayersLocalChild = item.GetComponentsInChildren<Anima2D.SpriteMeshInstance> (true);

        if (_sortingLayersLocalChild.Length != 0) {
            // Offsets are measured from the first renderer returned, not from the smallest order,
            // so a child ordered below it ends up below the base.
            int _firstLocalSortedNum = _sortingLayersLocalChild [0].sortingOrder;

            foreach (SpriteRenderer item2 in _sortingLayersLocalChild) {
                item2.sortingLayerName = "Default";
                int _preNum = item2.sortingOrder - _firstLocalSortedNum;

                item2.sortingOrder = _preNum + _layerBaseOrder;
            }
        }

        // for skinned mesh
        if (_skinnedSortingLayersLocalChild.Length != 0) {
            int _firstLocalSortedNum = _skinnedSortingLayersLocalChild [0].sortingOrder;

            foreach (Anima2D.SpriteMeshInstance item2 in _skinnedSortingLayersLocalChild) {
                item2.sortingLayerName = "Default";
                int _preNum = item2.sortingOrder - _firstLocalSortedNum;

                item2.sortingOrder = _preNum + _layerBaseOrder;
            }
        }

    }

    #endregion
}

/// <summary>
/// Plain serializable container for one scene's save. The constructor sizes each per-object array
/// from the inspector list lengths, and SaveTheState fills them index for index.
/// </summary>
[System.Serializable]
public class MyLevelData {

    public float[] arrayOfPositionsX;
    public float[] arrayOfPositionsY;
	public float[] arrayOfPositionsZ;

    public float[] arrayOfLocalScaleX;

    // sorting order part
    public int[] arrayOfBaseSortingOrder;
    public string[] arrayOfSortingLayerName;

    public bool[] arrayOfIsAllowToDrag;
    public bool[] arrayOfActiveStatus;

    // generating object part
    public int[] arrayOfGeneratorObjectUsed;

    // switching object part
    public bool[] arrayOfSwitcherObjectsUsed;

    // state changing object part
    public int[] arrayOfStateChangerObjectsUsed;


    // structure info
    public serializationInfo[] arrayOfStructure;


    // camera info
    public float CameraX;



    /// <summary>
    /// size covers the saved interactables, allObjectSize the hierarchy list, and the rest the
    /// generators, switchers and state changers. A zero length gives an empty array, which save and
    /// load simply skip.
    /// </summary>
    public MyLevelData(int size, int allObjectSize, int generatorSize, int switcherSize, int StateChangerSize)
    {
        // saving object locals
        arrayOfPositionsX = new float[size];
        arrayOfPositionsY = new float[size];
		arrayOfPositionsZ = new float[size];

        arrayOfLocalScaleX = new float[size];

        // sorting order part
        arrayOfBaseSortingOrder = new int[size];
        arrayOfSortingLayerName = new string[size];


        // active status
        arrayOfIsAllowToDrag = new bool[size];
        arrayOfActiveStatus = new bool[size];

        CameraX = 0;


        // generator object index list
        arrayOfGeneratorObjectUsed = new int[generatorSize];

        // switcher object switched list
        arrayOfSwitcherObjectsUsed = new bool[switcherSize];

        // state changer object switched list
        arrayOfStateChangerObjectsUsed = new int[StateChangerSize];

        // structure setup
        arrayOfStructure = new serializationInfo[allObjectSize];
    }
}

/// <summary>
/// One saved object's place in the hierarchy: its index in arrayOfAllObjects and its parent's, -1 for
/// none.
/// </summary>
[System.Serializable]
public class serializationInfo {
    public int parentIndex;
    public int childIndex;
}

// restricts the types that can be read back from a save file
sealed class LevelDataBinder : SerializationBinder {

    /// <summary>
    /// Returns a type only for MyLevelData, serializationInfo and serializationInfo[], matched on
    /// the full type name while the assembly name is ignored. Any other name throws
    /// SerializationException, so deserialization stops at the first unlisted type.
    /// </summary>
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(MyLevelData).FullName) {
            return typeof(MyLevelData);
        }
        if (typeName == typeof(serializationInfo).FullName) {
            return typeof(serializationInfo);
        }
        if (typeName == typeof(serializationInfo[]).FullName) {
            return typeof(serializationInfo[]);
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
