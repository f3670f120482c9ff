/// <summary>
/// Key names for the fields of peer messages built with OMMessage, such as the click time and
/// marker index that a Marker sends when clicked online.
/// </summary>
public class ServerConstants {
	
	public const string GAME_MODE = "game_mode";
	public const string LEVEL = "level";
	public const string WIN_COUNT = "win_count";
	public const string LOSS_COUNT = "loss_count";
	public const string DRAWN_NUM = "drawn_num";
	public const string IMAGE_LIST = "image_list";
	
	public const string CLICK_TIME = "click_time";
	public const string MARKER_TAG = "marker_tag";
	public const string I_WON = "i_won";
	
	public const string ROUND_ID = "round_id";
	public const string IMAGE_ID = "image_id";
	public const string SCORE = "score";
}
