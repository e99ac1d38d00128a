/*
 * Starts the fight coroutine when the scene starts, using the config stored in FightDataManager.
 * Start calls FightController.Init, then starts Run on this behaviour and keeps the handle in
 * FightCoroutine. PreStart builds a fixed config from hand-written entity stats, equipment and
 * skills and launches the fight the same way. It chooses between that config and the Inspector
 * config by useSerializedConfig.
 */
using System.Collections.Generic;
using UnityEngine;
using static PropLoader;
using static EntityLoader;
using static SkillLoader;

/// <summary>
/// 战斗协程启动器
/// <para>Start()使用FightController.Instance.Init()初始化战斗协程，然后使用FightCoroutine属性获取战斗协程</para>
/// </summary>
public class FightLauncher : MonoBehaviour
{
    [SerializeField]
    private bool useSerializedConfig = false;

    [SerializeField]
    private FightConfig config;

    [SerializeField]
    private bool showStory = false;

    /// <summary>
    /// The handle is static, so the most recently launched fight is reachable without a reference
    /// to the launcher. To stop the fight, StopCoroutine must be called on this launcher component.
    /// </summary>
    public static Coroutine FightCoroutine { get; private set; }

    private void Start()
    {
        // Reading FightDataManager.Instance requires a FightDataManager in the scene. The
        // Inspector fields are not read on this path.
        FightController.Instance.Init(FightDataManager.Instance.FightConfig);
        Debug.Log("战斗开始");
        // The coroutine runs on this launcher, so deactivating or destroying the launcher's
        // GameObject stops the fight.
        FightCoroutine = StartCoroutine(FightController.Instance.Run());
    }

