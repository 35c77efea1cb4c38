using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using JsonFx.Json;
using UnityEngine;
using Xunit;

// The scripts keep static state (Inst, the helpers), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	private StringWriter log = new StringWriter();
	private UIController ui;
	private MatchScoreList scoreList;

	public GameTests() {
		// Output is redirected before anything logs, so the log holds only this test's lines.
		Console.SetOut(log);
		// A new platform drops the matches, sign-ins, boards and delegates left by earlier tests.
		PlayGamesPlatform.Instance = new PlayGamesPlatform();
		Program.BuildMatchScene();
		ui = UIController.Inst;
		scoreList = MatchScoreList.Inst;
	}

	private TurnBasedMatch Match {
		// Single throws unless exactly one match exists.
		get { return PlayGamesPlatform.Instance.TurnBased.Matches.Single(); }
	}

	private string PendingName {
		// After a match finishes, no participant is pending, so Find returns null and this throws;
		// it is only read while the match is active.
		get { return Match.Participants.Find(p => p.ParticipantId == Match.PendingParticipantId).DisplayName; }
	}

	/// <summary>The shown list as "title: name score [*], ...", a star on each leader.</summary>
	private string ShownList() {
		if (!scoreList.gameObject.activeSelf) return "hidden";
		return scoreList.Title.text + ": " + string.Join(", ", scoreList.MatchItemPrefabs
			.Where(row => row.gameObject.activeSelf)
			.Select(row => row.NameText.text + " " + row.ScoreText.text + (row.LeaderMark.activeSelf ? " *" : "")));
	}

	/// <summary>
	/// All players sign in first so the invitation screen can invite them. The first player then
	/// signs in again to be the local player, who creates the match and takes the first turn.
	/// </summary>
	private void StartWith(params string[] players) {
		foreach (string player in players) PlayGamesPlatform.Instance.SignIn(player);
		MultipleGameHelper.Init();
		PlayGamesPlatform.Instance.SignIn(players[0]);
		MultipleGameHelper.StartMatch();
	}

	private void PlayTwoPlayerMatch() {
		StartWith("Alice", "Bob");
		MultipleGameHelper.AdvanceTurn(1200, MatchMode.DistanceMode);
		PlayGamesPlatform.Instance.SignIn("Bob");
		MultipleGameHelper.AdvanceTurn(900, MatchMode.DistanceMode);
	}

	[Fact]
	public void BallLevelShowsItsSprite() {
		GameObject ball = new GameObject();
		CandyBall candyBall = ball.AddComponent<CandyBall>();
		tk2dSprite sprite = ball.AddComponent<tk2dSprite>();
		ball.SendMessage("Start");
		candyBall.SetBallLevel(3);
		Assert.Equal("green", sprite.SpriteName);
		// A level past the sprite names throws rather than clamping.
		Assert.Throws<IndexOutOfRangeException>(() => candyBall.SetBallLevel(7));
	}

	[Fact]
	public void OnlyAnImpactFasterThanSevenPlaysDrop() {
		GameObject ball = new GameObject();
		ball.AddComponent<CandyBall>();
		// The magnitude of (5,5) is about 7.07, above seven, so Drop plays; (0,7) is exactly seven
		// and does not.
		ball.SendMessage("OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(5, 5) });
		Assert.Equal("Play Drop", log.ToString().Trim());
		log.GetStringBuilder().Clear();
		ball.SendMessage("OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(0, 7) });
		ball.SendMessage("OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(3, 0) });
		Assert.Equal("", log.ToString());
	}

	[Fact]
	public void BadgeShowsAPositiveCountAndHidesOtherwise() {
		GameObject badge = new GameObject();
		NotificationIndicator indicator = badge.AddComponent<NotificationIndicator>();
		indicator.Num = new GameObject().AddComponent<TextMesh>();
		indicator.Round = new GameObject();
		badge.SendMessage("Awake");
		NotificationIndicator.Inst.SetCount(4);
		Assert.True(indicator.Round.activeSelf);
		Assert.Equal("4", indicator.Num.text);
		NotificationIndicator.Inst.SetCount(0);
		Assert.False(indicator.Round.activeSelf);
	}

	[Fact]
	public void TuneGivesLetterIndexesAndStartsAgain() {
		OpernHelper.Init();
		FieldInfo selected = typeof(OpernHelper).GetField("opernSelected", BindingFlags.NonPublic | BindingFlags.Static);
		string[] tunes = (string[])typeof(OpernHelper).GetField("Operns", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Contains((string)selected.GetValue(null), tunes.Select(tune => tune.ToUpper()));
		// A is 0 and P is 15; the fifth and sixth values repeat the first two, so the tune starts
		// again after its last note.
		selected.SetValue(null, "AP Q-Z");
		Assert.Equal(new[] { 0, 15, 1, 10, 0, 15 }, Enumerable.Range(0, 6).Select(i => OpernHelper.GetOutput()));
	}

	[Fact]
	public void StartMatchShowsTheChallengeOrAPromptWithoutOpponents() {
		// With no one else signed in, the match cannot be made and a prompt is shown instead of
		// the challenge.
		StartWith("Alice");
		Assert.False(ui.Challenge.activeSelf);
		Assert.Contains("There was a problem setting up the match. Please try again.", log.ToString());
		PlayGamesPlatform.Instance.SignIn("Bob");
		PlayGamesPlatform.Instance.SignIn("Alice");
		MultipleGameHelper.StartMatch();
		Assert.True(ui.Challenge.activeSelf);
	}

	[Fact]
	public void AdvanceTurnAddsTheScoreAndPassesTheTurn() {
		StartWith("Alice", "Bob");
		MultipleGameHelper.AdvanceTurn(1200, MatchMode.DistanceMode);
		// The match data is TileMatchData as UTF-8 JSON.
		TileMatchData tmd = JsonReader.Deserialize<TileMatchData>(Encoding.UTF8.GetString(Match.Data));
		PlayerData alice = Assert.Single(tmd.Players);
		Assert.Equal(("Alice", 1200L), (alice.NickName, alice.Score));
		Assert.Equal("Bob", PendingName);
	}

	[Fact]
	public void TurnGoesToTheNextParticipantWithoutAScore() {
		StartWith("Alice", "Bob", "Carol");
		MultipleGameHelper.AdvanceTurn(100, MatchMode.DistanceMode);
		// The turn passes in participant order to the first player without a score.
		Assert.Equal("Bob", PendingName);
		PlayGamesPlatform.Instance.SignIn("Bob");
		MultipleGameHelper.AdvanceTurn(200, MatchMode.DistanceMode);
		Assert.Equal("Carol", PendingName);
		PlayGamesPlatform.Instance.SignIn("Carol");
		// Carol's turn is the last because every player now has a score, so the match finishes and
		// Carol's 300, the highest, leads.
		MultipleGameHelper.AdvanceTurn(300, MatchMode.DistanceMode);
		Assert.Equal("Distance Mode: Alice 100 pts, Bob 200 pts, Carol 300 pts *", ShownList());
	}

	[Fact]
	public void AnInvitationIsAcceptedAndTheGameStartsFromTheData() {
		StartWith("Alice", "Bob");
		MultipleGameHelper.AdvanceTurn(1200, MatchMode.DistanceMode);
		// The log is cleared so the asserts see only what Bob's sign-in caused.
		log.GetStringBuilder().Clear();
		PlayGamesPlatform.Instance.SignIn("Bob");
		Assert.Contains("Bob accepted match1", log.ToString());
		Assert.Contains("Start Match Game 3", log.ToString());
	}

	[Fact]
	public void TheLastTurnFinishesTheMatchAndShowsTheList() {
		PlayTwoPlayerMatch();
		Assert.Equal(TurnBasedMatch.MatchStatus.Complete, Match.Status);
		// Alice is p1, and her 1200 beats Bob's 900 in Distance mode.
		Assert.Equal(MatchOutcome.ParticipantResult.Win, Match.Outcome.Results["p1"]);
		Assert.Equal(MatchOutcome.ParticipantResult.Loss, Match.Outcome.Results["p2"]);
		Assert.Equal("Distance Mode: Alice 1200 pts *, Bob 900 pts", ShownList());
		Assert.False(ui.Message.activeSelf);
	}

	[Fact]
	public void AFinishedMatchIsAcknowledgedOnceThenListed() {
		PlayTwoPlayerMatch();
		scoreList.gameObject.SetActive(false);
		// Alice joined the complete match but has not acknowledged it, so it is delivered and
		// shown once. Her second sign-in shows nothing, and neither does Bob's, because finishing
		// the match marked it as seen for him.
		PlayGamesPlatform.Instance.SignIn("Alice");
		Assert.Equal("Distance Mode: Alice 1200 pts *, Bob 900 pts", ShownList());
		scoreList.gameObject.SetActive(false);
		PlayGamesPlatform.Instance.SignIn("Alice");
		PlayGamesPlatform.Instance.SignIn("Bob");
		Assert.Equal("hidden", ShownList());
	}

	[Fact]
	public void ScoreListShowsTimesAndReportsTheTeamTotal() {
		// ReportScore files the score under the local player, so Alice signs in first.
		PlayGamesPlatform.Instance.SignIn("Alice");
		TileMatchData team = new TileMatchData(MatchMode.CooperationMode);
		team.AddPlayer(new PlayerData("Alice", 300));
		team.AddPlayer(new PlayerData("Bob", 450));
		MultipleGameHelper.ShowScoreList(team);
		Assert.Equal("Team Mode: Alice 300 pts, Bob 450 pts", ShownList());
		// Cooperation reports the team total, 300 + 450 = 750, to BEST_TEAM.
		Assert.Equal(750, PlayGamesPlatform.Instance.Boards["BEST_TEAM"]["Alice"]);
		TileMatchData time = new TileMatchData(MatchMode.TimeMode);
		time.AddPlayer(new PlayerData("Ann", 15000));
		time.AddPlayer(new PlayerData("Ben", -1));
		time.AddPlayer(new PlayerData("Cy", 12345));
		MultipleGameHelper.ShowScoreList(time);
		// Times are in thousandths of a second: 15000 shows 15" and 12345 shows 12.345". The -1
		// shows Failed, and the lowest score that is not negative, 12345, leads.
		Assert.Equal("Time Mode: Ann 15\", Ben Failed, Cy 12.345\" *", ShownList());
	}

	[Fact]
	public void LeadersAreEveryBestScoreAndNeverAFailedRun() {
		TileMatchData tie = new TileMatchData(MatchMode.SurvivalMode);
		tie.AddPlayer(new PlayerData("Ann", 5));
		tie.AddPlayer(new PlayerData("Ben", 5));
		tie.AddPlayer(new PlayerData("Cy", 2));
		MultipleGameHelper.ShowScoreList(tie);
		// Each player tied at the best score is marked as a leader.
		Assert.Equal("Survival Mode: Ann 5 pts *, Ben 5 pts *, Cy 2 pts", ShownList());
		TileMatchData failed = new TileMatchData(MatchMode.TimeMode);
		failed.AddPlayer(new PlayerData("Ann", -1));
		failed.AddPlayer(new PlayerData("Ben", -2));
		MultipleGameHelper.ShowScoreList(failed);
		// With every score negative, GetBest(false) stays at long.MaxValue, so no one is marked.
		Assert.Equal("Time Mode: Ann Failed, Ben Failed", ShownList());
	}
}
