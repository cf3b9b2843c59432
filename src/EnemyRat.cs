public class EnemyRat : Enemy
{
    private static int ratKillCount;

    protected override void Killed()
    {
        ratKillCount += 1;
    }

    public static int getRatKillCount()
    {
        return ratKillCount;
    }
}