    private void PreStart()
    {
        // This variable is reused for each equipped entity. A new PropConfig is assigned every
        // time, so no two entities share one instance.
        PropConfig propConfig;
        {
            var anna = new EntityConfig
            {
                EntityType = EntityType.安娜,
                Property = new EntityProperty
                {
                    HP = 600,
                    MRES = 20,
                    PRES = 30,
                    MAX_HP = 600,
                    ATK = 120,
                    DR = 5,
                    TAUNT = 40
                },
                SkillConfig = new SkillConfig
                {
                    Normal = SkillType.安娜_普通攻击,
                    First = SkillType.安娜_炎爆,
                    Second = SkillType.安娜_火球术
                }
            };
            {
                propConfig = new PropConfig
                {
                    Weapon = WeaponType.大魔法师法杖,
                    Armor = ArmorType.大魔法师法袍,
                    Equipments = new List<EquipmentType> {
                         EquipmentType.圣物
                     },
                };
                // The additions below stack on the base stats. ATK goes from 120 to 260, HP and
                // MAX_HP from 600 to 1000, PRES from 30 to 80, MRES from 20 to 55 and DR from 5 to
                // 25. TAUNT stays at 40.
                anna.PropConfig = propConfig;
                anna.Property.ATK += 100;
                anna.Property.MRES += 10;
                anna.Property.DR += 5;
                anna.Property.ATK += 10;
                anna.Property.HP += 150;
                anna.Property.MAX_HP += 150;
                anna.Property.PRES += 30;
                anna.Property.MRES += 10;
                anna.Property.PRES += 10;
                anna.Property.MRES += 10;
                anna.Property.DR += 10;
                anna.Property.ATK += 10;
                anna.Property.HP += 150;
                anna.Property.MAX_HP += 150;
                anna.Property.HP += 100;
                anna.Property.MAX_HP += 100;
                anna.Property.PRES += 10;
                anna.Property.MRES += 5;
                anna.Property.ATK += 20;
                anna.Property.DR += 5;
            }

            // wolf1 sets no Second skill, matching WolfEntity, which initializes only NormalSkill
            // and FirstSkill.
            var wolf1 = new EntityConfig
            {
                EntityType = EntityType.灰狼,
                Property = new EntityProperty
                {
                    HP = 750,
                    MRES = 5,
                    PRES = 50,
                    MAX_HP = 750,
                    ATK = 120,
                    DR = 0,
                    TAUNT = 0
                },
                SkillConfig = new SkillConfig
                {
                    Normal = SkillType.灰狼_普通攻击,
                    First = SkillType.灰狼_狼啸,
                }
            };
            var phylis = new EntityConfig
            {
                EntityType = EntityType.菲利斯,
                Property = new EntityProperty
                {
                    HP = 800,
                    MRES = 5,
                    PRES = 30,
                    MAX_HP = 800,
                    ATK = 110,
                    DR = 5,
                    TAUNT = 60
                },
                SkillConfig = new SkillConfig
                {
                    Normal = SkillType.菲利斯_普通攻击,
                    First = SkillType.菲利斯_突袭_背刺,
                    Second = SkillType.菲利斯_旋风斩
                }
            };
            {
                propConfig = new PropConfig
                {
                    Weapon = WeaponType.骑士大剑,
                    Armor = ArmorType.初级魔导凯,
                    Equipments = new List<EquipmentType> {
                        EquipmentType.魔晶石
                    }
                };
                // The flat bonuses take ATK from 110 to 210, PRES from 30 to 100, MRES from 5 to
                // 20, DR from 5 to 10, TAUNT from 60 to 80, and HP and MAX_HP from 800 to 1200.
                phylis.PropConfig = propConfig;
                phylis.Property.ATK += 80;
                phylis.Property.PRES += 10;
                phylis.Property.MRES += 5;
                phylis.Property.DR += 5;
                phylis.Property.TAUNT += 10;
                phylis.Property.HP += 200;
                phylis.Property.MAX_HP += 200;
                phylis.Property.PRES += 50;
                phylis.Property.PRES += 10;
                phylis.Property.MRES += 10;
                phylis.Property.TAUNT += 10;
                phylis.Property.ATK += 20;
                phylis.Property.HP += 200;
                phylis.Property.MAX_HP += 200;
                // The multiplier runs last so that it scales the bonuses too. 210 × 1.1 is
                // computed as a double and the cast truncates it to 231. Applied first, it would
                // give 110 × 1.1 = 121 plus 100, which is 221.
                phylis.Property.ATK = (ulong)(phylis.Property.ATK * 1.1);
            }


            var kys = new EntityConfig
            {
                EntityType = EntityType.基斯_友,
                Property = new EntityProperty
                {
                    HP = 500,
                    MRES = 10,
                    PRES = 30,
                    MAX_HP = 500,
                    ATK = 80,
                    DR = 5,
                    TAUNT = 0
                },
                SkillConfig = new SkillConfig
                {
                    Normal = SkillType.基斯_友_普通攻击,
                    First = SkillType.基斯_友_救救我,
                    Second = SkillType.基斯_友_别过来
                }
            };

            var bandit = new EntityConfig
            {
                EntityType = EntityType.强盗弓箭手,
                Property = new EntityProperty
                {
                    HP = 500,
                    MRES = 5,
                    PRES = 100,
                    MAX_HP = 500,
                    ATK = 150,
                    DR = 0,
                    TAUNT = 0
                },
                SkillConfig = new SkillConfig
                {
                    Normal = SkillType.强盗弓箭手_普通攻击,
                    First = SkillType.强盗弓箭手_蓄力弓,
                    Second = SkillType.强盗弓箭手_被动
                }
            };

            var necromancer = new EntityConfig
            {
                EntityType = EntityType.亡灵魔法师,
                Property = new EntityProperty
                {
                    HP = 600,
                    MRES = 40,
                    PRES = 25,
                    MAX_HP = 600,
                    ATK = 150,
                    DR = 0,
                    TAUNT = 0
                },
                SkillConfig = new SkillConfig
                {
                    Normal = SkillType.亡灵魔法师_普通攻击,
                    First = SkillType.亡灵魔法师_诅咒,
                    Second = SkillType.亡灵魔法师_闪电链
                }
            };

            // dragon is the only config here that fills the Third and Fourth skill slots.
            var dragon = new EntityConfig
            {
                EntityType = EntityType.巨龙,
                Property = new EntityProperty
                {
                    HP = 3000,
                    MRES = 50,
                    PRES = 150,
                    MAX_HP = 3000,
                    ATK = 300,
                    DR = 0,
                    TAUNT = 0
                },
                SkillConfig = new SkillConfig
                {
                    Normal = SkillType.巨龙_普通攻击,
                    First = SkillType.巨龙_龙息,
                    Second = SkillType.巨龙_爪击,
                    Third = SkillType.巨龙_龙啸,
                    Fourth = SkillType.巨龙_撕咬
                }
            };

            // The config holds anna, phylis and dragon, in that order.
            FightConfig builtConfig = new()
            {
                EntityConfigs = new() {
                     anna,
                     phylis,
                     dragon
                 }
            };
            // When useSerializedConfig is set, the Inspector config is used. In the else branch
            // the flag is false, so the conditional there always picks builtConfig.
            if (useSerializedConfig)
            {
                FightController.Instance.Init(config);
            }
            else
            {
                FightController.Instance.Init(useSerializedConfig ? config : builtConfig);
            }
            // This is the same launch step as Start: Init has already run, so Run starts with the
            // managers or the story flag already set up.
            FightCoroutine = StartCoroutine(FightController.Instance.Run());
        }
    }
}
