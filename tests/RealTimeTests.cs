/*
 * Plays multiplayer against a peer that the test runs itself over a loopback TCP room, and checks
 * joining, roles, the messages each side sends and the fallback to the virtual player. Peer either
 * listens or connects, sends a hello with its id and names, then reads the game's reply before any
 * test message; after that, Received drains whatever frames are waiting. Payloads start with a
 * type code: 84 launches a ball, 83 plays a shot with one byte, 82 adds runs with one byte and 0
 * shows OUT, and "U$" text carries a user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The test plays the other player over the loopback room (frames: 4-byte big-endian length, type, payload).</summary>
public class RealTimeTests : GameTest
{
	/// <summary>
	/// Differs from GameTest's default room port, and ChooseOpponent points the game at this one.
	/// </summary>
	const int Port = 27621;

	sealed class Peer : IDisposable
	{
		readonly TcpListener opened;
		TcpClient client;
		NetworkStream stream;
		public readonly List<byte[]> received = new List<byte[]>();

		public Peer(bool opens)
		{
			if (!opens) return;
			opened = new TcpListener(IPAddress.Loopback, Port);
			opened.Start();
		}

		public void Meet()
		{
			// The connecting side retries up to 200 times, 10 ms apart, while the game is not yet
			// listening, and the failure after that is thrown; the opening side blocks in
			// AcceptTcpClient.
			for (int i = 0; client == null; i++)
			{
				try { client = opened != null ? opened.AcceptTcpClient() : new TcpClient("127.0.0.1", Port); }
				catch (SocketException) when (i < 200) { Thread.Sleep(10); }
			}
			stream = client.GetStream();
			// Type 0 is the hello: the opening side sends p_1 and the joining side p_2, each
			// followed by two name lines.
			Write(0, Encoding.UTF8.GetBytes((opened != null ? "p_1" : "p_2") + "\nPeer\nPeer"));
			Read();
		}

		public void Send(params byte[] data) => Write(2, data);

		void Write(byte type, byte[] data)
		{
			// Only the lowest length byte is written, and the length counts the type byte, so data
			// must be at most 254 bytes; Send(82, 4) writes 0 0 0 3 2 82 4.
			byte[] frame = new byte[5 + data.Length];
			frame[3] = (byte)(data.Length + 1);
			frame[4] = type;
			data.CopyTo(frame, 5);
			stream.Write(frame);
		}

		byte[] Read()
		{
			byte[] head = new byte[4];
			stream.ReadExactly(head);
			// Reads only the two low length bytes, then drops the type byte and returns just the
			// payload.
			byte[] body = new byte[head[2] << 8 | head[3]];
			stream.ReadExactly(body);
			return body.Skip(1).ToArray();
		}

		/// <summary>The messages the game has sent so far.</summary>
		public List<byte[]> Received()
		{
			// Takes only frames already buffered, so callers poll through Until.
			while (stream.DataAvailable)
				received.Add(Read());
			return received;
		}

		public void Dispose()
		{
			client?.Close();
			opened?.Stop();
		}
	}

	/// <summary>Runs frames until the room's calls, posted from its thread, have done their work.</summary>
	void Until(Func<bool> done)
	{
		// Up to 300 rounds of a 10 ms sleep plus one 0.017 s game frame, about three seconds of
		// wall time, after which the condition must hold.
		for (int i = 0; i < 300 && !done(); i++)
		{
			Thread.Sleep(10);
			Run("wait 0.017");
		}
		Assert.True(done());
	}

	void ChooseOpponent(string button)
	{
		Environment.SetEnvironmentVariable("PLAYGAMES_ROOM_PORT", Port.ToString());
		// Seeds 2500 cash before launch for the novice bet that follows.
		PlayerPrefs.SetInt("TotalCash", 2500);
		Launch();
		Run("press MainMenu.PlayButtonPressed", "press TeamSelectionManager.TeamSelected_India",
			"press GameModeSelection.MultiplayerModeSelection", "press BetMultiplayerScreen.Novice_Pressed",
			"press OpponentSelection." + button);
	}

	[Fact]
	public void TwoOversAgainstAPeerInTheLoopbackRoom()
	{
		using Peer peer = new Peer(opens: true);
		ChooseOpponent("RandomPlayerPressed");
		Run("wait 2");
		Assert.Contains("Virtual player will be assigned in next 13 seconds", Show());
		peer.Meet();
		Until(() => Show().Contains("LoadingPanel"));
		Assert.Contains("Peer has joined against you", Show());
		Until(() => peer.Received().Count > 0);
		// The game's first message names its player as U$Player.
		Assert.Equal("U$Player", Encoding.UTF8.GetString(peer.Received()[0]));

		int sent = 0, launches = 0;
		// For each new 84 launch, the peer answers with a shot and then runs of launches % 3 * 2:
		// launch 1 sends 2, launch 2 sends 4 and launch 3 sends 0, shown as OUT. The test taps
		// through the first nine launches and only waits after that.
		while (!Show().Contains("MultiplayerResultPanel"))
		{
			if (peer.Received().Count(m => m[0] == 84) > launches)
			{
				launches++;
				peer.Send(83, 2);
				Until(() => MultiplayerManager.instance.IsPlayingAnyShot());
				peer.Send(82, (byte)(launches % 3 * 2));
				sent += launches % 3 * 2;
				Until(() => Show().Contains("OpponentRunsAnimation: " + (launches % 3 == 0 ? "OUT" : (launches % 3 * 2).ToString())));
				Assert.Contains("OpponentScore: " + sent, Show());
			}
			Run(launches < 9 ? "tap" : "wait 0.017", "wait 0.28");
		}
		int runs = ScoreManager.instance.levelRuns;
		List<byte[]> messages = peer.Received();
		// Two overs make 12 launches; the runs the game reported sum to its levelRuns and include
		// at least one 0.
		Assert.Equal(12, messages.Count(m => m[0] == 84));
		Assert.Contains(messages, m => m[0] == 83);
		Assert.Equal(runs, messages.Where(m => m[0] == 82).Sum(m => m[1]));
		Assert.Contains(messages, m => m[0] == 82 && m[1] == 0);
		Assert.Contains("PlayerScore: " + runs + " Runs", Show());
		Assert.Contains("OpponentScore: " + sent + " Runs", Show());
	}

	[Theory]
	[InlineData("RandomPlayerPressed", true, MultiplayerManager.ROLE_TYPE.MAJOR)]
	[InlineData("PlayWithGoogleFriendsPressed", false, MultiplayerManager.ROLE_TYPE.MINOR)]
	[InlineData("OnenInbox", false, MultiplayerManager.ROLE_TYPE.MINOR)]
	public void EachWayInJoinsTheLoopbackRoomAndTheJoinerIsMajor(string button, bool peerOpens, MultiplayerManager.ROLE_TYPE role)
	{
		using Peer peer = new Peer(peerOpens);
		ChooseOpponent(button);
		peer.Meet();
		Until(() => Show().Contains("Peer has joined against you"));
		// When the peer opens the room, the game joins and must be MAJOR; when the game opens it
		// for friends or the inbox, it is MINOR.
		Assert.Equal(role, MultiplayerManager.instance.currentMultiplayerRole);
	}

	[Fact]
	public void APeersMessagesShootTheBallPlayTheShotAddRunsShowOutAndLoadTheOpponent()
	{
		using Peer peer = new Peer(opens: false);
		ChooseOpponent("RandomPlayerPressed");
		peer.Meet();
		// Ten seconds in, the ball waits in CIRCULAR_PROGRESS until the peer's 84 sets it moving.
		Run("wait 10");
		Ball ball = BallManager.instance.currentBallLeft;
		Assert.Equal(BallManager.BallState.CIRCULAR_PROGRESS, ball.ballState);
		peer.Send(84);
		Until(() => ball.ballState == BallManager.BallState.MOVING);

		peer.Send(83, 0);
		Until(() => MultiplayerManager.instance.GetShot1Time() > 0);
		peer.Send(82, 4);
		peer.Send(82, 2);
		// Runs of 4 and then 2 total 6; the later 0 shows OUT and adds nothing.
		Until(() => Show().Contains("OpponentScore: 6"));
		Assert.Contains("OpponentRunsAnimation: 2", Show());
		peer.Send(82, 0);
		Until(() => Show().Contains("OpponentRunsAnimation: OUT"));
		Assert.Equal(6, MultiplayerManager.instance.opponentLevelScore);

		// A U$ message carries the opponent id, after which the opponent picture must be set.
		peer.Send(Encoding.UTF8.GetBytes("U$Peer"));
		Until(() => MultiplayerManager.instance.opponentPic != null);
		Assert.Equal("Peer", MultiplayerManager.instance.opponentUserId);
	}

	[Fact]
	public void WithNoOpponentTheWaitingCountdownEndsInAGameAgainstTheVirtualPlayer()
	{
		ChooseOpponent("RandomPlayerPressed");
		// With no peer, the waiting room gives way to loading within 16 s and real-time play stays
		// off; the ball then moves against the virtual player.
		Run("wait 16");
		Assert.Contains("LoadingPanel", Show());
		Assert.DoesNotContain("has joined", Show());
		Assert.False(MultiplayerManager.instance.isRealTimeMultiplayerOn);
		Run("wait 2.5", "press InGamePanel.Tutorial1OKPressed", "press InGamePanel.Tutorial2OKPressed", "wait 7");
		Assert.Equal(BallManager.BallState.MOVING, BallManager.instance.currentBallLeft.ballState);
	}
}
