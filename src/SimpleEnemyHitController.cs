/*
 * Plays the enemy's hit animation while this object is enabled, then hands control back to the
 * battle as a player turn, either when the animation ends or when the player clicks. setDamage
 * must run before the object is enabled, since OnEnable passes the stored damage to
 * EnemyHitEvents.
 */
using UnityEngine;

public class SimpleEnemyHitController : MonoBehaviour {

	public GameObject enemy;

	float damage;


	public void setDamage(float damage) {
		this.damage = damage;
	}

	void OnEnable () {
		enemy.GetComponent<EnemyHitEvents>().setDamage(damage);
		enemy.GetComponent<EnemyHitEvents>().OnHitAnimationEnds += OnHitAnimationEnds;
		enemy.GetComponent<Animator>().Play("EnemyHit");
	}

	void OnDisable () {
		enemy.GetComponent<Animator>().StopPlayback();
		enemy.GetComponent<EnemyHitEvents>().OnHitAnimationEnds -= OnHitAnimationEnds;
		enemy.GetComponent<EnemyHitEvents>().OnAnimationEnds();
	}

	void OnDestroy() {
		enemy.GetComponent<EnemyHitEvents>().OnHitAnimationEnds -= OnHitAnimationEnds;
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			BattleManager.PlayerTurnLoad.Invoke();
		}

	}

	void OnHitAnimationEnds () {
		BattleManager.PlayerTurnLoad.Invoke();
	}
}
