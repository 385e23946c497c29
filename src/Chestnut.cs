/// <summary>
/// A character variant with no ability: activation always returns false.
/// </summary>
public class Chestnut : AbstractCharacterVariant
{
    protected override bool ExecuteAbility()
    {
        return false;
    }

    public override bool CanAbilityBeActivated()
    {
        return false;
    }
}
