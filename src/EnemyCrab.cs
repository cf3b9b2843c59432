public class EnemyCrab : Enemy
{
    private static int crabKillCount;

    protected override void Killed()
    {
        crabKillCount += 1;
    }

    public static int getCrabKillCount()
    {
        return crabKillCount;
    }
}
