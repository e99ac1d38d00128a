public static class CharacterCareerHelper
{
    /// <summary>
    /// The name the package shows for a career, the same words as EquipmentItem.FitCareers. Any
    /// other value gives null.
    /// </summary>
    public static string GetCareerName(this CharacterCareer career)
    {
        return career switch
        {
            CharacterCareer.战士 => "战士",
            CharacterCareer.法师 => "法师",
            CharacterCareer.辅助 => "辅助",
            _                   => null
        };
    }
}
