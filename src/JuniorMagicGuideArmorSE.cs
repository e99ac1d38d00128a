/// <summary>
/// Equipment effect that scales damage passed to AmendAttackedDamage by 0.9, so 200 becomes 180.
/// </summary>
public class JuniorMagicGuideArmorSE : AbsSpecialEffect
{
    public override void Init<T>(T entity)
    {
        SelfEntity = entity;
        Name = "初级魔导甲——特殊效果";
        Description = "受到的伤害降低10%";
    }

    public override float AmendAttackedDamage(float damage)
    {
        //伤害修正
        return damage * 0.9f;
    }
}
