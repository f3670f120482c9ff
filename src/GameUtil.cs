/*
 * Runs the rounds of a spot-the-difference game as one shared object. It picks an image for each
 * round from a shuffled list, places five difference sprites and their markers from the coordinate
 * table, and tracks finds, score, stars and round wins. GetInstance creates the object, loads
 * textures and fills the image lists; InitGameReferences must then supply the sprites before
 * InitGame or ChangeRound run. Finds arrive through AddBingoTime in Classic and co-op and through
 * AddVSBingoTime in versus modes; both pause the game, advance currentRound and lead to the next
 * round or the end board. Online games share their image order as a comma-separated string.
 */
using System.Collections.Generic;

public class GameUtil {
	
	/// <summary>
	/// Image IDs 0 to imageCount-1 fill both image lists, and AddBingoTime ends a non-co-op game
	/// when currentRound reaches this value. ChangeRound uses those IDs as differencesInfo rows and
	/// currentRound as a roundTime index, so both tables must cover them.
	/// </summary>
	public int imageCount = 101;
	/// <summary>
	/// ChangeRound shows this many differences, and AddBingoTime and HasFinishedRound end a round at
	/// this many finds. It may not exceed the eight candidates per image or the lengths of
	/// imgDifferences, the marker arrays and imgStarArr.
	/// </summary>
	private const int differencesToFind = 5;
	/// <summary>
	/// Only GetInstance assigns this; building the class with the public constructor leaves it
	/// untouched and skips Init.
	/// </summary>
	private static GameUtil instance;
	
	public UnityEngine.GameObject currentGUI;
	public UnityEngine.GameObject guiStartMenu;
	public UnityEngine.GameObject guiShop;
	public UnityEngine.GameObject vsGameEndGUI;
	public GUIGameClassic guiGameClassic;
	public GUIOnlineGameCoop guiOnlineGameCoop;
	public UnityEngine.GameObject tmpGUI;
	public UnityEngine.GameObject tmpBoard;
	
	/// <summary>
	/// ChangeRound gives both halves the same image texture; the differences are separate sprites
	/// positioned from differencesInfo.
	/// </summary>
	private SimpleSprite imgLeft;
	private SimpleSprite imgRight;
	/// <summary>
	/// In Classic and co-op there is one star per find, indexed by the finds so far. In versus
	/// modes there is one star per won round, indexed by total wins minus one, so the array must
	/// reach whichever count is larger.
	/// </summary>
	private SimpleSprite[] imgStarArr;
	
	private UnityEngine.Texture starLock;
	private UnityEngine.Texture starOpen;
	
	public UnityEngine.Texture player1Star;
	public UnityEngine.Texture player2Star;
	public UnityEngine.Texture player1Marker;
	public UnityEngine.Texture player2Marker;
	public UnityEngine.Texture pendingMarker;
	
	/// <summary>
	/// Rounds won per player in versus modes; PlayNextRoundAnim ends the match once either count
	/// passes 2, that is at three wins. No method in this class sets them back to zero.
	/// </summary>
	public int player1WinCount;
	public int player2WinCount;
	/// <summary>
	/// Finds per player in the current versus round; player1 is the local side, because
	/// AddVSBingoTime increments it when isMine is true. The round ends when either count passes 2.
	/// </summary>
	public int player1RoundRecord;
	public int player2RoundRecord;
	
	/// <summary>
	/// Time budget passed to the round GUI's NewRound, indexed by currentRound, so every round
	/// ChangeRound can reach needs an entry. Values mostly fall as rounds advance: round 0 gets 90
	/// and round 8 gets 50.
	/// </summary>
	private float[] roundTime = new float[]{90, 85, 80, 75, 70, 65, 60, 55
		, 50.0f, 48.0f	, 46.0f, 44.0f, 43.0f, 42.0f, 41.0f, 40.0f, 39.0f, 38.0f, 37.0f, 36.0f, 35.0f,  34.0f, 33.0f, 32.0f, 31.0f, 30.0f
		, 28.5f, 27.0f, 25.5f, 24.0f, 22.5f, 21.0f, 19.5f, 19.0f, 18.5f, 18.0f,  17.8f, 17.6f, 17.4f, 17.2f, 17.0f
		, 16.8f, 16.6f, 16.4f, 16.2f, 16.0f, 15.8f, 15.6f, 15.4f, 15.2f, 14.9f, 14.6f, 14.3f, 14.0f, 13.7f, 13.4f, 13.1f, 12.8f, 12.5f, 12.2f
		, 11.9f, 11.6f, 11.3f, 11.0f, 10.7f, 10.4f, 10.1f, 9.8f, 9.5f, 9.2f, 8.9f, 8.6f, 8.3f, 8.0f, 7.7f, 7.4f, 7.1f, 6.8f, 6.5f, 6.2f
		, 5.9f, 5.6f, 5.3f, 5, 9.9f, 9, 8.5f, 8, 7.5f, 6, 5.5f, 5, 4.5f, 4, 3.5f, 3, 2.5f, 2, 1.5f, 1f, 0.5f
	, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f};
	
	/// <summary>
	/// Image IDs in play order for local modes; ChangeRound reads the entry at currentRound.
	/// onlineImageList plays the same role online and can be replaced by SetOnlineImageList or
	/// patched by UseHostRoundData.
	/// </summary>
	private List<int> localImageList;
	private List<int> onlineImageList;
	/// <summary>
	/// Finds in the current round. AddBingoTime uses it as the next star index before incrementing
	/// it, and in versus modes it holds the sum of both players' records.
	/// </summary>
	private int differencesFoundNum = 0;
	
	/// <summary>
	/// Zero-based round number, also used as the position in the image list and in roundTime; only
	/// InitGame and UseHostRoundData set it back.
	/// </summary>
	private int currentRound = 0;
	
	/// <summary>
	/// Running total of CountScore results; only InitGame and SetCurrentScore overwrite it, so
	/// ContinueGame keeps it.
	/// </summary>
	private int currentScore = 0;
	
	/// <summary>
	/// ChangeRound and ContinueGame set its y scale to 0. It stays null-checked because
	/// InitGameReferences only stores a non-null bar.
	/// </summary>
	private UnityEngine.GameObject timeBar;
	
	public GameMode gameMode = GameMode.Classic;
	
	/// <summary>
	/// STARTED only between StartGame and the next PauseGame; IsRunning and IsPlayingOnline read
	/// it.
	/// </summary>
	public GameStatus status;
	
	public bool countPlayedTimes = true;
	
	private AudioUtil audioUtil;
	private AnimUtil animUtil;
	private RecordUtil recordUtil;
	private MultiplayerUtil multiplayerUtil;
	
