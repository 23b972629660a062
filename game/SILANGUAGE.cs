/*
 * Holds one translation table per language and points langList at the table for the active
 * language, so other code reads text through Instance.langList indexed by a WORD value. Awake
 * publishes the component as the static Instance. Start then reads the saved "LANGUAGE" preference
 * and calls SetLanguage, falling back to English when nothing is saved. SetLanguage can also be
 * called later to switch the active table at runtime.
 */
using UnityEngine;

public class SILANGUAGE : MonoBehaviour {

    /// <summary>
    /// NUM is not a word key. Its value (139) is the key count and sizes every table below, so each
    /// lang_ value indexes exactly one entry.
    /// </summary>
    public enum WORD { lang_001, lang_002, lang_003, lang_004, lang_005, lang_006, lang_007, lang_008, lang_009, lang_010, lang_011, lang_012, lang_013, lang_014, lang_015, lang_016, lang_017, lang_018, lang_019, lang_020, lang_021, lang_022, lang_023, lang_024, lang_025, lang_026, lang_027, lang_028, lang_029, lang_030, lang_031, lang_032, lang_033, lang_034, lang_035, lang_036, lang_037, lang_038, lang_039, lang_040, lang_041, lang_042, lang_043, lang_044, lang_045, lang_046, lang_047, lang_048, lang_049, lang_050, lang_051, lang_052, lang_053, lang_054, lang_055, lang_056, lang_057, lang_058, lang_059, lang_060, lang_061, lang_062, lang_063, lang_064, lang_065, lang_066, lang_067, lang_068, lang_069, lang_070, lang_071, lang_072, lang_073, lang_074, lang_075, lang_076, lang_077, lang_078, lang_079, lang_080, lang_081, lang_082, lang_083, lang_084, lang_085, lang_086, lang_087, lang_088, lang_089, lang_090, lang_091, lang_092, lang_093, lang_094, lang_095, lang_096, lang_097, lang_098, lang_099, lang_100, lang_101, lang_102, lang_103, lang_104, lang_105, lang_106, lang_107, lang_108, lang_109, lang_110, lang_111, lang_112, lang_113, lang_114, lang_115, lang_116, lang_117, lang_118, lang_119, lang_120, lang_121, lang_122, lang_123, lang_124, lang_125, lang_126, lang_127, lang_128, lang_129, lang_130, lang_131, lang_132, lang_133, lang_134, lang_135, lang_136, lang_137, lang_138, lang_139, NUM }
    /// <summary>
    /// Start maps saved preference values onto this order plus one: KR is 0 and is saved as 1, and
    /// TW is 10 and is saved as 11. Reordering these members therefore changes which saved value
    /// selects which language.
    /// </summary>
    public enum LANG { KR, EN, SP, GM, FR, PT, RS, TK, TH, JP, TW}

    /// <summary>
    /// Set only in Awake, so Instance is null for any code that reads it before this component's
    /// Awake has run.
    /// </summary>
    private static SILANGUAGE instance = null;
    public static SILANGUAGE Instance { get { return SILANGUAGE.instance; }}

    public SILANGUAGE.LANG lang;

    /// <summary>
    /// After SetLanguage this field refers to the same array as one of the per-language tables, not
    /// a copy, so writing into it changes that table.
    /// </summary>
    public string[] langList = new string[(int)WORD.NUM];
    public string[] langListKR = new string[(int)WORD.NUM];
    public string[] langListEN = new string[(int)WORD.NUM];
    public string[] langListSP = new string[(int)WORD.NUM];
    public string[] langListGM = new string[(int)WORD.NUM];
    public string[] langListFR = new string[(int)WORD.NUM];
    public string[] langListPT = new string[(int)WORD.NUM];
    public string[] langListRS = new string[(int)WORD.NUM];
    public string[] langListTK = new string[(int)WORD.NUM];
    public string[] langListTH = new string[(int)WORD.NUM];
    public string[] langListJP = new string[(int)WORD.NUM];
    public string[] langListTW = new string[(int)WORD.NUM];

    /// <summary>
    /// Picks the table by the enum value. The default branch is reached only for a value cast from
    /// an int outside the declared members, and that value then gets English.
    /// </summary>
    public void SetLanguage(SILANGUAGE.LANG language) {
        langList.Initialize();
        lang = language;
        switch (lang) {
            case LANG.KR: langList = langListKR; break;
            case LANG.EN: langList = langListEN; break;
            case LANG.SP: langList = langListSP; break;
            case LANG.GM: langList = langListGM; break;
            case LANG.FR: langList = langListFR; break;
            case LANG.PT: langList = langListPT; break;
            case LANG.RS: langList = langListRS; break;
            case LANG.TK: langList = langListTK; break;
            case LANG.JP: langList = langListJP; break;
            case LANG.TH: langList = langListTH; break;
            case LANG.TW: langList = langListTW; break;
            default: langList = langListEN; break;
        }

    }

	// Use this for initialization
	void Awake () {
        instance = this;
    }
	
    void Start() {
        if (PlayerPrefs.HasKey("LANGUAGE")) {
            // A saved value outside 1 to 11 matches no case, so SetLanguage is not called and
            // langList keeps whatever array it held before.
            switch (PlayerPrefs.GetInt("LANGUAGE")) {
                case 1:
                    SetLanguage(SILANGUAGE.LANG.KR);
                    break;
                case 2:
                    SetLanguage(SILANGUAGE.LANG.EN);
                    break;
                case 3:
                    SetLanguage(SILANGUAGE.LANG.SP);
                    break;
                case 4:
                    SetLanguage(SILANGUAGE.LANG.GM);
                    break;
                case 5:
                    SetLanguage(SILANGUAGE.LANG.FR);
                    break;
                case 6:
                    SetLanguage(SILANGUAGE.LANG.PT);
                    break;
                case 7:
                    SetLanguage(SILANGUAGE.LANG.RS);
                    break;
                case 8:
                    SetLanguage(SILANGUAGE.LANG.TK);
                    break;
                case 9:
                    SetLanguage(SILANGUAGE.LANG.TH);
                    break;
                case 10:
                    SetLanguage(SILANGUAGE.LANG.JP);
                    break;
                case 11:
                    SetLanguage(SILANGUAGE.LANG.TW);
                    break;
            } //end switch
        } else {
            // With no saved preference, English is the default, and nothing is written back to
            // PlayerPrefs here.
            SetLanguage(SILANGUAGE.LANG.EN);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
