public class Constants
{
	/// <summary>
	/// First byte of every real-time message, telling the receiver what the rest carries.
	/// </summary>
	public enum DATA_TYPE
	{
		OPPONENT_RUNS = 82,
		OPPONENT_BATSMAN_SHOT = 83,
		OPPONENT_LAUNCH_BALL = 84,
		OPPONENT_AVATAR_USER_ID = 'U'
	};
}
