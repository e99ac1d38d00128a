using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Jis variant with isFriend set to false. An enemy has no player to pick and confirm a target, so
/// it heals the living unit of its side with the least HP at once.
/// </summary>
public class NormalSkillForJisEnemy : NormalSkillForJis
{
    public NormalSkillForJisEnemy() : base(false)
    {
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var target = FightController.Instance.EntityManager.EnemyEntities.Where(e => e.IsAlive).OrderBy(e => e.property.HP).First();
        yield return ElementaryAction.Released;
        var heal = FightController.Instance.AttackHealManager.Heal(new HealRecord() { Source = SelfEntity, Target = target, Heal = SelfEntity.tempProperty.ATK });
        while (heal.MoveNext()) yield return ElementaryAction.None;
    }
}
