/// <summary>
/// The player's actions, in the order of CGameManager.mActionNameLookup, which is indexed by them.
/// </summary>
public enum EActionType
{
	AT_Ranged,
	AT_Melee,
	AT_MeleeTool,
	AT_Lucky,
	AT_TrapTool,
	AT_Item,
	AT_CATS,
	AT_DumpItem,		//Character Item Found
	AT_DumpClip,
	AT_DumpRefil,
	AT_TakeClip,
	AT_TakeRefill,		//Spare Clip Found
	AT_EndTurn,
	AT_Escape,
	AT_Hide,
	AT_Climb,
	AT_Continue,
	AT_Retrace,
	AT_StartReflex,
	AT_StartMarksman,
	AT_AutoMarksman,
	AT_StartLucky,
	AT_RollEnd,			//Stat Start
	AT_StartMelee,
	AT_ClearItem,
	AT_ReloadWeapon,
	AT_Wait,
	AT_ExitClip,
	AT_Bypass,
	AT_ExitRefill,
	AT_StatRoll,
	AT_StatEquipment,
	AT_GameEquipment,
	AT_InitEnd,			//LastRoll
	AT_AutoMelee,		//Combat Card Effect
	AT_ExitBuilding,
	AT_TutorialConfirm,
	AT_SelectEnemy,
}
