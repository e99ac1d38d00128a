using UnityEngine;
using Xunit;

public class AttackCalculatorTests
{
    /// <summary>
    /// A resistance above 100 leaves the 5% floor.
    /// </summary>
    [Theory]
    [InlineData(30ul, 70L)]
    [InlineData(150ul, 5L)]
    public void MagicIsReducedByMagicResistancePercentOnly(ulong mres, long damage)
    {
        var target = Entity(mres: mres, pres: 50);

        Assert.Equal(damage, AttackCalculator.Calculate(Hit(AttackType.MAGIC, 100), Entity(), target));
    }

    [Fact]
    public void PhysicalLosesPhysicalResistanceOnly()
    {
        var target = Entity(mres: 50, pres: 30);

        Assert.Equal(70, AttackCalculator.Calculate(Hit(AttackType.PHYSICAL, 100), Entity(), target));
    }

    [Fact]
    public void DamageNeverFallsBelowFivePercent()
    {
        var target = Entity(pres: 200);

        Assert.Equal(5, AttackCalculator.Calculate(Hit(AttackType.PHYSICAL, 100), Entity(), target));
    }

    [Fact]
    public void VulnerabilityAddsItsPercentAfterResistance()
    {
        var target = Entity(pres: 50);
        target.tempExtraProperty.Vulnerability = 20;

        Assert.Equal(60, AttackCalculator.Calculate(Hit(AttackType.PHYSICAL, 100), Entity(), target));
    }

    /// <summary>
    /// The hit chance is (100 - DR)%: DR 0 is a certain hit, DR 100 and above a certain miss (-1).
    /// </summary>
    [Theory]
    [InlineData(0u, 100L)]
    [InlineData(100u, -1L)]
    [InlineData(150u, -1L)]
    public void DodgeRateDecidesTheHit(uint dr, long result)
    {
        var target = Entity(dr: dr);

        Assert.Equal(result, AttackCalculator.Calculate(Hit(AttackType.PHYSICAL, 100), Entity(), target));
    }

    private static Attack Hit(AttackType type, float damage) => new Attack { Type = type, Damage = damage, Count = 1 };

    /// <summary>
    /// A wolf with no skill or special effect attached, its temp values reset from property as
    /// BuffManager.ApplyBuffsOf does at the start of a round.
    /// </summary>
    private static AbsEntity Entity(ulong mres = 0, ulong pres = 0, uint dr = 0)
    {
        Host.Reset();
        var entity = new GameObject("Wolf").AddComponent<WolfEntity>();
        entity.property = new EntityProperty { MAX_HP = 100, HP = 100, ATK = 10, MRES = mres, PRES = pres, DR = dr };
        entity.tempProperty = entity.property;
        entity.tempExtraProperty = new ExtraEntityProperty();
        return entity;
    }
}
