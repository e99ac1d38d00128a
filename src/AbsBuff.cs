/*
 * Base for buffs: BuffManager keeps each entity's buffs, runs OnApply on each one every pass and
 * drops those whose NeedRemove returns true.
 */
using System.Collections;

public abstract class AbsBuff
{
    // 新增增益或减益的标志，这里的增益或者减益是通用的，目前主要用于任务特殊buff来执行不同的效果，参见FightController
    public BuffTag tag;

    public readonly string Name;
    public readonly string Description;

    /// <summary>
    /// 令 buff 进一步生效，BuffManager调用
    /// </summary>
    public abstract IEnumerator OnApply(AbsEntity entity);

    /// <summary>
    /// buff 是否到达终结条件
    /// </summary>
    public abstract bool NeedRemove();

    protected AbsBuff(string name, string description)
    {
        Name = name;
        Description = description;
    }

    /// <summary>
    /// A BUFF-tagged buff prints only the gain label, without its name.
    /// </summary>
    public override string ToString()
    {
        return tag == BuffTag.BUFF ? "增益" : $"减益：{Name}，{Description}";
    }
}
