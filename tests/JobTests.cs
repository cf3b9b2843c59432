/*
 * Each test drives one game feature through host commands passed to Run, which load scenes,
 * advance frames, call a method as a click, report contacts, set axes and keys, move pointers or
 * type text, and then checks object state, shown texts and the logged Output. The tests share
 * static state such as Time.timeScale, Application.quitRequested, PlayerScore.score and the enemy
 * kill counters, so some tests reset a value or read a counter before acting instead of expecting
 * a fixed number. The leaderboard tests first write documents straight to the data API with
 * Insert, and the game's own requests then go out through the web request stub. The frame counts
 * used fit frames of 0.02 s, as the timer test's numbers show.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test a job of ../shared/JOBS.md, in its order, with the rules that job rests on.
public class JobTests : Play
{
    /// <summary>
    /// A label may carry a legacy UI Text or a TextMeshPro text; when GetComponent&lt;Text&gt;()
    /// finds none, the ?. gives null and the ?? falls back to the object's TMP_Text.
    /// </summary>
    static string Text(string name) => Find(name).GetComponent<Text>()?.text ?? Get<TMP_Text>(name).text;

    /// <summary>
    /// A test thus starts one frame into a freshly loaded scene, Level-1 unless another is named.
    /// </summary>
    static void Level(string scene = "Level-1") => Run("scene " + scene, "frames 1");

    [Fact]
    public void MainMenuLoadsTheLevelsAndQuits()
    {
        Run("scene MainMenu", "click MainMenu StartGame");
        Assert.Equal("Level-1", SceneManager.GetActiveScene().name);
        // Each button leaves the menu, so MainMenu is loaded again before the next button is
        // clicked.
        Run("scene MainMenu", "click MainMenu StartTutorial");
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        // One frame in the menu with no key pressed must not ask to quit.
        Run("scene MainMenu", "frames 1");
        Assert.False(Application.quitRequested);
        Run("click MainMenu ExitButton");
        Assert.True(Application.quitRequested && Input.backButtonLeavesApp);
        // The flag is reset so that the Escape key below is seen asking to quit by itself;
        // otherwise the last assert would pass on the button's earlier request.
        Application.quitRequested = false;
        Run("key Escape", "frames 1");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LeaderboardsWindowOpensOnLevel1SwitchesAndCloses()
    {
        // The level 2 switch comes first, so the asserts show that opening the window always
        // starts on the Level 1 panel.
        Run("scene MainMenu", "click MainMenu OpenLevel2HighScores", "click MainMenu OpenLeaderboards");
        Assert.True(Find("Leaderboards").activeSelf && Find("Level1Panel").activeSelf);
        Assert.False(Find("Level2Panel").activeSelf);
        Run("click MainMenu OpenLevel2HighScores");
        Assert.True(Find("Leaderboards").activeSelf && Find("Level2Panel").activeSelf);
        Assert.False(Find("Level1Panel").activeSelf);
        Run("click MainMenu MainMenuButton");
        Assert.False(Find("Leaderboards").activeSelf);
    }

    static void Insert(string name, int score, int level)
    {
        // The name goes between quotes as it is, so callers pass names without quotes or
        // backslashes; the level picks both the collection and the stored level field.
        string body = "{\"collection\": \"level-" + level + "\", \"document\": {\"name\": \"" + name + "\", \"score\": " + score + ", \"level\": " + level + "}}";
        using HttpClient client = new HttpClient();
        // Result blocks until the answer arrives, and EnsureSuccessStatusCode throws on an error
        // status, so a failed insert stops the test before any UI is checked.
        client.PostAsync(Scenes.DataApiUrl + "/action/insertOne", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
    }

    [Fact]
    public void LeaderboardShowsEachLevelsTopFiveHighestFirst()
    {
        // Six scores in mixed order: the board must sort them and keep five, so 9001 drops out and
        // 9006 to 9002 remain.
        foreach (int score in new[] { 9003, 9001, 9006, 9002, 9005, 9004 })
            Insert("L1-" + score, score, 1);
        // A single level 2 document, so the second board's first row is known.
        Insert("L2-only", 8000, 2);
        // The frames give the fetch coroutines time to finish and fill the rows.
        Run("scene MainMenu", "click MainMenu OpenLeaderboards", "frames 5");
        Assert.Equal(new[] { "9006", "9005", "9004", "9003", "9002" }, Enumerable.Range(1, 5).Select(i => Text("score_" + i + "_Level_1")));
        Assert.Equal("L1-9006", Text("name_1_Level_1"));
        Assert.Equal("L2-only", Text("name_1_Level_2"));
        // A 404 status line in the stub's format, such as HTTP/1.1 404 followed by the reason, is
        // expected with the HTTP Error prefix during this run.
        Assert.Contains("HTTP Error: HTTP/1.1 404", Output);
    }

    [Fact]
    public void NothingAnsweringIsLoggedByGetScoresAndPostScore()
    {
        // Nothing listens on port 1 of the loopback address, so the connection is refused,
        // HttpClient throws HttpRequestException, and the stub reports Cannot connect to
        // destination host.
        string nowhere = "http://127.0.0.1:1";
        Insert("Ann", 1, 1);
        // The first open reads the real API; MainMenu is then loaded again, and the new scene's
        // Get_Scores gets the unreachable address through its dataApiUrl field.
        Run("scene MainMenu", "click MainMenu OpenLeaderboards", "frames 5", "scene MainMenu");
        Scenes.Set(Get<Get_Scores>("Leaderboards"), "dataApiUrl", nowhere);
        Run("click MainMenu OpenLeaderboards", "frames 5");
        // The level 2 fetch still starts after the level 1 one fails, and no exception text
        // reaches the output: failures are logged, not thrown.
        Assert.Contains("Retrieving Level 2 Scores", Output);
        Assert.DoesNotContain("Exception", Output);
        Level();
        Scenes.Set(Get<Post_Score>("GameOver"), "dataApiUrl", nowhere);
        Find("GameOver").SetActive(true);
        Run("click GameOver PostScore", "frames 2");
        // Split gives one piece more than the number of matches, so three messages give four
        // pieces: those from the second leaderboard open and the one from posting the score.
        Assert.Equal(3, Output.Split("Cannot connect to destination host").Length - 1);
    }

    [Fact]
    public void PostedScoreShowsOnThatLevelsLeaderboard()
    {
        Level("Level-2");
        Find("GameOver").SetActive(true);
        // The score is posted from Level-2, so it must appear on the level 2 board;
        // removeSubmitButton then hides SubmitButton and shows SuccessMessage.
        Run("type NameInput Ann", "click GameOver PostScore", "frames 2", "click GameOver removeSubmitButton");
        Assert.False(Find("SubmitButton").activeSelf);
        Assert.True(Find("SuccessMessage").activeSelf);
        Run("scene MainMenu", "click MainMenu OpenLeaderboards", "frames 5");
        // First throws when Ann is not among the five rows, which fails the test.
        int at = Enumerable.Range(1, 5).First(i => Text("name_" + i + "_Level_2") == "Ann");
        // PlayerScore.score is static and still holds the score that was just posted.
        Assert.Equal(PlayerScore.score.ToString(), Text("score_" + at + "_Level_2"));
    }

    [Fact]
    public void WalkSetsVelocityFacingAndRunningWithFootsteps()
    {
        Level();
        Run("axis Horizontal 1", "frames 10");
        // Ten frames holding right give the walking speed of 5.
        Assert.Equal(5f, Get<Rigidbody2D>("Melee").velocity.x);
        // Facing is kept in the sign of the x scale: 2 facing right, -2 facing left.
        Assert.Equal(2f, Find("Melee").transform.localScale.x);
        Assert.True(Get<Animator>("Melee").GetBool("isRunning"));
        Run("axis Horizontal -1", "frames 1");
        Assert.Equal(-2f, Find("Melee").transform.localScale.x);
        Run("axis Horizontal 0", "frames 1");
        Assert.False(Get<Animator>("Melee").GetBool("isRunning"));
        // On the ladder, pushing right does not turn the player, so the x scale stays -2; the
        // footstep method is called as an animation event would.
        Run("touch Melee Ladder", "axis Horizontal 1", "frames 1", "click Melee PlayFootStepSounds");
        Assert.Equal(-2f, Find("Melee").transform.localScale.x);
        Assert.Contains("plays PlayerFootSteps", Output);
    }

    [Fact]
    public void JumpOnlyFromAPlatform()
    {
        Level();
        Rigidbody2D body = Get<Rigidbody2D>("Melee");
        // With no Platform contact, neither Space nor the jump button lifts the player, so the
        // vertical velocity stays 0.
        Run("key Space", "frames 1", "click Melee OnClick_PlayerJump");
        Assert.Equal(0f, body.velocity.y);
        Run("touch Melee Platform", "key Space", "frames 1");
        Assert.Equal(10f, body.velocity.y);
        Assert.Contains("plays PlayerJump", Output);
        // The Platform contact is still reported, so the button alone jumps again after the
        // velocity is cleared.
        body.velocity = Vector2.zero;
        Run("click Melee OnClick_PlayerJump");
        Assert.Equal(10f, body.velocity.y);
    }

    [Fact]
    public void ClimbTurnsGravityOffOnTheLadderOnly()
    {
        Level();
        Rigidbody2D body = Get<Rigidbody2D>("Melee");
        // Climbing switches gravity off and moves the player up at 5 while Vertical is held.
        Run("touch Melee Ladder", "axis Vertical 1", "frames 5");
        Assert.Equal(0f, body.gravityScale);
        Assert.Equal(5f, body.velocity.y);
        Assert.True(Get<Animator>("Melee").GetBool("isClimbing"));
        // Ending the ladder contact gives gravity back its scale of 1 and stops the climbing
        // animation.
        Run("part Melee Ladder", "frames 1");
        Assert.Equal(1f, body.gravityScale);
        Assert.False(Get<Animator>("Melee").GetBool("isClimbing"));
    }

    [Fact]
    public void DoubleTapOrButtonDashesThenWaitsOneSecond()
    {
        Level();
        Rigidbody2D body = Get<Rigidbody2D>("Melee");
        // A second D press ten frames (0.2 s) after the first counts as a double tap, and the dash
        // sets the speed to 20 while the dust trail plays.
        Run("axis Horizontal 1", "key D", "frames 10", "key D", "frames 2");
        Assert.Equal(20f, body.velocity.x);
        Assert.True(Get<ParticleSystem>("DustTrail").isPlaying);
        Run("frames 15");
        Assert.Equal(5f, body.velocity.x);
        Assert.False(Get<Animator>("Melee").GetBool("isDashing"));
        // This press comes 0.3 s after the dash, inside the one-second wait, so the speed stays at
        // the walking 5.
        Run("click Melee OnClick_PlayerDash", "frames 2");
        Assert.Equal(5f, body.velocity.x);
        // This press comes 57 frames, 1.14 s, after the dash, past the wait, so the dash happens
        // again.
        Run("frames 40", "click Melee OnClick_PlayerDash", "frames 2");
        Assert.Equal(20f, body.velocity.x);
        Run("click Melee PlayDashSound");
        Assert.Contains("plays PlayerDash", Output);
    }

    [Fact]
    public void MeleeAttackHitsEnemiesThatDieAtNoHealth()
    {
        Level();
        Run("key Z", "frames 1");
        Assert.True(Get<Animator>("Melee").GetBool("isAttacking"));
        Assert.Contains("plays MeleeAttack", Output);
        // The kill counters are static and grow across tests, so they are read first and compared
        // by difference.
        int rats = EnemyRat.getRatKillCount(), crabs = EnemyCrab.getCrabKillCount();
        // One hit destroys the Rat, while the Crab survives its first hit and needs a second.
        Run("touch AttackPoint Rat", "touch AttackPoint Crab", "frames 1");
        Assert.Null(Find("Rat"));
        Assert.NotNull(Find("Crab"));
        Assert.Equal(rats + 1, EnemyRat.getRatKillCount());
        Run("touch AttackPoint Crab", "frames 1");
        Assert.Null(Find("Crab"));
        Assert.Equal(crabs + 1, EnemyCrab.getCrabKillCount());
    }

    [Fact]
    public void ArcherShootsTheWayItFacesAndTheArrowGoes()
    {
        Level();
        // The portal contact switches to the Archer; the arrow is spawned by calling the animation
        // event method directly after the attack key.
        Run("touch Melee Portal", "frames 1", "key Z", "frames 1", "click Archer InstantiateArrowUsingEvent");
        Assert.Contains("plays ArrowSound", Output);
        Transform arrow = Find("Arrow(Clone)").transform;
        Assert.Equal(Find("ShotPos").transform.position, arrow.position);
        Run("frames 10");
        // Ten frames later the arrow must have flown more than one unit to the Archer's right.
        Assert.True(arrow.position.x > Find("Archer").transform.position.x + 1f);
        Run("frames 50");
        // Sixty frames after the shot the arrow is gone.
        Assert.Null(Find("Arrow(Clone)"));
        // Facing left, the Archer shoots to the left.
        Run("axis Horizontal -1", "frames 1", "click Archer InstantiateArrowUsingEvent", "frames 10");
        Assert.True(Find("Arrow(Clone)").transform.position.x < Find("Archer").transform.position.x - 1f);
    }

    [Fact]
    public void RingIsCountedShownAndRemoved()
    {
        Level();
        Run("touch Melee Ladder", "touch Melee Ring", "frames 1");
        Assert.Equal(1, Get<CoinPick>("Melee").coin);
        Assert.Equal("1", Text("CoinText"));
        Assert.Contains("plays ring_inventory", Output);
        Assert.Null(Find("Ring"));
    }

    [Fact]
    public void EnemyTakesAHeartPotionGivesItBackLastHeartKills()
    {
        Level();
        damagePlayer health = Get<damagePlayer>("Melee");
        // The touch alone applies the hit, with no frame run, taking health from 3 to 2 and hiding
        // Heart3.
        Run("touch Melee Rat");
        Assert.Equal(2, health.playerHealth);
        Assert.False(Find("Heart3").activeSelf);
        Assert.Equal(Color.red, Get<SpriteRenderer>("Melee").color);
        Assert.Contains("plays PainSound", Output);
        // Fifteen frames, 0.3 s, return the red tint to white.
        Run("frames 15");
        Assert.Equal(Color.white, Get<SpriteRenderer>("Melee").color);
        Run("touch Melee Potion", "frames 1");
        Assert.Equal(3, health.playerHealth);
        Assert.Equal(1, health.potions);
        Assert.True(Find("Heart3").activeSelf);
        Assert.Null(Find("Potion"));
        // Two hits take health from 3 to 1 without ending the game; the third, at no health, opens
        // GameOver.
        Run("touch Melee Rat", "touch Melee Rat", "frames 1");
        Assert.False(Find("GameOver").activeSelf);
        Run("touch Melee Rat", "frames 1");
        Assert.True(Find("GameOver").activeSelf);
        Assert.Contains("plays PlayerDeath", Output);
    }

    [Fact]
    public void FallingBelowMinus20KillsThePlayer()
    {
        Level();
        Find("Melee").transform.position = new Vector3(0f, -19f, 0f);
        // At y = -19 the player is still above the -20 limit.
        Run("frames 1");
        Assert.False(Find("GameOver").activeSelf);
        Find("Melee").transform.position = new Vector3(0f, -21f, 0f);
        Run("frames 2");
        Assert.True(Find("GameOver").activeSelf);
    }

    [Fact]
    public void ScoreCountsBothPlayersCoinsAndPotionsAndMeleeHealth()
    {
        Level();
        // The totals read both players' coins and potions but only the Melee's health.
        Get<CoinPick>("Melee").coin = 2;
        Get<CoinPick>("Archer").coin = 1;
        Get<damagePlayer>("Melee").potions = 1;
        Get<damagePlayer>("Archer").potions = 1;
        Get<damagePlayer>("Melee").playerHealth = 5;
        Run("touch AttackPoint Bat", "frames 1");
        Assert.Equal("370", Text("TotalScore"));
        Assert.Equal(370, PlayerScore.score);
        // The coins shown are both players' together: 2 + 1 = 3.
        Assert.Equal("3", Text("CoinsEarned"));
        // The kill total is the sum of the three static counters, read after the Bat is hit.
        Assert.Equal((EnemyRat.getRatKillCount() + EnemyBat.getBatKillCount() + EnemyCrab.getCrabKillCount()).ToString(), Text("EnemiesKilled"));
    }

    [Fact]
    public void TimerCountsDownRoundedUpPausesAndEndsTheGame()
    {
        Level();
        Run("frames 60");
        Assert.Equal("01:59", Text("TimerText"));
        Get<Timer>("Timer").timeRemaining = 9.32f;
        // From 9.32 s one frame of 0.02 s leaves 9.30 s, shown rounded up as 00:10.
        Run("frames 1");
        Assert.Equal("00:10", Text("TimerText"));
        // Settings sets the time scale to 0, so 50 frames leave the timer unchanged.
        Run("click Settings OpenSettings", "frames 50");
        Assert.Equal("00:10", Text("TimerText"));
        // After 461 running frames 9.32 - 9.22 = 0.10 s remain, so the game goes on; after 471
        // frames the time is past zero and GameOver opens.
        Run("click Settings CloseSettings", "frames 460");
        Assert.False(Find("GameOver").activeSelf);
        Run("frames 10");
        Assert.True(Find("GameOver").activeSelf);
    }

    [Fact]
    public void GameOverFreezesRestartsOrGoesToTheMenu()
    {
        Level("Level-2");
        GameObject first = Find("Melee");
        Find("GameOver").SetActive(true);
        Run("frames 1");
        Assert.Equal(0f, Time.timeScale);
        // A restart reloads the same scene and sets the time scale back to 1.
        Run("click GameOver RestartButton");
        Assert.Equal("Level-2", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        // The old Melee was destroyed with its scene, so the == operator treats it as null, while
        // the new scene has its own Melee.
        Assert.True(first == null && Find("Melee") != null);
        Run("click GameOver MainMenuButton");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsPauseResumeGoToTheMenuAndExit()
    {
        Level();
        Run("click Settings OpenSettings");
        Assert.True(Find("SettingsMenu").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Run("click Settings CloseSettings");
        Assert.False(Find("SettingsMenu").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Run("click Settings ExitGame");
        Assert.True(Application.quitRequested);
        // Going to the menu from the open settings also sets the time scale back to 1, so the menu
        // does not start frozen.
        Run("click Settings OpenSettings", "click Settings MainMenuButton");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PortalSwapsOnceASecondKeepsHealthAndShakesTheCamera()
    {
        Level();
        Get<damagePlayer>("Melee").playerHealth = 2;
        Run("touch Melee Portal");
        GameObject archer = Find("Archer");
        Assert.True(archer.activeSelf && !Find("Melee").activeSelf);
        // The Archer appears at the portal's fixed spot for Level-1 and takes over the Melee's
        // health of 2.
        Assert.Equal(new Vector3(52f, -4.25f, 0f), archer.transform.position);
        Assert.Equal(2, Get<damagePlayer>("Archer").playerHealth);
        Assert.Contains("plays PortalTeleport", Output);
        // A second touch within the same second is ignored, and the Archer stays.
        Run("touch Archer Portal");
        Assert.True(archer.activeSelf);
        CinemachineBasicMultiChannelPerlin perlin = Get<CinemachineBasicMultiChannelPerlin>("Camera");
        // After 52 frames, 1.04 s, the camera shakes with an amplitude of 5 and the landing sound
        // plays; 52 frames later the shake is back to 0.
        Run("frames 52");
        Assert.Equal(5f, perlin.m_AmplitudeGain);
        Assert.Contains("plays PlayerLandPortal", Output);
        Run("frames 52");
        Assert.Equal(0f, perlin.m_AmplitudeGain);
        Run("touch Archer Portal");
        Assert.True(Find("Melee").activeSelf && !archer.activeSelf);
        Level("Level-2");
        Run("touch Melee Portal");
        // Level-2's portal sends the player to a different spot.
        Assert.Equal(new Vector3(73.96f, 13f, 0f), Find("Archer").transform.position);
    }

    [Fact]
    public void ArrowOnTheTargetSpawnsFlyingArrowsForFiveSeconds()
    {
        Level("Level-2");
        Level(); // a reload: the spawner of the scene before is gone, this one takes its place
        Run("touch Melee Portal", "frames 1", "click Archer InstantiateArrowUsingEvent", "touch Arrow(Clone) ArrowTarget", "frames 100");
        // Arrows are picked from all live objects because several can be in the air at once.
        GameObject[] arrows = Engine.Objects.Where(o => o.name == "FlyingArrow(Clone)").ToArray();
        Assert.NotEmpty(arrows);
        // Every flying arrow is spawned between x 96 and 115 at a height of 20.
        Assert.All(arrows, a => Assert.True(a.transform.position.x >= 96f && a.transform.position.x <= 115f && a.transform.position.y == 20f));
        Assert.Contains("plays FlyingArrow", Output);
        Run("touch FlyingArrow(Clone) Platform", "frames 1");
        // A destroyed arrow compares equal to null, so the Platform contact is seen to have
        // removed it.
        Assert.True(arrows[0] == null);
        // By now 350 frames, 7 s, have run since the target was hit, past the five seconds of
        // spawning.
        Run("frames 250");
        Assert.False(InstantiateArrows.instance.deployArrows);
        Run("frames 150");
        Assert.Null(Find("FlyingArrow(Clone)"));
    }

    [Fact]
    public void JoysticksGiveAxesShowHideFollowAndPushTheBall()
    {
        Level();
        RectTransform dynamicBackground = Get<RectTransform>("DynamicJoystickBackground");
        Assert.False(dynamicBackground.gameObject.activeSelf);
        // The dynamic background shows only while the pointer is down.
        Run("pointer DynamicJoystick down 300 300", "pointer DynamicJoystick drag 375 300");
        Assert.True(dynamicBackground.gameObject.activeSelf);
        // Dragged 75 units right from 300, the background follows to 325, staying 50 units behind
        // the pointer, and Horizontal reads its full value of 1.
        Assert.Equal(new Vector2(325f, 300f), dynamicBackground.anchoredPosition);
        Assert.Equal(1f, Get<Joystick>("DynamicJoystick").Horizontal);
        Run("pointer DynamicJoystick up 375 300");
        Assert.False(dynamicBackground.gameObject.activeSelf);
        Assert.Equal(0f, Get<Joystick>("DynamicJoystick").Horizontal);

        Run("pointer FloatingJoystick down 300 300", "pointer FloatingJoystick drag 300 400");
        RectTransform floatingBackground = Get<RectTransform>("FloatingJoystickBackground");
        // The floating background stays where the press started, while dragging up gives Vertical
        // 1.
        Assert.Equal(new Vector2(300f, 300f), floatingBackground.anchoredPosition);
        Assert.Equal(1f, Get<Joystick>("FloatingJoystick").Vertical);
        Run("pointer FloatingJoystick up 300 400");
        Assert.False(floatingBackground.gameObject.activeSelf);

        Run("pointer FixedJoystick down 125 100");
        Assert.Equal(new Vector2(100f, 100f), Get<RectTransform>("FixedJoystickBackground").anchoredPosition);
        // The fixed background stays at (100, 100); a press 25 units to its right over a reach of
        // 50 gives 25 / 50 = 0.5.
        Assert.Equal(0.5f, Get<Joystick>("FixedJoystick").Horizontal);

        Run("pointer VariableJoystick down 100 150", "frames 5");
        // The variable joystick pushes the ball forward along z only, so x stays 0.
        Assert.True(Get<Rigidbody>("Ball").velocity.z > 0f);
        Assert.Equal(0f, Get<Rigidbody>("Ball").velocity.x);
    }
}
