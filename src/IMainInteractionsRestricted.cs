/*
 * Restricted module interface for construct-wide commands: deploying and severing balloons,
 * finding an AI mainframe by movement mode, setting the shield mode, warhead type and frag cone,
 * refilling APS, material and energy, repairing, and killing the construct. IsAnyMainframeInMode
 * gives a yes-or-no answer, whereas GetAIInMode returns the AiNode itself.
 */
using SeltaVel.Ai;
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Modding;

public interface IMainInteractionsRestricted : IRestrictedModuleInterface
{
	bool DeployAllBalloons();

	void SeverAllBalloons();

	bool IsAnyMainframeInMode(MovementType mode);

	AiNode GetAIInMode(MovementType mode);

	void SetShieldsMode(enumShieldType type);

	void EquipWarheadType(enumMissileComponentType type);

	void SetFragConeAngle(float f);

	void RefillAPS();

	void RefillMaterial();

	void RefillEnergy();

	void RepairAll();

	void KillConstruct();
}
