/// <summary>
/// The states of a run; CGame acts once on each newly set state.
/// </summary>
public enum EGameState
{
	GS_None,
	// character creation
	GS_StatStart,
	GS_StatRolls,
	GS_InitEnd,
	GS_TutorialInit,
	GS_TutorialConfirm,
	GS_EnterBuilding,
	// a house card
	GS_SetCard,
	GS_PreAction,
	GS_Responce,
	GS_EndCard,
	// choices in combat
	GS_Ranged,
	GS_Melee,
	GS_MeleeTool,
	GS_LuckyShot,
	GS_Item,
	GS_TrapTool,
	GS_Escape,
	GS_Hide,
	GS_SelectEnemy,
	// attacks
	GS_AttackMarksman,
	GS_AttackMelee,
	GS_AttackLucky,
	GS_AttackReflex,
	// found items
	GS_DumpItem,
	GS_DumpSpare,
	GS_DumpRefil,
	GS_ExitSpare,
	GS_ExitRefill,
	GS_RestReload,
	GS_AttachCATS,
	GS_ExitBuilding,
}