	/// <summary>
	/// Init sets both flags from the screen's aspect ratio; isIPad selects the difference offsets
	/// used in ChangeRound.
	/// </summary>
	public bool isIPad = false;
	public bool is16Ratio = false;
	
	
	//[0]: x pos, [1]: ypos, [2]: width, [3]: height
	public int[,] differencesInfo = new int[,]{
		{176,  0, 83, 93,  61, 64, 108, 117,  365, 81, 81, 73,  120, 190, 111, 112,  283, 166, 71, 113,  339, 318, 107, 130,  169, 331, 75, 76,  230, 425, 67, 71 }
		,{37,  26, 74, 45,  147, 0, 148, 68,  340, 26, 49, 95,  259, 149, 70, 104,  111, 212, 62, 62,  354, 274, 92, 69,  173, 368, 122, 86,  295, 441, 72, 60 }
		,{103,  69, 92, 57,  240, 99, 96, 71,  0, 150, 85, 165,  156, 180, 67, 102,  289, 224, 60, 53,  312, 357, 37, 64,  13, 416, 136, 44,  57, 470, 99, 35 }
		,{0,  54, 75, 178,  153, 88, 49, 106,  281, 88, 60, 86,  358, 108, 69, 65,  290, 232, 59, 64,  88, 253, 65, 73,  281, 434, 89, 58,  49, 464, 73, 52 }
		,{0,  0, 56, 75,  149, 43, 79, 64,  389, 16, 57, 91,  317, 120, 57, 95,  56, 164, 68, 63,  12, 227, 59, 70,  228, 279, 62, 74,  270, 435, 62, 65 }
		,{21,  0, 176, 136,  275, 0, 113, 97,  251, 126, 111, 99,  0, 181, 65, 118,  105, 225, 82, 101,  337, 291, 109, 92,  0, 383, 129, 94,  151, 445, 74, 83 }
		,{301, 0, 145, 55,  248, 45, 56, 65,  388, 112, 58, 58,  212, 132, 56, 77,  109, 173, 45, 61,  0, 201, 35, 157,  314, 282, 66, 48,  52, 358, 60, 73 }
		,{305, 0, 57, 78,  0, 14, 147, 130,  169, 59, 64, 85,  338, 141, 84, 53,  338, 210, 77, 52,  0, 298, 47, 77,  393, 322, 53, 92,  168, 445, 67, 72 }
		,{258, 0, 89, 57,  37, 57, 118, 102,  139, 195, 70, 70,  184, 293, 50, 50,  335, 312, 61, 70,  288, 405, 82, 123,  234, 422, 51, 77,  0, 476, 72, 52 }
		,{344, 0, 102, 93,  0, 45, 114, 127,  252, 93, 70, 54,  344, 147, 63, 35,  96, 333, 33, 40,  207, 292, 153, 93,  391, 325, 55, 203,  177, 450, 75, 78 }
		,{182, 0, 83, 52,  398, 0, 48, 175,  11, 110, 71, 65,  264, 123, 69, 52,  25, 216, 201, 48,  11, 288, 71, 41,  150, 329, 64, 63,  345, 407, 39, 95 }
		,{156, 0, 107, 83,  330, 0, 116, 83,  248, 144, 104, 107,  37, 205, 76, 95,  322, 331, 124, 67,  37, 416, 96, 75,  230, 439, 92, 77,  388, 416, 58, 78 }
		,{52, 19, 251, 99,  322, 54, 114, 72,  322, 126, 90, 86,  0, 220, 52, 118,  69, 242, 234, 79,  0, 338, 85, 190,  163, 338, 244, 104,  375, 448, 71, 80 }
		,{1, 0, 127, 99,  128, 0, 192, 228,  320, 74, 87, 132,  320, 228, 105, 95,  218, 246, 83, 77,  0, 271, 76, 115,  0, 470, 152, 58,  218, 420, 122, 91 }
		,{38, 0, 278, 56,  321, 8, 123, 128,  90, 136, 75, 72,  334, 195, 112, 105,  177, 261, 69, 100,  0, 248, 90, 163,  26, 411, 80, 57,  268, 387, 91, 66 }
		,{111, 30, 108, 85,  0, 115, 111, 92,  327, 90, 119, 148,  165, 176, 107, 84,  0, 238, 141, 123,  272, 247, 174, 82,  0, 420, 187, 108,  285, 420, 161, 108 }
		,{149, 42, 73, 87,  286, 82, 95, 74,  0, 197, 130, 117,  149, 197, 137, 85,  306, 188, 113, 94,  0, 336, 149, 124,  168, 390, 118, 114,  327, 390, 119, 138 }
		,{132, 0, 136, 52,  291, 0, 77, 81,  44, 70, 88, 85,  0, 221, 110, 114,  165, 234, 93, 88,  0, 360, 182, 168,  190, 411, 101, 86,  358, 308, 88, 89 }
		,{130, 47, 81, 86,  251, 0, 82, 71,  368, 0, 78, 150,  196, 180, 73, 110,  61, 319, 76, 98,  368, 280, 78, 68,  0, 426, 61, 102,  349, 417, 97, 95 }
		,{213, 0, 90, 61,  321, 0, 125, 121,  0, 61, 84, 60,  366, 138, 80, 93,  7, 250, 88, 64,  188, 241, 76, 73,  131, 385, 97, 96,  303, 385, 143, 143 }
		,{0, 28, 77, 86,  276, 0, 112, 45,  198, 148, 78, 102,  364, 100, 66, 93,  0, 367, 112, 72,  198, 439, 132, 53,  0, 465, 69, 63,  69, 492, 143, 36 }
		,{0, 0, 68, 117,  95, 0, 122, 148,  281, 68, 137, 108,  68, 264, 132, 153,  360, 248, 86, 101,  0, 419, 148, 109,  200, 419, 96, 109,  342, 392, 104, 125 }
		,{0, 54, 142, 93,  168, 54, 83, 113,  295, 54, 126, 158,  0, 167, 118, 88,  118, 229, 133, 140,  345, 339, 101, 88,  0, 298, 61, 230,  80, 427, 127, 101 }
		,{0, 0, 88, 166,  113, 117, 73, 148,  223, 171, 84, 151,  307, 117, 80, 121,  390, 48, 56, 190,  0, 288, 88, 133,  88, 421, 184, 107,  322, 374, 124, 88 }
		,{97, 22, 82, 96,  278, 0, 89, 69,  367, 0, 79, 118,  24, 158, 155, 93,  278, 118, 142, 96,  292, 234, 154, 141,  45, 314, 100, 121,  66, 435, 266, 93 }
		,{0, 0, 127, 119,  325, 0, 121, 135,  157, 90, 117, 133,  0, 176, 85, 120,  344, 176, 102, 88,  0, 406, 157, 122,  217, 406, 110, 122,  327, 296, 119, 151 }
		,{0, 0, 152, 106,  162, 73, 90, 120,  324, 29, 95, 120,  300, 149, 72, 76,  201, 213, 99, 105,  0, 164, 107, 178,  0, 416, 107, 112,  252, 433, 120, 95 }
		,{14, 47, 101, 121,  152, 0, 108, 123,  296, 27, 108, 125,  187, 225, 125, 116,  0, 306, 92, 130,  100, 407, 123, 121,  245, 373, 127, 69,  312, 442, 134, 86 }
		,{0, 0, 223, 54,  346, 0, 100, 141,  130, 179, 108, 109,  275, 204, 92, 84,  44, 409, 111, 109,  186, 333, 103, 185,  289, 451, 78, 77,  367, 409, 79, 119 }
		,{142, 56, 81, 79,  378, 35, 68, 152,  0, 203, 100, 104,  319, 187, 87, 104,  19, 333, 81, 83,  223, 291, 118, 77,  68, 466, 66, 62,  142, 449, 188, 79 }
		,{42, 0, 110, 93,  192, 0, 219, 119,  42, 160, 110, 125,  255, 119, 99, 82,  360, 176, 86, 93,  129, 303, 116, 84,  60, 387, 161, 141,  274, 269, 172, 259 }
		,{0, 0, 105, 100,  21, 128, 84, 141,  166, 180, 68, 56,  324, 156, 101, 80,  243, 259, 94, 77,  0, 361, 74, 130,  75, 470, 124, 58,  234, 453, 212, 75 }
		,{0, 0, 90, 139,  304, 0, 86, 103,  37, 270, 118, 89,  155, 175, 68, 72,  244, 175, 98, 109,  342, 163, 104, 92,  400, 270, 46, 126,  359, 396, 87, 85 }
		,{21, 23, 104, 94,  353, 0, 64, 73,  0, 131, 67, 63,  136, 163, 75, 62,  34, 301, 75, 91,  185, 279, 155, 64,  369, 279, 59, 71,  185, 476, 77, 52 }
		,{0, 0, 120, 194,  120, 0, 136, 143,  324, 61, 122, 133,  0, 194, 120, 110,  256, 240, 129, 136,  0, 304, 120, 147,  120, 376, 173, 152,  324, 395, 122, 133 }
		,{0, 0, 129, 52,  0, 99, 102, 79,  171, 88, 100, 90,  51, 269, 100, 78,  271, 193, 175, 171,  0, 380, 102, 148,  129, 380, 118, 69,  347, 427, 99, 101 }
		,{179, 0, 114, 75,  31, 62, 88, 100,  321, 86, 83, 76,  31, 202, 104, 84,  135, 146, 72, 62,  301, 174, 117, 81,  293, 299, 111, 87,  31, 445, 319, 74 }
		,{363, 0, 83, 82,  106, 82, 68, 142,  174, 97, 55, 127,  354, 118, 75, 70,  0, 252, 83, 79,  284, 302, 92, 61,  0, 433, 161, 95,  271, 447, 175, 81 }
		,{0, 0, 80, 92,  18, 92, 130, 93,  205, 92, 54, 104,  110, 196, 77, 56,  356, 196, 50, 94,  138, 316, 104, 67,  120, 396, 131, 68,  372, 364, 74,  144 }
		,{48, 0, 92, 157,  210, 31, 105, 102,  319, 0, 127, 99,  21, 239, 104, 83,  307, 167, 139, 82,  299, 281, 104, 111,  10, 402, 186, 85,  299, 457, 147, 71 }
		,{34, 96, 161, 110,  272, 54, 84, 97,  50, 236, 78, 80,  162, 236, 69, 80,  356, 206, 63, 101,  246, 334, 88, 89,  0, 434, 145, 94,  223, 480, 94, 48 }
		,{48, 0, 85, 50,  0, 123, 64, 110,  94, 100, 59, 87,  203, 50, 95, 90,  358, 34, 79, 106,  0, 331, 64, 89,  343, 209, 103, 95,  203, 407, 95, 100 }
		,{0, 0, 123, 90,  316, 0, 130, 123,  123, 90, 125, 110,  0, 186, 87, 149,  157, 225, 91, 110,  0, 418, 102, 110,  353, 317, 93, 132,  316, 449, 130, 79 }
		,{135, 0, 152, 98,  311, 49, 84, 65,  28, 114, 107, 73,  244, 159, 123, 83,  48, 264, 75, 79,  123, 242, 164, 66,  10, 409, 85, 102,  229, 358, 149, 153 }
		,{84, 25, 114, 110,  0, 113, 84, 123,  232, 57, 98, 90,  363, 101, 83, 123,  232, 206, 98, 77,  217, 336, 96, 76,  22, 432, 100, 96,  315, 394, 131, 134 }
		,{0, 0, 118, 77,  180, 34, 109, 83,  308, 57, 119, 81,  0, 191, 103, 133,  166, 162, 123, 123,  360, 177, 86, 150,  12, 389, 120, 109,  289, 444, 116, 84 }
		,{0, 6, 106, 120,  236, 59, 81, 67,  327, 0, 119, 106,  221, 136, 186, 153,  25, 224, 81, 99,  226, 304, 113, 112,  56, 400, 119, 128,  303, 427, 143, 101 }
		,{144, 0, 141, 57,  11, 199, 63, 77,  258, 199, 78, 99,  343, 171, 103, 67,  156, 359, 102, 100,  308, 321, 66, 70,  0, 444, 101, 84,  258, 428, 169, 100 }
		,{9, 0, 94, 77,  369, 0, 77, 106,  209, 153, 107, 111,  70, 312, 104, 100,  339, 264, 107, 103,  17, 427, 113, 101,  263, 427, 118, 101,  0, 106, 130, 87 }
		,{220, 0, 142, 74,  17, 95, 99, 57,  168, 74, 72, 74,  280, 184, 119, 84,  34, 373, 70, 60,  112, 460, 61, 68,  262, 460, 64, 68,  339, 452, 50, 66 }
		,{0, 0, 117, 103,  260, 0, 136, 111,  105, 103, 95, 71,  84, 201, 85, 63,  32, 290, 81, 75,  223, 278, 83, 75,  84, 454, 129, 74,  325, 454, 121, 74 }
		,{72, 0, 88, 95,  160, 16, 86, 79,  339, 0, 107, 183,  68, 127, 84, 78,  190, 275, 70, 76,  338, 245, 107, 76,  0, 411, 118, 117,  371, 321, 75, 102 }
		,{115, 0, 78, 94,  323, 0, 93, 65,  105, 126, 99, 78,  183, 256, 108, 105,  53, 315, 100, 81,  341, 338, 95, 78,  53, 471, 187, 58,  275, 418, 104, 102 }
		,{121, 0, 77, 74,  257, 56, 135, 81,  93, 210, 79, 64,  229, 227, 76, 77,  384, 185, 62, 127,  0, 320, 76, 102,  115, 386, 77, 58,  358, 357, 88, 106 }
		,{0, 0, 82, 92,  211, 64, 73, 133,  300, 112, 78, 85,  99, 233, 44, 121,  284, 224, 68, 59,  26, 428, 117, 44,  254, 402, 71, 92,  364, 419, 60, 97 }
		,{0, 0, 71, 77,  239, 0, 72, 105,  0, 177, 77, 124,  168, 184, 61, 88,  355, 190, 91, 111,  110, 292, 186, 68,  0, 408, 94, 81,  275, 422, 109, 106 }
		,{64, 0, 73, 84,  385, 0, 61, 186,  240, 178, 118, 68,  0, 253, 87, 84,  164, 321, 89, 78,  334, 337, 82, 91,  10, 399, 77, 65,  253, 464, 141, 64 }
		,{330, 36, 98, 106,  231, 192, 81, 59,  169, 230, 51, 46,  326, 235, 97, 52,  154, 289, 82, 84,  41, 339, 69, 63,  81, 485, 133, 43,  294, 405, 106, 98 }
		,{0, 0, 176, 150,  202, 30, 122, 72,  345, 68, 101, 92,  230, 279, 89, 59,  355, 241, 91, 88,  246, 349, 115, 57,  57, 368, 76, 67,  114, 465, 91, 63 }
		,{0, 29, 42, 84,  95, 0, 79, 53,  25, 130, 99, 79,  351, 92, 62, 97,  201, 251, 82, 57,  0, 430, 70, 98,  159, 420, 59, 89,  305, 45, 123, 55 }
		,{0, 0, 125, 173,  175, 44, 59, 51,  323, 0, 123, 133,  0, 293, 94, 64,  203, 347, 87, 49,  19, 391, 75, 137,  156, 467, 59, 62,  316, 383, 46, 87 }
		,{313, 11, 127, 61,  0, 61, 55, 80,  381, 92, 59, 80,  0, 419, 55, 109,  84, 229, 80, 299,  219, 290, 64, 65,  395, 305, 51, 74,  293, 440, 77, 80 }
		,{60, 0, 103, 138,  214, 57, 67, 144,  373, 2, 74, 117,  353, 143, 93, 86,  21, 278, 85, 93,  147, 221, 81, 117,  372, 279, 74, 113,  178, 459, 82, 69 }
		,{185, 0, 70, 108,  0, 132, 163, 52,  323, 125, 72, 104,  104, 315, 91, 65,  315, 299, 68, 63,  5, 392, 60, 60,  75, 475, 81, 53,  284, 475, 85, 53 }
		,{87, 55, 136, 38,  0, 151, 87, 50,  132, 237, 97, 45,  359, 185, 87, 102,  25, 269, 62, 139,  327, 287, 67, 100,  0, 431, 122, 97,  219, 382, 57, 86 }
		,{251, 75, 195, 110,  4, 161, 60, 70,  146, 139, 77, 65,  354, 224, 92, 51,  349, 290, 97, 72,  0, 386, 97, 142,  118, 466, 113, 62,  296, 412, 151, 94 }
		,{24, 33, 80, 71,  104, 1, 97, 89,  304, 37, 122, 71,  338, 118, 87, 71,  128, 219, 99, 83,  320, 219, 106, 83,  162, 364, 79, 148,  338, 464, 108, 64 }
		,{0, 0, 97, 56,  381, 0, 65, 56,  107, 83, 65, 91,  308, 60, 88, 134,  82, 295, 110, 72,  219, 340, 68, 78,  2, 426, 82, 90,  396, 339, 50, 115 }
		,{35, 0, 109, 86,  263, 20, 109, 90,  4, 207, 90, 59,  235, 176, 114, 66,  382, 260, 64, 86,  371, 358, 75, 102,  0, 425, 144, 103,  274, 460, 108, 68 }
		,{99, 0, 117, 81,  179, 97, 157, 89,  358, 97, 78, 76,  41, 185, 117, 68,  286, 253, 103, 92,  32, 324, 98, 79,  22, 423, 176, 105,  309, 454, 137, 74 }
		,{0, 0, 87, 146,  148, 29, 131, 110,  334, 0, 112, 111,  36, 174, 85, 61,  134, 255, 93, 81,  44, 398, 94, 118,  153, 371, 113, 107,  328, 370, 112, 94 }
		,{0, 71, 104, 58,  316, 27, 127, 91,  361, 173, 75, 103,  125, 217, 70, 72,  0, 274, 82, 72,  316, 304, 76, 70,  52, 428, 106, 100,  366, 428, 89, 100 }
		,{0, 72, 58, 58,  256, 64, 61, 70,  256, 146, 68, 76,  329, 85, 117, 126,  45, 218, 102, 127,  192, 381, 125, 46,  90, 486, 235, 42,  329, 428, 117, 100 }
		,{96, 0, 97, 81,  338, 0, 108, 158,  106, 94, 77, 72,  110, 256, 58, 73,  183, 229, 56, 168,  269, 294, 74, 138,  139, 426, 82, 38,  126, 477, 113, 51 }
		,{0, 70, 107, 57,  145, 26, 70, 76,  352, 70, 94, 74,  200, 144, 79, 97,  5, 219, 102, 181,  176, 335, 119, 71,  103, 431, 108, 78,  263, 467, 110, 61 }
		,{71, 36, 83, 123,  188, 68, 112, 93,  312, 0, 62, 103,  202, 173, 94, 99,  79, 251, 71, 55,  354, 203, 69, 66,  176, 363, 92, 51,  345, 385, 60, 119 }
		,{63, 0, 87, 128,  239, 105, 93, 115,  0, 266, 137, 83,  247, 301, 62, 48,  219, 391, 92, 87,  97, 497, 76, 31,  328, 450, 73, 54,  150, 0, 73, 144 }
		,{107, 30, 114, 69,  377, 67, 50, 66,  371, 173, 71, 92,  304, 243, 59, 92,  100, 310, 178, 77,  0, 348, 73, 91,  145, 406, 83, 83,  308, 444, 112, 84 }
		,{274, 0, 109, 91,  43, 52, 128, 94,  68, 165, 109, 102,  173, 274, 67, 106,  0, 278, 86, 110,  364, 209, 82, 119,  0, 426, 123, 102,  243, 380, 139, 148 }
		,{161, 0, 69, 62,  375, 0, 71, 74,  208, 177, 85, 144,  37, 257, 98, 63,  58, 378, 109, 92,  57, 134, 59, 115,  375, 346, 71, 182,  188, 457, 116, 71 }
		,{136, 65, 97, 64,  0, 183, 55, 133,  60, 261, 57, 70,  276, 183, 65, 110,  357, 170, 89, 91,  158, 280, 115, 128,  0, 479, 174, 49,  341, 363, 105, 64 }
		,{254, 0, 67, 42,  0, 79, 71, 69,  253, 81, 82, 67,  109, 217, 30, 56,  340, 235, 90, 69,  0, 424, 124, 78,  189, 386, 107, 142,  321, 335, 125, 193 }
		,{369, 0, 77, 113,  0, 67, 132, 91,  157, 67, 116, 66,  286, 124, 122, 71,  286, 244, 160, 114,  116, 307, 74, 83,  0, 416, 98, 112,  236, 448, 199, 80 }
		,{77, 0, 80, 96,  182, 99, 64, 75,  0, 221, 68, 68,  51, 289, 81, 68,  216, 227, 77, 75,  366, 289, 50, 59,  132, 442, 134, 86,  367, 442, 79, 86 }
		,{157, 56, 99, 117,  349, 0, 97, 138,  0, 135, 100, 87,  75, 222, 82, 99,  372, 230, 74, 46,  205, 321, 84, 95,  0, 397, 122, 131,  289, 416, 136, 112 }
		,{0, 0, 118, 108,  217, 0, 73, 82,  294, 31, 152, 104,  0, 159, 108, 70,  0, 331, 118, 72,  176, 306, 118, 65,  29, 428, 169, 84,  354, 403, 92, 67 }
		,{42, 0, 114, 100,  221, 97, 62, 60,  334, 47, 56, 108,  33, 154, 61, 148,  135, 221, 68, 75,  145, 323, 113, 67,  135, 433, 86, 46,  263, 406, 124, 95 }
		,{101, 16, 61, 124,  0, 87, 51, 87,  162, 16, 129, 71,  287, 201, 94, 55,  398, 240, 48, 179,  282, 299, 82, 123,  113, 361, 45, 71,  101, 452, 246, 76 }
		,{0, 22, 73, 112,  116, 53, 90, 100,  361, 26, 85, 88,  218, 209, 102, 89,  377, 209, 69, 115,  72, 324, 58, 65,  269, 324, 78, 65,  164, 379, 77, 99 }
		,{27, 39, 117, 43,  368, 0, 54, 82,  358, 131, 72, 61,  14, 259, 81, 83,  178, 347, 94, 89,  393, 212, 53, 226,  27, 464, 99, 64,  389, 464, 57, 64 }
		,{254, 0, 90, 50,  160, 53, 94, 68,  410, 63, 36, 152,  81, 97, 61, 167,  164, 247, 75, 80,  29, 337, 69, 118,  179, 372, 88, 156,  327, 337, 59, 132 }
		,{208, 0, 83, 39,  112, 63, 179, 82,  349, 63, 97, 68,  0, 199, 74, 82,  40, 281, 148, 106,  378, 220, 68, 144,  378, 364, 68, 98,  0, 447, 256, 81 }
		,{0, 0, 167, 51,  313, 0, 94, 84,  167, 48, 65, 84,  367, 99, 79, 64,  232, 223, 73, 96,  167, 349, 146, 76,  16, 396, 139, 99,  345, 433, 101, 77 }
		,{0, 0, 78, 123,  135, 0, 47, 68,  59, 137, 93, 149,  208, 137, 87, 134,  90, 323, 95, 82,  327, 286, 84, 83,  0, 417, 135, 89,  315, 417, 131, 79 }
		,{62, 0, 120, 93,  189, 31, 94, 198,  306, 0, 140, 114,  0, 130, 111, 75,  391, 261, 55, 95,  0, 368, 89, 96,  236, 353, 94, 175,  332, 356, 92, 172 }
		, {0, 83, 127, 122,  177, 32, 87, 145,  292, 0, 57, 88,  313, 104, 133, 93,  243, 197, 148, 99,  75, 283, 102, 87,  264, 329, 169, 131,  60, 440, 172, 88 }
		, {21, 31, 86, 187,  361, 0, 85, 62,  361, 123, 85, 90,  361, 218, 85, 92,  0, 361, 107, 109,  168, 310, 77, 84,  225, 394, 136, 134,  387, 327, 59, 201 }
		, {108, 63, 106, 94,  355, 0, 91, 93,  270, 144, 82, 68,  26, 294, 98, 97,  175, 275, 153, 65,  201, 348, 90, 116,  307, 440, 80, 71,  387, 343, 59, 156 }
		,{0, 0, 88, 108,  330, 0, 116, 232,  159, 141, 108, 106,  0, 216, 100, 94,  237, 275, 109, 100,  0, 387, 75, 141,  88, 369, 149, 124,  346, 387, 100, 101 }
		,{0, 92, 59, 75,  96, 114, 61, 85,  157, 185, 78, 125,  233, 171, 51, 95,  379, 146, 67, 133,  284, 279, 162, 62,  235, 418, 84, 69,  40, 242, 104, 286 }
		,{99, 58, 246, 51,  61, 109, 68, 72,  284, 109, 87, 91,  371, 167, 78, 122,  128, 289, 98, 119,  275, 319, 82, 90,  162, 419, 122, 97,  357, 375, 89, 153 }
		};
	
