/*
 * Recomputes the level score every frame from the two player objects. Coins from both players are
 * worth 100 each, potions from both 10 each, and the melee player's remaining health 10 per point.
 * It also displays the coin total and the sum of the rat, crab and bat kill counts, and stores the
 * total in the static score.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class PlayerScore : MonoBehaviour
{
    public static Text scoreText;
    public static int score;

    private int coinCount;
    private int potionCount;
    private int finalScore;
    private int finalHealthCount;
    private int finalEnemyDeathCount;

    public GameObject meleePlayer;
    public GameObject archerPlayer;
    public Text coinsEarned;
    public Text enemiesKilled;
    public Text timeLeft;
    public Text totalScore;

    CoinPick meleeCoins;
    CoinPick archerCoins;
    damagePlayer meleeHealth;
    damagePlayer archerHealth;

    void Start(){
        meleeCoins = meleePlayer.GetComponent<CoinPick>();
        archerCoins = archerPlayer.GetComponent<CoinPick>();
        meleeHealth = meleePlayer.GetComponent<damagePlayer>();
        archerHealth = archerPlayer.GetComponent<damagePlayer>();
    }

    void Update(){
        // Example: 3 + 2 coins, 1 + 0 potions and 7 health give 500 + 10 + 70 = 580.
        coinCount = (meleeCoins.coin + archerCoins.coin) * 100;
        coinsEarned.text = (meleeCoins.coin + archerCoins.coin).ToString();
        finalEnemyDeathCount = EnemyRat.getRatKillCount() + EnemyCrab.getCrabKillCount() + EnemyBat.getBatKillCount();
        enemiesKilled.text = finalEnemyDeathCount.ToString();
        potionCount = (meleeHealth.potions + archerHealth.potions) * 10;
        finalHealthCount = meleeHealth.playerHealth * 10;
        finalScore = coinCount + potionCount + finalHealthCount;
        totalScore.text = finalScore.ToString();


        // Parsed back from the label, which holds finalScore's ToString output, so score equals
        // finalScore.
        score = Convert.ToInt32(totalScore.text);
    }
}
