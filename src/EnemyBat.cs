public class EnemyBat : Enemy
{
    private static int batKillCount;

    protected override void Killed()
    {
        batKillCount += 1;
    }

    public static int getBatKillCount()
    {
        return batKillCount;
    }
}
