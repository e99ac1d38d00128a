using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One battle: the units that take part, or, with showStory set, the story scene in place of a
/// fight (EntityConfigs is then not read).
/// </summary>
[CreateAssetMenu(fileName = "FightConfig", menuName = "Game Config/New FightConfig")]
public class FightConfig : ScriptableObject
{
    public List<EntityConfig> EntityConfigs;
    public bool showStory;
}
