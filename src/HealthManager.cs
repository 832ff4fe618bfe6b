/*
 * Tracks health kept between zero and initialHealth; initialize sets the maximum and refills.
 */
using UnityEngine;

public class HealthManager : MonoBehaviour {
	public float initialHealth;
	public float currentHealth;

	void Start () {
		reset();
	}
	
	public void initialize(float health){
		initialHealth = health;
		reset();
	}

	void reset(){
		currentHealth = initialHealth;
	}

	public void decreaseHealth(float damage){
		currentHealth = currentHealth - damage > 0 ? currentHealth - damage : 0;
	}
	public void increaseHealth(float health){
		currentHealth = currentHealth + health < initialHealth ? currentHealth + health : initialHealth;
	}
	public bool isDead(){
		// An exact comparison holds because decreaseHealth assigns 0 whenever damage reaches the
		// current health.
		return currentHealth == 0;
	}
}
