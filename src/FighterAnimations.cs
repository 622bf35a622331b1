/*
 * Animator state hooks that forward state entry and exit to static Fighter calls, chosen by flags
 * set in the inspector. On entry the checks run in order: elevator flags, then Shoot, then the
 * enemy flags, and the first match wins. On exit an elevator flag ends the elevator and skips the
 * other exit flags.
 */
using UnityEngine;
using System.Runtime.ExceptionServices;
	
public class FighterAnimations : StateMachineBehaviour {

	public BeatingPart state;
	public bool isEnemy ,disableDamageAnimation ,disableBodyParts ;
	public bool exitSpecials,exitCombo;
	public bool Shoot ,EnemyWalking;
	public bool endElevator,upElevator,downElevator;
	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(upElevator){
			Fighter.UpElevator();
			return;	
		}
		if(downElevator){
			Fighter.DownElevator();
			return;	
		}
		if(Shoot){
			Fighter.Shoot();
			return;
		}
		if(isEnemy){
			if(EnemyWalking)
				Fighter.enemyWalking=true;
			else	
				Fighter.EnterEnemyState( state ,disableBodyParts,disableDamageAnimation);
				
		}else{
			Fighter.EnterState( state);
		}
	}
	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(upElevator || downElevator){
			Fighter.EndElevator();
			return;
		}
		if(exitSpecials){
			Fighter.ExitSpecials();
		}
		if(exitCombo){
			Fighter.haveToChangeEnemyState=true;
		}

	}

}
