// Stand-in for Google Play Games, a game and sign-in service that is not rebuilt: a small
// in-memory turn-based service for the players who sign in on this machine. Each call writes
// one line of what the service did to the log.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames {

	public class PlayGamesPlatform {
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();

		public TurnBasedClient TurnBased = new TurnBasedClient();
		internal List<string> SignedIn = new List<string>();
		/// <summary>Each board's best score of each player.</summary>
		public Dictionary<string, Dictionary<string, long>> Boards = new Dictionary<string, Dictionary<string, long>>();
		private InvitationDelegate invitationDelegate;
		private string user;

		/// <summary>
		/// Makes that player the local one and delivers what waits for them: an invitation for a
		/// match whose turn is theirs and that they have not joined, or a match that they joined
		/// whose turn is theirs, or that is complete and that they have not acknowledged.
		/// </summary>
		public void SignIn(string displayName) {
			user = displayName;
			if (!SignedIn.Contains(user)) SignedIn.Add(user);
			Debug.Log("Play Games: " + user + " signed in");
			TurnBased.Deliver(invitationDelegate);
		}

		public string GetUserDisplayName() {
			return user;
		}

		public void RegisterInvitationDelegate(InvitationDelegate invitationDelegate) {
			this.invitationDelegate = invitationDelegate;
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (!Boards.ContainsKey(board)) Boards[board] = new Dictionary<string, long>();
			long best;
			if (!Boards[board].TryGetValue(user, out best) || score > best) Boards[board][user] = score;
			Debug.Log("Play Games: " + user + " reported " + score + " to " + board);
			callback(true);
		}
	}
}

namespace GooglePlayGames.BasicApi {

	public delegate void InvitationDelegate(Invitation invitation, bool shouldAutoAccept);

	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi.Multiplayer {

	public class Participant {
		public string ParticipantId, DisplayName;

		public Participant(string participantId, string displayName) {
			ParticipantId = participantId;
			DisplayName = displayName;
		}
	}

	public class Invitation {
		public enum InvType { TurnBased }

		public InvType InvitationType;
		public string InvitationId;

		public Invitation(InvType invitationType, string invitationId) {
			InvitationType = invitationType;
			InvitationId = invitationId;
		}
	}

	public class MatchOutcome {
		public enum ParticipantResult { Win, Loss }

		public Dictionary<string, ParticipantResult> Results = new Dictionary<string, ParticipantResult>();

		public void SetParticipantResult(string participantId, ParticipantResult result) {
			Results[participantId] = result;
		}
	}

	public class TurnBasedMatch {
		public enum MatchStatus { Active, Complete }
		public enum MatchTurnStatus { MyTurn, TheirTurn }

		public string MatchId, SelfParticipantId, PendingParticipantId;
		public byte[] Data;
		public List<Participant> Participants = new List<Participant>();
		public MatchStatus Status;
		public MatchTurnStatus TurnStatus;
		public MatchOutcome Outcome;
		internal List<string> joined = new List<string>(), acknowledged = new List<string>();

		/// <summary>
		/// A copy of the match as that player sees it.
		/// </summary>
		internal TurnBasedMatch SeenBy(string user) {
			TurnBasedMatch seen = (TurnBasedMatch)MemberwiseClone();
			seen.SelfParticipantId = Participants.Find(p => p.DisplayName == user).ParticipantId;
			seen.TurnStatus = PendingParticipantId == seen.SelfParticipantId ? MatchTurnStatus.MyTurn : MatchTurnStatus.TheirTurn;
			return seen;
		}
	}

	public class TurnBasedClient {
		public List<TurnBasedMatch> Matches = new List<TurnBasedMatch>();
		private MatchDelegate matchDelegate;

		private static string User {
			get { return PlayGamesPlatform.Instance.GetUserDisplayName(); }
		}

		private TurnBasedMatch Find(string matchId) {
			return Matches.Find(m => m.MatchId == matchId);
		}

		public void RegisterMatchDelegate(MatchDelegate matchDelegate) {
			this.matchDelegate = matchDelegate;
		}

		internal void Deliver(InvitationDelegate invitationDelegate) {
			for (int i = 0; i < Matches.Count; i++) {
				TurnBasedMatch m = Matches[i];
				Participant self = m.Participants.Find(p => p.DisplayName == User);
				if (self == null) continue;
				bool joined = m.joined.Contains(User);
				if (m.Status == TurnBasedMatch.MatchStatus.Active && m.PendingParticipantId == self.ParticipantId) {
					if (!joined) invitationDelegate?.Invoke(new Invitation(Invitation.InvType.TurnBased, m.MatchId), false);
					else matchDelegate?.Invoke(m.SeenBy(User), false);
				} else if (m.Status == TurnBasedMatch.MatchStatus.Complete && joined && !m.acknowledged.Contains(User)) {
					matchDelegate?.Invoke(m.SeenBy(User), false);
				}
			}
		}

		/// <summary>
		/// The screen invites the other players who have signed in, up to maxOpponents; with fewer
		/// than minOpponents it answers as a cancelled screen does.
		/// </summary>
		public void CreateWithInvitationScreen(int minOpponents, int maxOpponents, int variant,
		                                       Action<bool, TurnBasedMatch> callback) {
			List<string> names = new List<string> { User };
			foreach (string name in PlayGamesPlatform.Instance.SignedIn) {
				if (name != User && names.Count <= maxOpponents) names.Add(name);
			}
			if (names.Count - 1 < minOpponents) {
				Debug.Log("Play Games: no match, too few players to invite");
				callback(false, null);
				return;
			}
			TurnBasedMatch m = new TurnBasedMatch { MatchId = "match" + (Matches.Count + 1) };
			for (int i = 0; i < names.Count; i++) m.Participants.Add(new Participant("p" + (i + 1), names[i]));
			m.PendingParticipantId = m.Participants[0].ParticipantId;
			m.joined.Add(User);
			Matches.Add(m);
			Debug.Log("Play Games: " + User + " created " + m.MatchId + " with " + string.Join(", ", names));
			callback(true, m.SeenBy(User));
		}

		public void AcceptInvitation(string invitationId, Action<bool, TurnBasedMatch> callback) {
			TurnBasedMatch m = Find(invitationId);
			m.joined.Add(User);
			Debug.Log("Play Games: " + User + " accepted " + m.MatchId);
			callback(true, m.SeenBy(User));
		}

		public void TakeTurn(string matchId, byte[] data, string pendingParticipantId, Action<bool> callback) {
			TurnBasedMatch m = Find(matchId);
			m.Data = data;
			m.PendingParticipantId = pendingParticipantId;
			Debug.Log("Play Games: " + User + " took a turn in " + matchId + ", next " + pendingParticipantId);
			callback(true);
		}

		/// <summary>
		/// Completes the match. The player who finishes it has seen it, so it is not delivered to them.
		/// </summary>
		public void Finish(string matchId, byte[] data, MatchOutcome outcome, Action<bool> callback) {
			TurnBasedMatch m = Find(matchId);
			m.Data = data;
			m.Outcome = outcome;
			m.Status = TurnBasedMatch.MatchStatus.Complete;
			m.PendingParticipantId = null;
			m.acknowledged.Add(User);
			Debug.Log("Play Games: " + User + " finished " + matchId + ": " + string.Join(", ", outcome.Results));
			callback(true);
		}

		public void AcknowledgeFinished(string matchId, Action<bool> callback) {
			Find(matchId).acknowledged.Add(User);
			Debug.Log("Play Games: " + User + " acknowledged " + matchId);
			callback(true);
		}
	}
}
