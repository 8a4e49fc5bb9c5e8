public class RealTimeStatics
{
	// The host decides when each ball is shot; it is the peer that DetermineMajorAndMinor makes
	// major.
	public const MultiplayerManager.ROLE_TYPE ROLE_HOST = MultiplayerManager.ROLE_TYPE.MAJOR;
}
