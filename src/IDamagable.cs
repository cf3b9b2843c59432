public interface IDamagable
{
    void Damage();
}