	/// <summary>
	/// Slot i shows the i-th chosen difference of the current image, and objMarkersRight[i] and
	/// objMarkersLeft[i] are moved to the same spot, so all three arrays are read at indices 0 to
	/// differencesToFind-1.
	/// </summary>
	public SimpleSprite[] imgDifferences;
	public Marker[] objMarkersRight;
	public Marker[] objMarkersLeft;
	
	public UnityEngine.GameObject objDifferencesMarkers;
	
	/// <summary>
	/// ContinueGame sets this and the next Classic ChangeRound clears it, passing true to NewRound
	/// that one time.
	/// </summary>
	private bool isContinueGame = false;
	
	public GameUtil() {
		
	}
	
	/// <summary>
	/// Caches the other singletons, classifies the screen, loads the shared textures and then fills
	/// the image lists; GetInstance calls it once.
	/// </summary>
	public void Init() {
		audioUtil = AudioUtil.GetInstance();
		animUtil = AnimUtil.GetInstance();
		recordUtil = RecordUtil.GetInstance();
		multiplayerUtil = MultiplayerUtil.GetInstance();
		
		localImageList = new List<int>();
		onlineImageList = new List<int>();
		
		//ipad
		int wid = UnityEngine.Screen.width;
		int hei = UnityEngine.Screen.height;
		// Swapping makes wid the longer side, so portrait and landscape orientations give the same
		// ratio.
		if (wid < hei) {
			int tmp = wid;
			wid = hei;
			hei = tmp;
		}
		// Examples: 1136x640 gives 1.775 and sets is16Ratio; 960x640 gives 1.5 and clears both
		// flags; 2048x1536 gives about 1.33 and sets isIPad.
		float ratio = 1.0f * wid / hei;
		if (ratio >= 1.6f) {
			is16Ratio = true;
			isIPad = false;
		} else if(ratio >= 1.4f){
			is16Ratio = false;
			isIPad = false;
		} else {
			// This branch leaves is16Ratio as it was, which is false on the first call.
			isIPad = true;
		}
		
		// Resources.Load returns null for a missing asset and the as cast yields null for a
		// non-texture, so a wrong name only shows up later as a null texture.
		starLock = UnityEngine.Resources.Load("imgStarLock") as UnityEngine.Texture;
		starOpen = UnityEngine.Resources.Load("imgStar") as UnityEngine.Texture;
		player1Marker = UnityEngine.Resources.Load("markerPlayer1") as UnityEngine.Texture;
		player2Marker = UnityEngine.Resources.Load("markerPlayer2") as UnityEngine.Texture;
		pendingMarker = UnityEngine.Resources.Load("markerPending") as UnityEngine.Texture;
		
		player1Star = UnityEngine.Resources.Load("imgStarPlayer1") as UnityEngine.Texture;
		player2Star = UnityEngine.Resources.Load("imgStarPlayer2") as UnityEngine.Texture;
		
		InitImageList();
	}
	
