/*
 * Runs turn-based Google Play Games matches where each participant plays once and adds a score to
 * a JSON payload kept in the match data. After Init registers callbacks, created, accepted and
 * delivered matches all flow into OnMatchStarted, which shows results for completed matches and
 * starts play on the local player's turn. AdvanceTurn then records the score and either passes the
 * turn to someone who has not played or finishes the match, and ShowScoreList displays the final
 * scores.
 */
using UnityEngine;
using GooglePlayGames.BasicApi.Multiplayer;
using JsonFx.Json;
using System.Text;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public static class MultipleGameHelper {
		
	
	/// <summary>
	/// Set by StartMatchGame when the local player's turn opens; AdvanceTurn and DecideNextToPlay
	/// read it, so a turn must start before it is advanced.
	/// </summary>
	private static TurnBasedMatch match = null;
	public static int MsgCount  = 0 ;
	
	private static System.Action<bool> ec, ed;

	/// <summary>
	/// Called once but before any matchs
	/// </summary>
	public static void Init() {

		PlayGamesPlatform.Instance.TurnBased.RegisterMatchDelegate(OnGotMatch);
		PlayGamesPlatform.Instance.RegisterInvitationDelegate (OnGotInvitation);
	}
	
	
	public static void StartMatch() {
		
		MsgCount = 0;
		// The result arrives in OnMatchStarted; one to three opponents give matches of two to four
		// participants.
		PlayGamesPlatform.Instance.TurnBased.CreateWithInvitationScreen(
			1,			// minimum opponents
			3,			// maximum opponents
			0,				// variant
			OnMatchStarted);
	}
	
	private static void StartMatchGame(TurnBasedMatch m) {

		Debug.Log ("Start Match Game");
		match = m;

		Debug.Log ("Start Match Game 2");

		// An empty payload means no turn data exists yet, so the challenge screen is shown
		// instead.
		if (m == null || m.Data == null || m.Data.Length == 0) {

			UIController.Inst.ShowChallenge ();
			return ;
		}
		
		TileMatchData tmd = JsonReader.Deserialize<TileMatchData>(Encoding.UTF8.GetString(match.Data));

		Debug.Log ("Start Match Game 3");

		switch (tmd.Mode) {
		case MatchMode.DistanceMode:
			break ;
		case MatchMode.SurvivalMode:
			break ;
		case MatchMode.TimeMode:
			break ;
		case MatchMode.CooperationMode:
			break ;
		case MatchMode.EnduranceMode:
			break ;

		}
		
	}

	/// <summary>
	/// Fills one row per player in stored order; players beyond the row prefabs are not shown and
	/// unused rows are hidden.
	/// </summary>
	public static void ShowScoreList(TileMatchData tmd) {


		Debug.Log ("Show Score List");


		switch (tmd.Mode) {
		case MatchMode.DistanceMode:
			MatchScoreList.Inst.SetTitle ("Distance Mode");
			break ;
		case MatchMode.EnduranceMode:
			MatchScoreList.Inst.SetTitle ("Arcade Mode");
			break ;
		case MatchMode.SurvivalMode:
			MatchScoreList.Inst.SetTitle ("Survival Mode");
			break ;
		case MatchMode.TimeMode:
			MatchScoreList.Inst.SetTitle ("Time Mode");
			break ;
		case MatchMode.CooperationMode:
			MatchScoreList.Inst.SetTitle ("Team Mode");
			break ;
		}
		
		long best ;
		
		// Time mode asks GetBest with false and other modes with true, matching AdvanceTurn so
		// leaders and winners agree.
		if(tmd.Mode == MatchMode.TimeMode) {
			
			best = tmd.GetBest(false);
		} else {
			
			best = tmd.GetBest(true);
		}

		Debug.Log ("Show Score List 1");

		for(int i=0 ; i<tmd.Players.Count ; i++) {

			if(i >= MatchScoreList.Inst.MatchItemPrefabs.Length) break ;

			bool isLeader ;
			
			// Ties on the best score mark several rows as leader; team mode marks none.
			if(tmd.Mode != MatchMode.CooperationMode && tmd.Players[i].Score == best) {
				
				isLeader = true;
			} else {

				isLeader = false ;
			}
			
			string score ;
			
			if(tmd.Mode == MatchMode.TimeMode) {
				
				// A negative time score means the run failed; otherwise it is divided by 1000, so
				// 12345 shows as 12.345 followed by a quote mark.
				if(tmd.Players[i].Score < 0) score = "Failed";
				else score = (tmd.Players[i].Score/1000f).ToString()+"\"";
				
			} else {
				
				score = tmd.Players[i].Score.ToString()+" pts";
			}
			
			MatchScoreList.Inst.MatchItemPrefabs[i].SetScore(tmd.Players[i].NickName, score, isLeader);
		}
		
		for(int i=tmd.Players.Count ; i<MatchScoreList.Inst.MatchItemPrefabs.Length ; i++) {
			
			MatchScoreList.Inst.MatchItemPrefabs[i].gameObject.SetActive(false);
		}

		Debug.Log ("Show Score List 2");


		MatchScoreList.Inst.Show();


		// Team mode reports the summed score, e.g. 300 + 450 = 750, to the team leaderboard.
		if(tmd.Mode == MatchMode.CooperationMode) {
			
			long totalScore = 0 ;
			foreach(PlayerData pd in tmd.Players) {
				
				totalScore += pd.Score ;
			}
			
			SocialHelper.ReportScore(LeaderBoardKind.BEST_TEAM, totalScore);
		}

		UIController.Inst.HideMessage ();
	}
	
	public static void AdvanceTurn(long score, MatchMode mode) {

		TileMatchData tmd ;
		if (match == null || match.Data == null || match.Data.Length == 0) {
			
			tmd = new TileMatchData(mode);
		}  else {
			
			tmd = JsonReader.Deserialize<TileMatchData>(Encoding.UTF8.GetString(match.Data));
		}

		bool isInData = false ;
		// Players are matched by display name, so someone already present keeps their first score.
		foreach(PlayerData pd in tmd.Players) {
			
			if(pd.NickName == PlayGamesPlatform.Instance.GetUserDisplayName()) {
				
				isInData = true ;
			}
		}
		
		if(!isInData) {
			
			tmd.AddPlayer(new PlayerData(PlayGamesPlatform.Instance.GetUserDisplayName(), score));
		}

		Debug.Log ("Advance Turn");
		Debug.Log ("Players:" + tmd.Players.Count.ToString () + match.Participants.Count.ToString ());

		// When the payload holds as many players as there are participants, everyone has played
		// and the match is finished.
		if (tmd.Players.Count >= match.Participants.Count) {
			
			long best;
			
			if(mode == MatchMode.TimeMode) {
				
				best = tmd.GetBest(false);
			} else {
				
				best = tmd.GetBest(true);
			}

			List<string> winNames = new List<string>();
			foreach(PlayerData pd in tmd.Players) {
				
				if(pd.Score == best) {
					
					winNames.Add(pd.NickName);
				}
			}


			Debug.Log ("Advance Turn 2");

			MatchOutcome outcome = new MatchOutcome();

			// Every participant whose display name matches a best score wins; all others lose.
			foreach(Participant p in match.Participants) {

				if(winNames.Contains(p.DisplayName)) {
					outcome.SetParticipantResult(p.ParticipantId,
					                             MatchOutcome.ParticipantResult.Win);
				}else {
					
					outcome.SetParticipantResult(p.ParticipantId,
					                             MatchOutcome.ParticipantResult.Loss);
				}
			}
			
			PlayGamesPlatform.Instance.TurnBased.Finish(match.MatchId, Encoding.UTF8.GetBytes(JsonWriter.Serialize(tmd)), outcome, (bool success) => {
				Debug.Log ((success ? "Last Player finished!" : "ERROR finishing match."));

				// The last player sees the results once the server confirms the finish, while the
				// others see them after acknowledging the finished match.
				if(success) ShowScoreList(tmd);
			});
			
		} else {

			Debug.Log ("Advance Turn 3 ");
			
			PlayGamesPlatform.Instance.TurnBased.TakeTurn(match.MatchId,
			                                              Encoding.UTF8.GetBytes(JsonWriter.Serialize(tmd)),
			                                              DecideNextToPlay(),
			                                              (bool success) => {
				Debug.Log ((success ? "Done for now!" : "ERROR sending turn."));
			});
		}
	}
	
	/// <summary>
	/// Returns the first participant in match order who is not the local player and whose display
	/// name is absent from match.Data as received, or null when all others have played.
	/// </summary>
	private static string DecideNextToPlay() {
		
		TileMatchData tmd ;
		if (match == null || match.Data == null || match.Data.Length == 0) {
			
			tmd = new TileMatchData(MatchMode.SurvivalMode);
		}  else {
			
			tmd = JsonReader.Deserialize<TileMatchData>(Encoding.UTF8.GetString(match.Data));
		}
		
		
		foreach(Participant p in match.Participants) {
			
			if(p.ParticipantId.Equals(match.SelfParticipantId)) {
				
			}else {
				
				bool isInData =false ;
				foreach(PlayerData pd in tmd.Players) {
					
					if(pd.NickName == p.DisplayName) {
						
						isInData = true;
					}
				}
				
				if(!isInData) {
					
					Debug.Log(p.ParticipantId);
					return p.ParticipantId ;
				}
			}
		}
		
		return null;

	}
	
	private static void OnMatchStarted(bool success, TurnBasedMatch m) {



		Debug.Log ("On Match Started");

		if (!success) {

			PluginsHelper.GetPlugin().ShowPrompt("There was a problem setting up the match. Please try again.", "Problem", "OK",
			                                     string.Empty, string.Empty, string.Empty);
			return ;
		}
		
		Debug.Log ("On Match Started 1");


		// A completed match is acknowledged before its final payload is shown as the score list.
		if (success && m.Status == TurnBasedMatch.MatchStatus.Complete) {

			PlayGamesPlatform.Instance.TurnBased.AcknowledgeFinished(m.MatchId, (bool vsuccess) => {
				if(vsuccess) {

					ShowScoreList (JsonReader.Deserialize<TileMatchData>(Encoding.UTF8.GetString(m.Data)));
				}
			});

		}
		Debug.Log ("On Match Started 2");
		
		// Only an active match waiting on the local player starts a game; completed matches stop
		// here.
		bool isMyTurn = m.Status == TurnBasedMatch.MatchStatus.Active && m.TurnStatus == TurnBasedMatch.MatchTurnStatus.MyTurn;
		
		if(isMyTurn) {
			
			Debug.Log ("On Match Started 3");
			
			StartMatchGame(m);
		}
	}
	
	
	/// <summary>
	/// shouldAutoLaunch is ignored; every delivered match is treated as started.
	/// </summary>
	private static void OnGotMatch(TurnBasedMatch match, bool shouldAutoLaunch) {
		
		OnMatchStarted(true, match);
	}
	
	
	static void OnGotInvitation (Invitation invitation, bool shouldAutoAccept) {
		

		// Only turn-based invitations are accepted, at once, with the result handled like a
		// created match.
		if(invitation.InvitationType != Invitation.InvType.TurnBased) return ;
		PlayGamesPlatform.Instance.TurnBased.AcceptInvitation(invitation.InvitationId, OnMatchStarted);
	}
	
}
