/*
 * Drives a group of enemies as one scripted set piece. Start links each enemy back to this trigger
 * and fills the turn angles, and an outside caller then runs UpdateNpcs every frame with the
 * hero's position. That method steps each enemy through its AiState: patrolling between its left
 * and right markers, turning on the spot at the ends, or facing the hero and firing once per
 * shooting animation. EnemyDied counts losses and sets isDone once none remain.
 */
using UnityEngine;

public class SetPieceTtrigger : MonoBehaviour
{
	public bool isDone;
	public EnemyAi[] enemyMembers;
	public bool rightDirection = true;
	private float dirOfShoot;

	/// <summary>
	/// Reset in Start to the number of real enemies; UpdateNpcs skips null slots.
	/// </summary>
	private int enemyCounts = 3;
	/// <summary>
	/// Indexed by enemy slot, so enemyMembers may hold at most 15 entries.
	/// </summary>
	private float[] speedFloats = new float[15];
	private float targetSpeed;

	public float[] YRotation = new float[15];
	private float enemyWalkingSpeed = 2f; 
	private int smoothSpeed = 10; 
	private int smoothTurning = 200;

	// Use this for initialization
	private void Start ()
	{
		enemyCounts = enemyMembers.Length;

		foreach (var item in enemyMembers) {
			// Gives each enemy a reference back to this trigger; an empty slot is not counted.
			if (item != null)
				item.setPieceTrigger = this;
			else
				enemyCounts--;
		}
		
		// 270 is the angle the left turn settles on.
		for (int i = 0; i < YRotation.Length; i++) {
			YRotation [i] = 270;
		}
	}

	private void OnDrawGizmosSelected ()
	{
		if (enemyMembers.Length < 1)
			return;

		Gizmos.color = Color.green;

		for (int i = 0; i < enemyMembers.Length; i++) {
				if (enemyMembers [i] != null) {
					Gizmos.DrawLine (transform.position + Vector3.up * 1.2f, enemyMembers [i].transform.position);
				}
		}
	}

	public void SetGunFight ()
	{
		for (int i = 0; i < enemyMembers.Length; i++) {
			if (enemyMembers [i] != null) {

				enemyMembers [i].animator.SetTrigger ("GunFight");
				enemyMembers [i].state = AiState.GunFight;

					
			}
		}
	}

	/// <summary>
	/// Call once per frame; speeds and turns are scaled by Time.deltaTime.
	/// </summary>
	public void UpdateNpcs (Vector3 heroPose)
	{
	
		for (int i = 0; i < enemyMembers.Length; i++) {
			if (enemyMembers [i] != null) {

				enemyMembers [i].animatorAi.SetFloat ("speed", enemyMembers [i].playerSpeed);

				switch (enemyMembers [i].state) {
		
				case AiState.Walking:

							// An enabled spriteLampAi keeps the enemy walking; once it is disabled
							// the speed eases down to zero.
							if (enemyMembers [i].spriteLampAi.enabled) {
									targetSpeed = enemyWalkingSpeed;

							} else {
									targetSpeed = 0;

							}

							enemyMembers [i].animator.SetFloat ("speed", speedFloats [i]);
							// Eases toward the target by deltaTime*10 each frame; at 60 fps that
							// is about a sixth of the remaining gap.
							speedFloats [i] = Mathf.Lerp (speedFloats [i], targetSpeed, Time.deltaTime * smoothSpeed);

							enemyMembers [i].transform.Translate (Vector3.forward * Time.deltaTime * speedFloats [i]);

							// Passing the left marker while heading left starts a right turn from
							// the current heading.
							if (enemyMembers [i].transform.position.x < enemyMembers [i].left.position.x && enemyMembers [i].walkingDirection == WalkingDirection.Left) {
									enemyMembers [i].state = AiState.TurnRight;

									YRotation [i] = enemyMembers [i].transform.eulerAngles.y;
							}

							if (enemyMembers [i].transform.position.x > enemyMembers [i].right.position.x && enemyMembers [i].walkingDirection == WalkingDirection.Right) {
									enemyMembers [i].state = AiState.TurnLeft;
			
									YRotation [i] = enemyMembers [i].transform.eulerAngles.y;
							}
	
							// The two +2 offsets cancel, leaving the height difference: an enemy
							// at y=5 with the hero at y=2 gives 3.
							dirOfShoot = enemyMembers [i].transform.position.y + 2 - (heroPose.y + 2);

							enemyMembers [i].animator.SetFloat ("dirOfShoot", dirOfShoot);
							enemyMembers [i].animator.SetBool ("Shoot", false);

							break;
				case AiState.GunFight : 

					enemyMembers [i].animator.SetBool("standing",  enemyMembers [i].gunFightMode == GunFightMode.Standing);
										
							// Compares the trigger's own x, not each enemy's, so the whole group
							// faces the same way.
							if (transform.position.x > heroPose.x) {
									enemyMembers [i].walkingDirection = WalkingDirection.Left;
									enemyMembers [i].transform.eulerAngles = new Vector3 (0f, -90f);

							} else {
									enemyMembers [i].walkingDirection = WalkingDirection.Right;
									enemyMembers [i].transform.eulerAngles = new Vector3 (0f, 90f);
							}
								

					if (enemyMembers [i].spriteLampAi.enabled) {
						
						
						enemyMembers [i].animator.SetBool ("Shoot", false);


					} else {
													
						enemyMembers [i].animator.SetBool ("Shoot", true);
					}
						
					// oneTimeShoot limits each shooting animation to a single Shoot call; entering
					// an aim-tagged state allows the next shot.
					if (enemyMembers [i].animator.GetCurrentAnimatorStateInfo (0).IsTag ("shooting") && !enemyMembers [i].oneTimeShoot) {
											
						enemyMembers [i].Shoot (heroPose);
						enemyMembers [i].oneTimeShoot = true;
												
					}
											
					if (enemyMembers [i].animator.GetCurrentAnimatorStateInfo (0).IsTag ("aim")) {
											
						enemyMembers [i].oneTimeShoot = false;
					}
						
					break;

				case AiState.LokkingAround:			

					break;

				case AiState.Dead:
					break;
				case AiState.TurnLeft:

					// Turns at 200 degrees per second, so going from 90 to 270 takes about 0.9 s.
					YRotation [i] += Time.deltaTime * smoothTurning;
							
					if (YRotation [i] > 270f) {
								
						YRotation [i] = 270;
						enemyMembers [i].state = AiState.Walking;
						enemyMembers [i].walkingDirection = WalkingDirection.Left;
					}

					enemyMembers [i].transform.eulerAngles = new Vector3 (0, YRotation [i], 0);				


					break;

				case AiState.TurnRight:

					// Mirror of TurnLeft: the angle falls until it passes 90, then is clamped
					// there.
					YRotation [i] -= Time.deltaTime * smoothTurning;							

					if (YRotation [i] < 90f) {
						
						YRotation [i] = 90;
						enemyMembers [i].state = AiState.Walking;
						enemyMembers [i].walkingDirection = WalkingDirection.Right;
					}

					enemyMembers [i].transform.eulerAngles = new Vector3 (0, YRotation [i], 0);

							

					break;
						
				}
			}
		}
	}

	/// <summary>
	/// Sets isDone once the count drops below one.
	/// </summary>
	public void EnemyDied ()
	{
		enemyCounts--;

		if (enemyCounts < 1) {
			isDone = true;
		}
	}
}