	public static GameUtil GetInstance() {
		// Creates the object and runs Init on the first call, so callers always receive it with
		// textures and lists loaded; later calls return the same object.
		if (instance == null) {
			instance = new GameUtil();
			instance.Init();
		}
		return instance;
	}
	
	/// <summary>
	/// Fills both lists with IDs 0 to imageCount-1 in ascending order; they stay in that order
	/// until a shuffle method runs.
	/// </summary>
	private void InitImageList() {
		if (localImageList == null) {
			localImageList = new List<int>();
		}
		
		localImageList.Clear();
		for ( int i=0 ; i<imageCount ; i++ ) {
			localImageList.Add(i);
		}
		
		if (onlineImageList == null) {
			onlineImageList = new List<int>();
		}
		
		onlineImageList.Clear();
		for ( int i=0 ; i<imageCount ; i++ ) {
			onlineImageList.Add(i);
		}
	}
	
	public void ShuffleImages() {
		int tmpID;
		// One pass swaps each position with a random index anywhere in the list. The integer
		// Random.Range excludes its upper bound, so swapPos stays within 0..Count-1. Only the
		// order changes, never the contents.
		for ( int i=0 ; i<localImageList.Count ; i++ ) {
			tmpID = localImageList[i];
			int swapPos = UnityEngine.Random.Range(0, localImageList.Count);
			localImageList[i] = localImageList[swapPos];
			localImageList[swapPos] = tmpID;
		}
	}
	
