/*
 * Shared enums for combat, AI, modes, level pieces and sounds used across the game's scripts.
 */
using UnityEngine;

/// <summary>
/// In a gun fight, Standing sets the animator's standing flag and CoverDown clears it.
/// </summary>
public enum GunFightMode {CoverDown, Standing, HasAWAllRange}
public enum BeatingPart {Guard, RightHand, LeftHand}
public enum MovingDirection {Left, Right, Zero, Up, Down }
/// <summary>
/// SetPieceTtrigger switches on these states: LokkingAround and Dead do nothing there, and TurnLeft
/// or TurnRight go back to Walking once the turn reaches its end angle.
/// </summary>
public enum AiState {Walking, LokkingAround, GunFight, Dead, TurnLeft, TurnRight}
/// <summary>
/// Set when a turn finishes or when an enemy faces the hero in a gun fight.
/// </summary>
public enum WalkingDirection {Left, Right}
public enum GameState {Explore, Combat,GunFight}
public enum CharacterMode{Looti, Detective}

public enum MousePose{Not_Clicked,Up_damage,Up_Block,Down_damage, Down_Block}
public enum FighterState{Guard, ToBeatUp, ToBeatDown, ToJoking}

public enum Direction{Up,Down}
public enum GameMode{LootiWarLastLevel, LootiWarReplay,Endless,DetectiveLastLevel,  DetectiveReplay, Default}
public enum ExploreDirection{Center,Right,Left}
public enum GameKind{LootiWar, Polici}

public enum ItemKinds{Evidence, Keys}

public enum LevelAssets{houseA, houseB, houseC, houseD, houseE, houseHalf, treeA,treeB, tirAhan, oldWall, dakal, lights,cars,tablo,nardeh, GroundPassageRight, GroundPassageLeft, Grounds,  Stair,    SimpleStair,   Elevator,   Evidence,	FightSpot	,   BelongedDoor	,	HiddenHouse       ,Wall,Black}

public enum GunSoundsKinds{  Fire,Reload,Impact}
public enum SoundsKinds{ EnemyDie,Block,Beat,Reborn, Click, Counter,Hero_01, Hero_02,Hero_03 ,Enemy, Slap,Action, Cut,Clapper, WinMusic,gold, wrapped, Zaye , Arbade, Pekhe,Scream, Evidence, Stairs, SlideDown, Grenade}
public enum soundKinds{Explode}
