/*
 * Runs each game script once as a console demo, printing what came back. The ball gets a level and
 * two impacts, the badge two counts, and the tune ten notes. Then a two-player match runs through
 * the in-memory Play Games service. Each SignIn makes that name the local player and hands them
 * whatever invitation or match is waiting, so the order of sign-ins decides who acts next. The
 * score list is printed after the match ends, and again after Alice signs back in.
 */
using System;
using UnityEngine;
using GooglePlayGames;

// Plays the engine's part: builds what a scene would hold, wires the public fields as the
// inspector would, sends Awake and Start, then calls each script once and prints what came back.
public static class Program {

	public static void Main() {
		GameObject ball = new GameObject();
		CandyBall candyBall = ball.AddComponent<CandyBall>();
		tk2dSprite sprite = ball.AddComponent<tk2dSprite>();
		// Start is sent first, as the engine does, before the script is used.
		ball.SendMessage("Start");
		candyBall.SetBallLevel(2);
		Console.WriteLine("Ball level 2 shows " + sprite.SpriteName);
		Console.WriteLine("Collision at 9:");
		// An impact of magnitude 9 is above seven and logs "Play Drop"; the one at 3 below logs
		// nothing.
		ball.SendMessage("OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(9, 0) });
		Console.WriteLine("Collision at 3:");
		ball.SendMessage("OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(3, 0) });

		GameObject badge = new GameObject();
		NotificationIndicator indicator = badge.AddComponent<NotificationIndicator>();
		indicator.Num = new GameObject().AddComponent<TextMesh>();
		indicator.Round = new GameObject();
		// Num and Round are wired before Awake runs, and Inst is only set by Awake.
		badge.SendMessage("Awake");
		// A count of 3 shows the badge with text 3; a count of 0 hides it.
		foreach (int count in new int[] { 3, 0 }) {
			NotificationIndicator.Inst.SetCount(count);
			Console.WriteLine("Badge at " + count + ": shown " + indicator.Round.activeSelf + ", text " + indicator.Num.text);
		}

		// Init picks the tune that GetOutput then reads note by note.
		OpernHelper.Init();
		string notes = "";
		for (int i = 0; i < 10; i++) notes += OpernHelper.GetOutput() + " ";
		Console.WriteLine("First ten tune notes: " + notes);

		BuildMatchScene();

		// Bob must be signed in before Alice creates the match, or there is no one to invite;
		// Alice signs in last so she is the local player who creates it.
		PlayGamesPlatform.Instance.SignIn("Bob");
		PlayGamesPlatform.Instance.SignIn("Alice");
		MultipleGameHelper.Init();
		MultipleGameHelper.StartMatch();
		Console.WriteLine("Challenge screen shown: " + UIController.Inst.Challenge.activeSelf);
		// Alice scores 1200 and the turn passes to Bob.
		MultipleGameHelper.AdvanceTurn(1200, MatchMode.DistanceMode);
		// Bob has not joined the match and it is his turn, so signing in delivers him the
		// invitation.
		PlayGamesPlatform.Instance.SignIn("Bob");
		// Bob has the last turn without a score, so his 900 finishes the match and shows the list
		// with Alice as leader.
		MultipleGameHelper.AdvanceTurn(900, MatchMode.DistanceMode);
		PrintList();
		// Hiding the list lets the second print show whether Alice's sign-in brings it back.
		MatchScoreList.Inst.gameObject.SetActive(false);
		// The match is complete and Alice has not acknowledged it, so it is delivered to her and
		// the list is shown again.
		PlayGamesPlatform.Instance.SignIn("Alice");
		PrintList();
	}

	/// <summary>
	/// Builds the match screens a scene would hold: the UIController with its challenge screen
	/// (hidden) and message screen, and the score list (hidden) with a title and four rows.
	/// </summary>
	public static void BuildMatchScene() {
		GameObject ui = new GameObject();
		UIController controller = ui.AddComponent<UIController>();
		controller.Challenge = new GameObject();
		controller.Challenge.SetActive(false);
		controller.Message = new GameObject();
		GameObject list = new GameObject();
		MatchScoreList scoreList = list.AddComponent<MatchScoreList>();
		scoreList.Title = new GameObject().AddComponent<TextMesh>();
		scoreList.MatchItemPrefabs = new MatchItem[4];
		for (int i = 0; i < scoreList.MatchItemPrefabs.Length; i++) {
			MatchItem row = new GameObject().AddComponent<MatchItem>();
			row.NameText = new GameObject().AddComponent<TextMesh>();
			row.ScoreText = new GameObject().AddComponent<TextMesh>();
			row.LeaderMark = new GameObject();
			scoreList.MatchItemPrefabs[i] = row;
		}
		// Awake sets each Inst and must run before the list is hidden.
		ui.SendMessage("Awake");
		list.SendMessage("Awake");
		list.SetActive(false);
	}

	private static void PrintList() {
		MatchScoreList scoreList = MatchScoreList.Inst;
		Console.WriteLine("Score list shown " + scoreList.gameObject.activeSelf + ": " + scoreList.Title.text);
		foreach (MatchItem row in scoreList.MatchItemPrefabs) {
			// Rows the list has not filled are inactive and skipped.
			if (row.gameObject.activeSelf) {
				Console.WriteLine("  " + row.NameText.text + " " + row.ScoreText.text + (row.LeaderMark.activeSelf ? " (leader)" : ""));
			}
		}
	}
}