	public void ShuffleImagesForOnlineMode() {
		int tmpID;
		// Same swap pass as ShuffleImages, run on the online list in place, including a list
		// installed by SetOnlineImageList.
		for ( int i=0 ; i<onlineImageList.Count ; i++ ) {
			tmpID = onlineImageList[i];
			int swapPos = UnityEngine.Random.Range(0, onlineImageList.Count);
			onlineImageList[i] = onlineImageList[swapPos];
			onlineImageList[swapPos] = tmpID;
		}
	}
	
	public void InitGameReferences(SimpleSprite _imgLeft, SimpleSprite _imgRight
			, SimpleSprite[] _imgStars, UnityEngine.GameObject _imgTime) 
	{
		// Stores the scene objects that InitGame, ChangeRound, AddBingoTime and ContinueGame write
		// to, so it must run before InitGame.
		imgLeft = _imgLeft;
		imgRight = _imgRight;
		imgStarArr = _imgStars;
		
		// A null _imgTime keeps whatever bar was stored before.
		if (_imgTime != null) {
			timeBar = _imgTime;
		}
	}
	
	/// <summary>
	/// Starts a game from round 0 with score and finds cleared. ChangeRound then loads the first
	/// image, so guiGameClassic or guiOnlineGameCoop must already be set for those modes.
	/// </summary>
	public void InitGame() {
		//reset score
		currentScore = 0;
		
		differencesFoundNum = 0;
		currentRound = 0;
		// ChangeRound locks the stars again only in Classic and co-op, so this loop is what clears
		// them for versus games.
		foreach ( SimpleSprite star in imgStarArr ) {
			star.renderer.material.mainTexture = starLock;
		}
		
		ChangeRound();
		animUtil.ShowRoundBoardAnim();
	}
	
