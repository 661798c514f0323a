/*
 * Process-wide store of game settings and per-level progress flags that any script reads and
 * writes through Instance. It is a plain class rather than a component, so its single object lives
 * in a static field and keeps its values across scene loads for the rest of the run. Nothing here
 * writes it to disk. LoadImage fills texture, link and boolyesno from web requests.
 */
using UnityEngine;

public class GameManager
{

    static GameManager instance;
	public int Select_Packet=1;
	public int CoinMaking = 0;
	public int CoinWrap ;
	public int CoinStamping ;
	public int CoinPack ;		// Packing is Boxing	
	public int Boxing;
	public bool CoinStamp =true;

	/// <summary>
	/// Set by LoadImage only when the image download succeeds, so it stays null when there is no
	/// network or the request fails.
	/// </summary>
	public Texture2D texture;
	public string link;
	public string boolyesno; 

    public Vector3 v_LastPosition = Vector3.zero;
    public Vector3 v_CurrentPosition = Vector3.zero;

    // Truck Scene Values
    public int i_TruckNo = 1, i_TruckColorNo = 3, i_SelectedCar = 1, i_SelectedColor = 1, i_SelectedTyre = 1;

    // General Scene Values
    public bool b_FirstTimeGame;

    // Level 1 Values
    public bool b_IsFirstTime, b_ratingDialogShown;

    // Level 2 Values
    public string s_DialogObjectName = string.Empty;
    public GameObject HandObject;
    public bool b_OneDirtDone, b_TwoDirtDone, b_ThreeDirtDone, b_FourDirtDone, b_FiveDirtDone, b_SixDirtDone, b_DirstCompleted;

    // Level 3 Values
    public bool b_SecondTyreDone, b_ThirdTyreDone, b_FirstTyreDone, b_AllTyreDone;

    // Level 4 Values
    public bool b_SoapFirstPos, b_SoapCompleted, b_SoapUpdateStopper;
    public float f_SoapDummyValue;

    // Level 5 Values
    public bool b_WaterShowerDone, b_WaterShowerFirst, b_WaterCompleted, b_TowelDone, b_TowelCompleted;
    public float f_ShowerDummyValue;

    // Level 6 Values
    public bool b_ShinerDone, b_ShinerCompleted;

    // Level 7 Values
    public bool b_CrackFirstDone, b_CrackSecondDone, b_AllCrackDone;

    // Level 8 Values
    public bool b_ExitDialogEnable;
    public bool b_BtnEnabled, isCarrotEnabled;
    public int i_SelectedSticker, i_SelectedAddon, i_SelectedLight, i_SelectedSmiley, i_SelectedBg;
    public float f_StickerX, f_StickerY, f_SmileyX, f_SmileyY, f_AddonX, f_AddonY;

    /// <summary>
    /// Private, so Instance is the only way to obtain an object.
    /// </summary>
    private GameManager()
    {

    }

    public static GameManager Instance
            {
                get
                {
                    // The object is created on first access, and every later call returns that
                    // same object.
                    if (instance == null)
                    {
                        instance = new GameManager();
                    }

                    return instance;
                }
            }
	
}
