using UnityEngine;

/// <summary>
/// The player's health in survival. At 0 hp the run ends once, with the Room's end screen.
/// </summary>
public class SinglePlayerDamage : MonoBehaviour {
	[System.Serializable]
	public class Health
	{
		public float hp = 100;
	}
	public Health health;
	public float currentHp;
	bool dead;

	void Start()
	{
		currentHp = health.hp;
	}

	public void AddDamage(float damage)
	{
		currentHp -= damage;
		if (currentHp <= 0)
			DestroyOurPlayer();
	}

	public void DestroyOurPlayer()
	{
		if (dead)
			return;
		dead = true;
		currentHp = 0;
		ZombieRoomController.isAlive = false;
		GameObject.FindGameObjectWithTag("Room").GetComponent<ZombieRoomController>().Die();
	}
}