	/// <summary>
	/// Loads the image for currentRound onto both halves, picks and positions the differences,
	/// empties the time bar and resets the mode's per-round state.
	/// </summary>
	public void ChangeRound() {
		int imgID = 0;
		if (gameMode == GameMode.VS || gameMode == GameMode.Classic) {
			// Local modes have no bounds fallback, so currentRound must be below
			// localImageList.Count.
			imgID = localImageList[currentRound];
		} else {
			if (currentRound < onlineImageList.Count) {
				imgID = onlineImageList[currentRound];
			} else {
				// Past the end of the online list, the last image repeats.
				imgID = onlineImageList[onlineImageList.Count-1];
			}
		}
		
		UnityEngine.Texture _tex = UnityEngine.Resources.Load("_images/" + imgID) as UnityEngine.Texture;
		
		imgLeft.renderer.material.mainTexture = _tex;
		imgRight.renderer.material.mainTexture = _tex;
		
		int[] _rndArr = ShuffleDifferencesID();
		
		int arrID;
		int _width, _height;
		for ( int i=0 ; i<differencesToFind ; i++ ) {
			//ramdonly choose some differences from 8 defined in Array
			arrID = _rndArr[i];
			
			// Columns arrID*4 to arrID*4+3 hold x, y, width and height of that difference.
			_width = differencesInfo[imgID, arrID*4+2];
			_height = differencesInfo[imgID, arrID*4+3];
			
			// Each difference texture is loaded from _images/<imageID>_<candidate>, so every
			// candidate that can be picked needs its own asset.
			imgDifferences[i].renderer.material.mainTexture = UnityEngine.Resources.Load("_images/" + imgID + "_" + arrID) as UnityEngine.Texture;
			
			if (isIPad) {
				// The table's y grows downward, so subtracting it from a constant flips it to
				// Unity's upward y. For example, candidate x=176, y=0 lands at (-30.5, 267.7)
				// here.
				imgDifferences[i].transform.localPosition = new UnityEngine.Vector3(differencesInfo[imgID, arrID*4] - 206.5f, 267.7f - differencesInfo[imgID, arrID*4 + 1], imgDifferences[i].transform.localPosition.z);
			} else {
				// Same flip with the other offsets: x=176, y=0 gives (-47, 264).
				imgDifferences[i].transform.localPosition = new UnityEngine.Vector3(differencesInfo[imgID, arrID*4] - 223, 264 - differencesInfo[imgID, arrID*4 + 1], imgDifferences[i].transform.localPosition.z);
			}
			
			imgDifferences[i].SetSize( _width, _height );
			imgDifferences[i].Hide(false);
			
			//reset markers' pos
			objMarkersRight[i].MoveTo(imgDifferences[i].transform.position, _width, _height, i);
			// Markers take the world position of the sprite just placed, so they must move after
			// the localPosition change above; passing i ties each marker to its slot.
			objMarkersLeft[i].MoveTo(imgDifferences[i].transform.position, _width, _height, i);
		}
		
		//refresh time bar
		if (timeBar != null) {
			// A y scale of 0 empties the bar at the start of every round.
			timeBar.transform.localScale = new UnityEngine.Vector3(1, 0, 1);
		}
		
		switch(gameMode) {
		case GameMode.Classic:
			if (isContinueGame) {
				isContinueGame = false;
				// The flag is cleared before NewRound gets true, so only the round resumed by
				// ContinueGame is marked and later rounds start normally.
				guiGameClassic.NewRound(roundTime[currentRound], true);
			} else {
				guiGameClassic.NewRound(roundTime[currentRound]);
			}
			foreach(SimpleSprite star in imgStarArr) {
				star.renderer.material.mainTexture = starLock;
			}
			break;
		case GameMode.ONLINE_COOP:
			guiOnlineGameCoop.NewRound(roundTime[currentRound]);
			foreach(SimpleSprite star in imgStarArr) {
				star.renderer.material.mainTexture = starLock;
			}
			break;
		// Versus rounds reset only the per-player records; their stars show round wins, so they
		// are not locked here.
		case GameMode.ONLINE_VS:
			player1RoundRecord = 0;
			player2RoundRecord = 0;
			break;
		case GameMode.VS:
			player1RoundRecord = 0;
			player2RoundRecord = 0;
			break;
		}
	}
	
	/// <summary>
	/// Returns an order of the eight candidates, of which ChangeRound uses the first
	/// differencesToFind. Offline modes shuffle it with the same swap pass as the image lists.
	/// Online modes get a fixed order, so the chosen differences depend only on the image:
	/// candidates 0, 2, 3, 5 and 7.
	/// </summary>
	private int[] ShuffleDifferencesID() {
		int[] _arr = new int[]{0,1,2,3,4,5,6,7};
		if (!gameMode.Equals(GameMode.ONLINE_COOP) && !gameMode.Equals(GameMode.ONLINE_VS)) {
			int tmpID;
			for ( int i=0 ; i<8 ; i++ ) {
				tmpID = _arr[i];
				int swapPos = UnityEngine.Random.Range(0, 8);
				_arr[i] = _arr[swapPos];
				_arr[swapPos] = tmpID;
			}
		} else {
			_arr = new int[]{0,2,3,5,7,1,4,6};
		}
		return _arr;
	}
	
