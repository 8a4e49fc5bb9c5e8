/*
 * Takes Google Play Games real-time multiplayer callbacks and passes them on to the game's
 * singleton managers. Incoming messages are routed by their first byte: opponent user id text,
 * runs scored, a ball launch or a batsman shot. When a room connects, it stores this player and
 * the opponent, starts the game screen, and gives this device a MAJOR or MINOR role by comparing
 * the two participant ids. It then sends its own user id. Leaving the room or a failed connection
 * clears the manager's real-time flag.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;


public class MyMultiplayerEventListener : RealTimeMultiplayerListener
{
	bool showingWaitingRoom = false;


	public MyMultiplayerEventListener()
	{

	}

	public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data) 
	{
		if(data == null || data.Length == 0)
		{
			return;
		}

		// The whole payload, type byte included, is decoded as text and split on '$'. The part
		// after the first '$' becomes the opponent's id, in the layout SendUserId builds.
		if(data[0] == (byte)Constants.DATA_TYPE.OPPONENT_AVATAR_USER_ID)
		{
			string message = System.Text.Encoding.Default.GetString(data);
			string[] messageParts = message.Split('$');

			if(messageParts.Length > 1)
			{
				MultiplayerManager.instance.opponentUserId = messageParts[1];
				MultiplayerManager.instance.LoadOpponentPic();
			}
		}

		if(data[0] == (byte)Constants.DATA_TYPE.OPPONENT_RUNS && data.Length > 1)
		{
			// The runs are the single byte after the type, so 0 to 255. For example, a score of 12
			// and a byte of 4 shows 16.
			int runs = data[1];
			OpponentBallManager.instance.ShowRunTextAnimation(runs);
			MultiplayerManager.instance.opponentLevelScore += runs;
			OpponentBallManager.instance.runsText.text = MultiplayerManager.instance.opponentLevelScore.ToString();
		}

		if(data[0] == (byte)Constants.DATA_TYPE.OPPONENT_LAUNCH_BALL)
		{
			BallManager.instance.currentBallLeft.ShootBall();
		}

		if(data[0] == (byte)Constants.DATA_TYPE.OPPONENT_BATSMAN_SHOT && data.Length > 1)
		{
			int shot = data[1];
			MultiplayerManager.instance.PlaySpecificOpponentBatsmanShot(shot);
		}
	}	

	
	public void OnPeersDisconnected(string[] peers) 
	{
		Debug.Log ("OnPeersDisconnected:" + peers.Length);
	}
	
	public void OnPeersConnected(string[] peers) 
	{
		Debug.Log ("OnPeersConnected:" + peers.Length);
	}

	public void OnParticipantLeft(Participant participant) 
	{
		MultiplayerManager.instance.LeaveRoom();
	}

	public void OnLeftRoom()
	{
		Debug.Log ("OnLeftRoom");
		showingWaitingRoom = false;
		
		MultiplayerManager.instance.isRealTimeMultiplayerOn = false;
	}

	public void OnRoomConnected(bool success) 
    {
		showingWaitingRoom = false;
		
		if (success)
		{
			MultiplayerManager.instance.isRealTimeMultiplayerOn = true;
			MultiplayerManager.instance.player = PlayGamesPlatform.Instance.RealTime.GetSelf();
			
			GoogleAnalyticsV4.instance.LogEvent("MultiplayerMatchStarted", "Success", string.Empty, 0);
			
			string participant0_id;
			string participant1_id;
			
			string opponentParticipantId = string.Empty;
			
			var participants = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
			// With two participants, this keeps the id that is not this player's. If none differs,
			// the id stays empty.
			for(int i = 0;i < participants.Count; i++)
			{
				if(MultiplayerManager.instance.player.ParticipantId != participants[i].ParticipantId)
				{
					opponentParticipantId = participants[i].ParticipantId;
				}
			}

			MultiplayerManager.instance.opponent = PlayGamesPlatform.Instance.RealTime.GetParticipant(opponentParticipantId);
			MultiplayerManager.instance.opponentWaitingScreen.StartRealTimeMultiplayerGame();
			
			// Indexes 0 and 1 are read without a check, so this path needs at least two connected
			// participants.
			participant0_id = participants[0].ParticipantId;
			participant1_id = participants[1].ParticipantId;
			
			DetermineMajorAndMinor(participant0_id, participant1_id);

			SendUserId();
			
		}
		else
		{
			MultiplayerManager.instance.isRealTimeMultiplayerOn = false;
		}
	}

	void SendUserId()
	{
		string user_id = PlayGamesPlatform.Instance.GetUserId();
		string user_id_string = "U" + "$" + user_id;

		byte[] user_id_data = System.Text.Encoding.Default.GetBytes(user_id_string);

		MultiplayerManager.instance.SendData(user_id_data);
	}

    /// <summary>
    /// Swapping the two ids gives the same result, so both devices agree on roles. The longer id is
    /// MAJOR. If the lengths are equal, the first differing character decides, so "ab" against "ac"
    /// makes "ac" MAJOR. Identical ids leave the role unchanged.
    /// </summary>
    void DetermineMajorAndMinor(string participant0_id, string participant1_id)
	{
		int participant0_length = participant0_id.Length;
		int participant1_length = participant1_id.Length;

		if (participant0_length > participant1_length)
		{
			SetThisMajor(participant0_id);
			SetThisMinor(participant1_id);
		}
		else if (participant1_length > participant0_length)
		{
			SetThisMinor(participant0_id);
			SetThisMajor(participant1_id);
		}
		else if (participant1_length == participant0_length)
		{
			for (int i = 0; i < participant0_length; i++)
			{
				if (participant0_id[i] > participant1_id[i])
				{
					SetThisMajor(participant0_id);
					SetThisMinor(participant1_id);
					break;
				}
				if (participant0_id[i] < participant1_id[i])
				{
					SetThisMinor(participant0_id);
					SetThisMajor(participant1_id);
					break;
				}
			}
		}
    }

	/// <summary>
	/// This setter, like SetThisMinor, acts only when the id is this device's own. Of each paired
	/// call, only the one naming this device sets the role.
	/// </summary>
	void SetThisMajor(string participantId)
    {
        Participant this_participant = PlayGamesPlatform.Instance.RealTime.GetSelf();

		if(participantId == this_participant.ParticipantId)
		{
			MultiplayerManager.instance.currentMultiplayerRole = MultiplayerManager.ROLE_TYPE.MAJOR;
		}
    }

	void SetThisMinor(string participantId)
    {
        Participant this_participant = PlayGamesPlatform.Instance.RealTime.GetSelf();

		if(participantId == this_participant.ParticipantId)
		{
			MultiplayerManager.instance.currentMultiplayerRole = MultiplayerManager.ROLE_TYPE.MINOR;
		}
    }
	
	public void OnRoomSetupProgress(float progress) 
    {
		
		// The flag only records that setup progress arrived. Connecting or leaving the room clears
		// it.
		if(!showingWaitingRoom)
		{
			showingWaitingRoom = true;
		}
	}
}
