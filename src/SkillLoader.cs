/*
 * Links skill classes, a numbered SkillType enum and an entity's five skill slots. The dictionary
 * maps a skill's exact class to its enum value, and GetSkillID exposes that value as an int.
 * GenerateSkill goes the other way and creates a new skill object for a value. ApplySkill fills
 * the five slots from a SkillConfig, leaving a slot null where the config says 无.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class SkillLoader
{
    /// <summary>
    /// Values are positional and double as skill IDs: 无 is 0, 菲利斯_普通攻击 is 1, 灰狼_狼啸 is 11 and
    /// 魔道具_手炮_岩炮弹 is 31. Inserting a member shifts every later ID. Keeping 无 first keeps it at 0,
    /// which default SkillConfig values rely on.
    /// </summary>
    public enum SkillType
    {
        无,
        菲利斯_普通攻击,
        菲利斯_突袭_背刺,
        菲利斯_旋风斩,
        安娜_普通攻击,
        安娜_炎爆,
        安娜_火球术,
        基斯_友_普通攻击,
        基斯_友_救救我,
        基斯_友_别过来,
        灰狼_普通攻击,
        灰狼_狼啸,
        强盗弓箭手_普通攻击,
        强盗弓箭手_蓄力弓,
        强盗弓箭手_被动,
        亡灵魔法师_普通攻击,
        亡灵魔法师_诅咒,
        亡灵魔法师_闪电链,
        巨龙_普通攻击,
        巨龙_龙息,
        巨龙_爪击,
        巨龙_龙啸,
        巨龙_撕咬,
        基斯_敌_普通攻击,
        基斯_敌_鼓舞,
        基斯_敌_威慑,
        技能书_蓄力一击,
        技能书_格挡,
        技能书_寒冰冲击,
        技能书_火焰溅射,
        技能书_闪电链,
        魔道具_手炮_岩炮弹,
    }

    /// <summary>
    /// Keys are exact classes, so a subclass of a listed skill is not found and reads as 无.
    /// GetSkillType and GenerateSkill undo each other only while both list the same pairs.
    /// </summary>
    private static readonly Dictionary<Type, SkillType> skillTypeMap = new Dictionary<Type, SkillType>
    {
        { typeof(NormalSkillForPhyllis), SkillType.菲利斯_普通攻击 },
        { typeof(BackStabForPhyllis), SkillType.菲利斯_突袭_背刺 },
        { typeof(WhirlwindForPhyllis), SkillType.菲利斯_旋风斩 },
        { typeof(NormalSkillForAnna), SkillType.安娜_普通攻击 },
        { typeof(FireBlastForAnna), SkillType.安娜_炎爆 },
        { typeof(FireballForAnna), SkillType.安娜_火球术 },
        { typeof(NormalSkillForJisFriend), SkillType.基斯_友_普通攻击 },
        { typeof(HelpMeForJisFriend), SkillType.基斯_友_救救我 },
        { typeof(DontComeForJisFriend), SkillType.基斯_友_别过来 },
        { typeof(NormalSkillForWolf), SkillType.灰狼_普通攻击 },
        { typeof(WolfHowl), SkillType.灰狼_狼啸 },
        { typeof(NormalSkillForBanditArcher), SkillType.强盗弓箭手_普通攻击 },
        { typeof(ChargeBowForBanditArcher), SkillType.强盗弓箭手_蓄力弓 },
        { typeof(PassiveSkillForBanditArcher), SkillType.强盗弓箭手_被动 },
        { typeof(NormalSkillForNecromancer), SkillType.亡灵魔法师_普通攻击 },
        { typeof(CurseForNecromancer), SkillType.亡灵魔法师_诅咒 },
        { typeof(ChainLightningForNecromancer), SkillType.亡灵魔法师_闪电链 },
        { typeof(NormalSkillForDragon), SkillType.巨龙_普通攻击 },
        { typeof(DragonBreath), SkillType.巨龙_龙息 },
        { typeof(ClawStrike), SkillType.巨龙_爪击 },
        { typeof(DragonRoar), SkillType.巨龙_龙啸 },
        { typeof(DragonBite), SkillType.巨龙_撕咬 },
        { typeof(NormalSkillForJisEnemy), SkillType.基斯_敌_普通攻击 },
        { typeof(HelpMeForJisEnemy), SkillType.基斯_敌_鼓舞 },
        { typeof(DontComeForJisEnemy), SkillType.基斯_敌_威慑 },
        { typeof(ChargeStrike), SkillType.技能书_蓄力一击 },
        { typeof(Block), SkillType.技能书_格挡 },
        { typeof(IceImpact), SkillType.技能书_寒冰冲击 },
        { typeof(FlameSplash), SkillType.技能书_火焰溅射 },
        { typeof(ChainLightning), SkillType.技能书_闪电链 },
        { typeof(RockShell), SkillType.魔道具_手炮_岩炮弹 },
    };

    /// <summary>
    /// Looks up the compile-time T, so GetSkillType&lt;WolfHowl&gt;() gives 灰狼_狼啸 but
    /// GetSkillType&lt;AbsSkill&gt;() gives 无.
    /// </summary>
    public static SkillType GetSkillType<T>() where T : AbsSkill
    {
        return skillTypeMap.GetValueOrDefault(typeof(T), SkillType.无);
    }

    /// <summary>
    /// A null skill gives 无. Otherwise the answer comes from skill.GetType(), not from T.
    /// </summary>
    public static SkillType GetSkillType<T>(T skill) where T : AbsSkill
    {
        return skill == null ? SkillType.无 : skillTypeMap.GetValueOrDefault(skill.GetType(), SkillType.无);
    }

    /// <summary>
    /// Example: GetSkillID&lt;WolfHowl&gt;() is 11, and an unmapped T gives 0, the value of 无.
    /// </summary>
    public static int GetSkillID<T>() where T : AbsSkill
    {
        return (int) GetSkillType<T>();
    }
    
    /// <summary>
    /// A null skill and an unmapped one both yield 0.
    /// </summary>
    public static int GetSkillID<T>(T skill) where T : AbsSkill
    {
        return skill == null ? 0 : (int) GetSkillType(skill);
    }

    /// <summary>
    /// Each call builds a new instance, so no two entities share a skill object created here. 无
    /// gives null, and a value outside the enum, such as a cast int, throws.
    /// </summary>
    public static AbsSkill GenerateSkill(SkillType type)
    {
        return type switch
        {
            SkillType.无 => null,
            SkillType.菲利斯_普通攻击 => new NormalSkillForPhyllis(),
            SkillType.菲利斯_突袭_背刺 => new BackStabForPhyllis(),
            SkillType.菲利斯_旋风斩 => new WhirlwindForPhyllis(),
            SkillType.安娜_普通攻击 => new NormalSkillForAnna(),
            SkillType.安娜_炎爆 => new FireBlastForAnna(),
            SkillType.安娜_火球术 => new FireballForAnna(),
            SkillType.基斯_友_普通攻击 => new NormalSkillForJisFriend(),
            SkillType.基斯_友_救救我 => new HelpMeForJisFriend(),
            SkillType.基斯_友_别过来 => new DontComeForJisFriend(),
            SkillType.灰狼_普通攻击 => new NormalSkillForWolf(),
            SkillType.灰狼_狼啸 => new WolfHowl(),
            SkillType.强盗弓箭手_普通攻击 => new NormalSkillForBanditArcher(),
            SkillType.强盗弓箭手_蓄力弓 => new ChargeBowForBanditArcher(),
            SkillType.强盗弓箭手_被动 => new PassiveSkillForBanditArcher(),
            SkillType.亡灵魔法师_普通攻击 => new NormalSkillForNecromancer(),
            SkillType.亡灵魔法师_诅咒 => new CurseForNecromancer(),
            SkillType.亡灵魔法师_闪电链 => new ChainLightningForNecromancer(),
            SkillType.巨龙_普通攻击 => new NormalSkillForDragon(),
            SkillType.巨龙_龙息 => new DragonBreath(),
            SkillType.巨龙_爪击 => new ClawStrike(),
            SkillType.巨龙_龙啸 => new DragonRoar(),
            SkillType.巨龙_撕咬 => new DragonBite(),
            SkillType.基斯_敌_普通攻击 => new NormalSkillForJisEnemy(),
            SkillType.基斯_敌_鼓舞 => new HelpMeForJisEnemy(),
            SkillType.基斯_敌_威慑 => new DontComeForJisEnemy(),
            SkillType.技能书_蓄力一击 => new ChargeStrike(),
            SkillType.技能书_格挡 => new Block(),
            SkillType.技能书_寒冰冲击 => new IceImpact(),
            SkillType.技能书_火焰溅射 => new FlameSplash(),
            SkillType.技能书_闪电链 => new ChainLightning(),
            SkillType.魔道具_手炮_岩炮弹 => new RockShell(),
            _ => throw new ArgumentException("未知技能类型")
        };
    }

    /// <summary>
    /// Each call overwrites all five slots, writing null where the config has 无, so any skills
    /// already on the entity are replaced.
    /// </summary>
    public static void ApplySkill(AbsEntity entity, SkillConfig config)
    {
        entity.NormalSkill = GenerateSkill(config.Normal);
        entity.FirstSkill = GenerateSkill(config.First);
        entity.SecondSkill = GenerateSkill(config.Second);
        entity.ThirdSkill = GenerateSkill(config.Third);
        entity.FourthSkill = GenerateSkill(config.Fourth);
    }
}

/// <summary>
/// Because 无 is 0, both default(SkillConfig) and a config built with no arguments mean five empty
/// slots.
/// </summary>
[Serializable]
public struct SkillConfig
{
    public SkillLoader.SkillType Normal;
    public SkillLoader.SkillType First;
    public SkillLoader.SkillType Second;
    public SkillLoader.SkillType Third;
    public SkillLoader.SkillType Fourth;

    public SkillConfig(
        SkillLoader.SkillType normal = SkillLoader.SkillType.无,
        SkillLoader.SkillType first = SkillLoader.SkillType.无,
        SkillLoader.SkillType second = SkillLoader.SkillType.无,
        SkillLoader.SkillType third = SkillLoader.SkillType.无,
        SkillLoader.SkillType fourth = SkillLoader.SkillType.无)
    {
        Normal = normal;
        First = first;
        Second = second;
        Third = third;
        Fourth = fourth;
    }
}