	/// <summary>
	/// Records one find in Classic or co-op: it lights the next star, adds CountScore, and on the
	/// fifth find pauses, advances currentRound and either saves the co-op best score or starts the
	/// next round or the end pop-up. Returns true only for the find that completes the round.
	/// </summary>
	public bool AddBingoTime() {
		bool retIsFinished = false;
		// This check keeps the star index inside imgStarArr if finds keep arriving after the round
		// is complete; the counter still rises.
		if (differencesFoundNum < differencesToFind) {
			imgStarArr[differencesFoundNum].renderer.material.mainTexture = starOpen;
		}
		
		currentScore += CountScore();
		
		differencesFoundNum++;
		// Equality rather than >= means only the exact fifth find triggers the round change.
		if (differencesFoundNum == differencesToFind) {
			retIsFinished = true;
			
			//pause the game
			PauseGame();
			
			//change gui
			currentRound++;
			
			// This tests MultiplayerUtil's mode, not gameMode. In co-op the find counter is not
			// reset here; PlayNextRoundAnim resets it.
			if (multiplayerUtil.gameMode.Equals(OnlineGameMode.COOP)) {
				if (currentScore > recordUtil.OnlineCoopBestScore) {
					recordUtil.SaveOnlineCoopBestScore(currentScore);
				}
			} else {
				// With imageCount at 101, finishing round index 100 makes currentRound 101, so the
				// end pop-up shows instead of another round.
				if (currentRound < imageCount){
					//change round
					differencesFoundNum = 0;
					
					animUtil.ShowRoundBoardAnim();
					
					audioUtil.PlayLargeSoundEffect(LargeSoundEffectType.WinRound);
				}else {
					//game end
					animUtil.ShowPopUpBoardAnim(guiGameClassic.guiGameEnd, 1.0f);
				}
			}
		}
		return retIsFinished;
	}
	
	/// <summary>
	/// Less time left gives more points: each threshold below 40, 30, 20 and 10 adds 10 to a base
	/// of 60. For example, 25 left fails i=1 and i=2, matches i=3 (25 &lt; 30) and returns 60+2*10
	/// = 80. A value of 45 returns 60 and anything under 10 returns 100. Other modes read no timer,
	/// so _timeLeft stays 0 and the result is 100.
	/// </summary>
	public int CountScore() {
		float _timeLeft = 0f;
		if (gameMode.Equals(GameMode.Classic)) {
			_timeLeft = guiGameClassic.GetTimeLeft();
		} else if (gameMode.Equals(GameMode.ONLINE_COOP)) {
			_timeLeft = guiOnlineGameCoop.GetTimeLeft();
		}
		
		for ( int i=1 ; i<5 ; i++ ) {
			if (_timeLeft < i*10) {
				return 60+(4-(i-1))*10;
			}
		}
		
		return 60;
	}
	
	/// <summary>
	/// Credits a find to the local (isMine) or the other player, and the first to three finds takes
	/// the round, so a round has at most five finds. It then pauses, advances currentRound, and
	/// gives the winner a win plus a star at total wins minus one. Offline it continues through
	/// PlayNextRoundAnim; online it leaves that step to the caller.
	/// </summary>
	public bool AddVSBingoTime(bool isMine) {
		bool retIsFinished = false;
		
		if (isMine) {
			player1RoundRecord++;
		} else {
			player2RoundRecord++;
		}
		
		differencesFoundNum = player1RoundRecord + player2RoundRecord;
		
		if (player1RoundRecord > 2 || player2RoundRecord > 2) {
			retIsFinished = true;
			
			//pause the game
			PauseGame();
			
			//change gui
			currentRound++;
			
			//show star
			if (player1RoundRecord > player2RoundRecord) {
				player1WinCount++;
				// Example: if player 1 wins round one and player 2 wins round two, stars 0 and 1
				// get player1Star and player2Star.
				imgStarArr[player1WinCount + player2WinCount - 1].renderer.material.mainTexture = player1Star;
				
			} else {
				player2WinCount++;
				imgStarArr[player1WinCount + player2WinCount - 1].renderer.material.mainTexture = player2Star;
			}
			
			if (!multiplayerUtil.isOnlineMultiplayer) {
				PlayNextRoundAnim(null);
			}
		}
		
		return retIsFinished;
	}
	
	/// <summary>
	/// Decides what follows a finished round. Co-op simply starts the next round. Versus ends the
	/// match once either side has three wins, showing the end board and hiding the given object if
	/// there is one; otherwise it starts the next round with the records cleared. gameObject may be
	/// null.
	/// </summary>
	public void PlayNextRoundAnim(OnlineGameBase gameObject) {
		//check anim state
		if (multiplayerUtil.gameMode.Equals(OnlineGameMode.COOP)) {
			//change round
			differencesFoundNum = 0;
			animUtil.ShowRoundBoardAnim();
			audioUtil.PlayLargeSoundEffect(LargeSoundEffectType.WinRound);
		} else if ( player1WinCount > 2 || player2WinCount > 2 ) {
			player1RoundRecord = 0;
			player2RoundRecord = 0;
			//game end
			if (gameMode == GameMode.VS) {
				animUtil.ShowPopUpBoardAnim(vsGameEndGUI, 1.0f);
			} else if (gameMode == GameMode.ONLINE_VS) {
				animUtil.ShowPopUpBoardAnim(vsGameEndGUI, 1.0f);
			}
			
			if (gameObject != null) {
				gameObject.HideMeWithDelay();
			}
		} else {
			//change round
			differencesFoundNum = 0;
			animUtil.ShowRoundBoardAnim();
			player1RoundRecord = 0;
			player2RoundRecord = 0;
		}
	}
	
	/// <summary>
	/// In versus modes, three finds by one player end the round even when the total is below five;
	/// in every mode, five total finds also count as finished.
	/// </summary>
	public bool HasFinishedRound() {
		if (gameMode == GameMode.VS || gameMode == GameMode.ONLINE_VS) {
			if ( player1RoundRecord > 2 || player2RoundRecord > 2 ) {
				return true;
			}
		}
		return differencesFoundNum >= differencesToFind;
	}
	
	public void HideDifferences() {
		// Hides every slot, including ones that had no difference placed in the current round.
		foreach(SimpleSprite _sprite in imgDifferences) {
			_sprite.Hide(true);
		}
	}
	
	public void HideMarkers() {
		foreach(Marker marker in objMarkersLeft) {
			marker.Hide();
		}
		foreach(Marker marker in objMarkersRight) {
			marker.Hide();
		}
	}
	
	/// <summary>
	/// Leaves any game for the start menu. It closes an open pop-up, animates the current page out
	/// unless it is the start menu, pauses, hides all differences and markers, then moves the menu
	/// to y 0 and activates it with all its children.
	/// </summary>
	public void BackToMainGUI() {
		audioUtil.PlayButtonClickedSound();
		
		if (animUtil.objPopUpBoard != null) {
			animUtil.HidePopUpBoardAnim();
		}
		if (currentGUI != null && !currentGUI.name.Equals("GUIStartMenu")) {
			animUtil.HideSceneAnim(currentGUI);
		}
		
		PauseGame();
		HideDifferences();
		HideMarkers();
		
		guiStartMenu.transform.localPosition = new UnityEngine.Vector3(guiStartMenu.transform.localPosition.x
			, 0, guiStartMenu.transform.localPosition.z);
		guiStartMenu.SetActiveRecursively(true);
	}
	
