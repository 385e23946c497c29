/*
 * A character variant whose ability can never be activated or executed.
 */
using UnityEngine;

public class EmptyVariant : AbstractCharacterVariant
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
