/*
 * Plays effects for a batch of damage hits given as a DamageData array.
 */
namespace Knife.RealBlood.SimpleController
{
	public interface IFPSDamageFX
	{
		void PlayFX(DamageData[] damage);
	}
}