	public void GoToPage(UnityEngine.GameObject page) {
		GoToPage(page, gameMode, null);
	}
	
	public void GoToPage(UnityEngine.GameObject page, GameMode _gameMode) {
		GoToPage(page, _gameMode, null);
	}
	
	/// <summary>
	/// Sets gameMode before the page change, so later ChangeRound, CountScore and GoToShop calls
	/// use it; the shorter overloads keep the current mode and pass no differences object.
	/// </summary>
	public void GoToPage(UnityEngine.GameObject page, GameMode _gameMode, UnityEngine.GameObject objDifferences) {
		gameMode = _gameMode;
		
		currentGUI = page;
		animUtil.ChangePageAnim(page);
		
		if (objDifferences != null) {
			animUtil.AnimateDifferences(objDifferences);
		}
	}
	
	/// <summary>
	/// Remembers the current page in tmpGUI and the calling board in tmpBoard, then opens the shop
	/// in the current mode. The board is deactivated unless it is the Classic end board, and
	/// tmpBoard is overwritten even when obj is null.
	/// </summary>
	public void GoToShop(UnityEngine.GameObject obj) {
		tmpBoard = obj;
		
		if (currentGUI != null) {
			tmpGUI = currentGUI;
		}
		GoToPage(guiShop, gameMode);
		if (obj != null && !tmpBoard.name.Equals("GUIGameClassicEnd")) {
			tmpBoard.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Starts over with a new local image order; InitGame then resets score, finds and round to
	/// zero.
	/// </summary>
	public void ReplayGame() {
		ShuffleImages();
		HideMarkers();
		InitGame();
		
		audioUtil.PlayInGameMusic();
		
		animUtil.HidePopUpBoardAnim();
	}
	
	/// <summary>
	/// Retries the current round without touching currentRound or currentScore: it clears finds,
	/// locks stars, empties the time bar and shows the round board. It does not call ChangeRound
	/// itself; isContinueGame marks the next Classic ChangeRound as a continuation.
	/// </summary>
	public void ContinueGame() {
		isContinueGame = true;
		HideMarkers();
		differencesFoundNum = 0;
		foreach ( SimpleSprite star in imgStarArr ) {
			star.renderer.material.mainTexture = starLock;
		}
		
		if (timeBar != null) {
			timeBar.transform.localScale = new UnityEngine.Vector3(1, 0, 1);
		}
		
		audioUtil.PlayInGameMusic();
		animUtil.HidePopUpBoardAnim();
		animUtil.ShowRoundBoardAnim();
	}
	
	public bool IsRunning() {
		if (status == GameStatus.STARTED) {
			return true;
		}
		return false;
	}
	
	public void PauseGame() {
		status = GameStatus.PAUSED;
	}
	
	public void StartGame() {
		status = GameStatus.STARTED;
	}
	
	public int GetCurrentRound() {
		return currentRound;
	}
	
	public int GetCurrentScore() {
		return currentScore;
	}
	
	public void SetCurrentScore(int score) {
		currentScore = score;
	}
	
	public bool IsContinueGame {
		get {
			return isContinueGame;
		}
	}
	
	/// <summary>
	/// Joins the online order with commas, so [3, 7, 1] becomes "3,7,1", the format
	/// SetOnlineImageList reads back. A list with fewer than two entries yields an empty string.
	/// </summary>
	public string GetOnlineImageListStr() {
		System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
		if (onlineImageList != null && onlineImageList.Count > 1) {
			sb.Append(onlineImageList[0]);
			for ( int i=1 ; i<onlineImageList.Count ; i++ ) {
				sb.Append("," + onlineImageList[i]);
			}
		}
		return sb.ToString();
	}
	
	/// <summary>
	/// Replaces the list rather than clearing it. An empty string gives an empty list, a null
	/// string throws at Equals, and int.Parse throws FormatException on any entry that is not an
	/// integer, leaving the list only partly filled.
	/// </summary>
	public void SetOnlineImageList(string listStr) {
		onlineImageList = new List<int>();
		if (!listStr.Equals(string.Empty)) {
			string[] _arr = System.Text.RegularExpressions.Regex.Split(listStr, ",");
			if (_arr != null) {
				foreach(string str in _arr) {
					onlineImageList.Add(int.Parse(str));
				}
			}
		}
	}
	
	/// <summary>
	/// Returns -1 when currentRound is past the end of the online list.
	/// </summary>
	public int GetNextRoundImageId() {
		if (currentRound < onlineImageList.Count) {
			return onlineImageList[currentRound];
		}
		
		return -1;
	}
	
	/// <summary>
	/// Overwrites the entry at the given round, so _roundId must be below onlineImageList.Count or
	/// the indexer throws.
	/// </summary>
	public void UseHostRoundData(int _roundId, int _imageId) {
		currentRound = _roundId;
		onlineImageList[currentRound] = _imageId;
	}
	
	/// <summary>
	/// A tie counts as not won, and player1 is the local side.
	/// </summary>
	public bool IsIWonTheRound() {
		if (player1RoundRecord > player2RoundRecord) {
			return true;
		}
		return false;
	}
	
	public bool IsPlayingOnline() {
		if (IsRunning() && multiplayerUtil.isOnlineMultiplayer) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Scales only x and y, keeping z at 1: by 1.2 here and by 1.12 in the smaller variant below.
	/// </summary>
	public void SetBackgroundFor43Ratio(SimpleSprite imgBackground) {
		imgBackground.transform.localScale = new UnityEngine.Vector3(1.2f, 1.2f, 1.0f);
	}
	
	public void SetBackgroundFor43RatioSmaller(SimpleSprite imgBackground) {
		imgBackground.transform.localScale = new UnityEngine.Vector3(1.12f, 1.12f, 1.0f);
	}
	
	/// <summary>
	/// Maps the type to a leaderboard ID; a type with no case leaves the ID empty, and then nothing
	/// is reported.
	/// </summary>
	public void ReportScoreToLeaderboard(LeaderboardType type, long score) {
		string leaderboardID = string.Empty;
		switch(type) {
		case LeaderboardType.ONLINE_LEVEL:
			leaderboardID = "findthedifference2.levels";
			break;
		case LeaderboardType.ONLINE_WIN_ROUNDS:
			leaderboardID = "findthedifference2.win_rounds";
			break;
		case LeaderboardType.ONLINE_SCORE:
			leaderboardID = "findthedifference2.score_online";
			break;
		case LeaderboardType.LOCAL_SCORE:
			leaderboardID = "findthedifference2.score_local";
			break;
		}
		
		if (leaderboardID != string.Empty) {
			GameCenterBinding.reportScore(score, leaderboardID);
		}
	}
	
	/// <summary>
	/// Sends one event with a single name/value parameter; a null parameterName makes
	/// Dictionary.Add throw ArgumentNullException.
	/// </summary>
	public void TrackFlurryEvent(string eventName, string parameterName, string parameterValue) {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(parameterName, parameterValue);
		FlurryAgent.Instance.logEvent(eventName, parameters);
	}
}
