/*
 * Runs the survival wave mode. Start collects the spawnpoints, starts the Spawner loop and opens
 * the first wave with SpawnWave. SpawnWave raises every zombie pattern's stats, and CountNextWave
 * sets how many of each kind the wave holds. Spawner ticks once a second and spawns zombies while
 * canSpawn is set and numberOnScene is under legalNumber. When remainingZombies drops to zero it
 * starts Timer, a 30-second break that calls SpawnWave again. Die turns totalKilled and the waves
 * survived into money, diamonds, xp and rank, saves them to PlayerPrefs and fills the end screen.
 */
using Pathfinding;

using System.Collections;

using UnityEngine;

public class ZombieRoomController : MonoBehaviour
{
	[System.Serializable]
	public class ZombiePattern
	{
		
		/// <summary>
		/// Base stats for one zombie kind. SpawnWave adds the four increase fields to them once per
		/// wave, including before wave one.
		/// </summary>
		public int health;
		public float speed;
		public float damage;
		
		public int bounty;
		public float increaseDamageByAfterEachWave;
		public int increaseHealthByAfterEachWave;
		public float increaseSpeedByAfterEachWave;
		public int increaseBountyByAfterEachWave;
	}
	[System.Serializable]
	public class WavePatern
	{
		public int walkers;
		public int runners;
		public int heavies; 
	
	}
	
	[System.Serializable]
	public class UI
	{
		public UILabel timer;
		public UILabel wave;
		public UILabel score;
		public UILabel remaining;
		public GameObject mainObj;
		public GameObject shopButton;
		
		public GameObject gameUI;
		public GameObject endUI;
		public GameObject pauseUI;
		
		public GameObject waveUI;
		public GameObject loadingUI;
		
		public UILabel waveEnd;
		public UILabel moneyEnd;
		public UILabel xpEnd;
		public UILabel diamondEnd;
		public UILabel goldEnd;
		public UILabel scoreEnd;
	}
	public ZombieWeaponShop shop;
	public UI gui;

	/// <summary>
	/// Static, so it keeps its value across scene loads. Start resets it, and SpawnWave and Timer
	/// refuse to start a wave while it is false.
	/// </summary>
	public static bool isAlive = true;

	public ZombiePattern heavy;
	public ZombiePattern runner;
	public ZombiePattern walker;

	public WavePatern[] wavePaterns;

	public GameObject prefab;

	public int waveNumber;
	/// <summary>
	/// Cap on live zombies that Spawner compares against numberOnScene.
	/// </summary>
	public int legalNumber;

	public System.Collections.Generic.List<IsSpawnpointEnabled> allSpawnpoints;

	MyAdsManager ads;
	
	PlayerInfo myInfo;
	
	// Use this for initialization
	void Start ()
	{
		// ads is looked up only when useAds is true, and every later call on ads in this class is
		// guarded by the same flag.
		if(MyAdsManager.useAds==true)
		{
			if(MyAdsManager.useUnityAds==true)
			{
				ads = GameObject.FindGameObjectWithTag("Ads").GetComponent<MyAdsManager>();
				ads.HideGoogleBanner();
			}
			else
			{
				ads = GameObject.FindGameObjectWithTag("Ads").GetComponent<MyAdsManager>();
				ads.HideGoogleBanner();
			
			}
			
		}

		print("Start");
		allSpawnpoints = new System.Collections.Generic.List<IsSpawnpointEnabled>();

		GameObject[] temp = GameObject.FindGameObjectsWithTag("Spawnpoint");
		
		for(int i =0;i<temp.Length;i++)
		{
			allSpawnpoints.Add(temp[i].GetComponent<IsSpawnpointEnabled>());
		}
		
		// Reset before Spawner and SpawnWave read it, because a static value from an earlier round
		// may still be false.
		isAlive = true;
		StartCoroutine(Spawner());
		// SpawnWave increments waveNumber and stats before spawning anything. With waveNumber 0
		// and walker health 100 plus 10 per wave, wave 1 walkers get 110 hp.
		SpawnWave();
		
		gui.shopButton.SetActive(false);
	}
	
	public void SpawnWave ()
	{
		if(isAlive)
		{
		waveNumber++;
		walker.health += walker.increaseHealthByAfterEachWave;
		runner.health += runner.increaseHealthByAfterEachWave;
		heavy.health += heavy.increaseHealthByAfterEachWave;
		
		walker.speed += walker.increaseSpeedByAfterEachWave;
		runner.speed += runner.increaseSpeedByAfterEachWave;
		heavy.speed += heavy.increaseSpeedByAfterEachWave;
		
		walker.bounty += walker.increaseBountyByAfterEachWave;
		runner.bounty += runner.increaseBountyByAfterEachWave;
		heavy.bounty += heavy.increaseBountyByAfterEachWave;
		
		walker.damage += walker.increaseDamageByAfterEachWave;
		runner.damage += runner.increaseDamageByAfterEachWave;
		heavy.damage += heavy.increaseDamageByAfterEachWave;
		gui.wave.text = "Wave "+waveNumber;
		gui.mainObj.SetActive(true);
		gui.timer.gameObject.SetActive(false);
		CountNextWave();
		// Set only after CountNextWave has filled the counts, so Spawner never resumes with the
		// previous wave's counts.
		canSpawn = true;
		}
	}
	
	public void Die()
	{
		gui.gameUI.SetActive(false);
		gui.endUI.SetActive(true);
		gui.waveUI.SetActive(false);
		shop.ui.shop.gameObject.SetActive(false);
		
		string playerName = PlayerPrefs.GetString("PlayerName");
		string infoKey = playerName+"info";
		string playerloaded = PlayerPrefs.GetString(infoKey);
		myInfo = PlayerInfo.Deserialize(playerloaded);
		
		
		
		
		//INCREAse score..
		int wav = this.waveNumber - 1;
		// wav is the number of completed waves. With totalKilled 20 and waveNumber 4, wav is 3,
		// money is 20*13 = 260 and score is (2600 + 3600)*2 = 12400.
		int moneyAdded = this.totalKilled*(10+wav);
		int scoreAdded = (this.totalKilled*(100+wav*10)+wav*1200)*2;
		
		
		int totalKilledNow = PlayerPrefs.GetInt("totalKilledZombies")+this.totalKilled;
		print("Total we killed:"+totalKilledNow);
		PlayerPrefs.SetInt("totalKilledZombies",totalKilledNow);
		myInfo.money += moneyAdded;
		
		
		//DIAMONDS
		int diam = 0;
		// Diamonds start at two completed waves: wav 1 gives 0, wav 2 gives 10.
		if(wav >= 2)
		{
			diam = wav*5;
		}
		myInfo.diamonds += diam;
		
		
		
		//LEVEL! 
		int xpAdded = this.totalKilled*(10+wav)+wav*50;
		myInfo.xp+=xpAdded;
		
		
		
		
		
		//END GAME UI
		
		int newMon = shop.totalMoney;
		
		int saveRank = myInfo.rank+1;
		// XP threshold for the next rank is 198*n + 100*n² with n = rank+1, so rank 0 needs 298.
		// At most one rank is gained per Die, whatever the xp surplus.
		float scoreNeeded = 198 * saveRank + Mathf.Pow(saveRank,2) * 100; 
		int sNeed = (int) scoreNeeded;
		print("XP needed : " + sNeed + " and we have XP : " + myInfo.xp);
		
		if( myInfo.xp >= sNeed)
		{
			myInfo.rank ++;
			scoreNeeded = 198 * saveRank + Mathf.Pow(saveRank,2) * 100; 
			sNeed = (int) scoreNeeded;
			print("levelUp! Your rank was : " + myInfo.rank + " and now is :" + saveRank + " You need now XP: " + sNeed);
		}
		
		Debug.Log("Saved!");
		// The whole PlayerInfo is written back under the same name-based key it was read from.
		PlayerPrefs.SetString(infoKey, myInfo.Serialize());
		PlayerPrefs.Save();
		
		
		gui.diamondEnd.text = diam + "";
		gui.goldEnd.text = moneyAdded+"$";
		gui.xpEnd.text = xpAdded+" xp";
		gui.scoreEnd.text = scoreAdded+"";
		// shop.totalMoney sums only the positive amounts the shop earned this round, so it differs
		// from moneyAdded.
		gui.moneyEnd.text = newMon+" $";
		
		if(wav == 0)
			gui.waveEnd.text = "You have survived 0 waves";
		else if(wav == 1)
			gui.waveEnd.text = "You have survived 1 wave";
		else
			gui.waveEnd.text = "You have survived "+wav+" waves";
		
		if(MyAdsManager.useAds==true)
		{
		    ads.ShowFullScreen(MyAdsManager.SceneType.singleplayer);
			
		}
		
	}
	
	public void Pause()
	{
		
		if(MyAdsManager.useAds==true)
		{
		    ads.ShowGoogleBanner();
			
		}
		// A very small scale rather than zero, so scaled-time code still advances slowly. Resume
		// and Suicide set it back to 1.
		Time.timeScale = 0.01f;
		gui.gameUI.SetActive(false);
		gui.pauseUI.SetActive(true);
	}
	
	public void Resume()
	{
		if(MyAdsManager.useAds==true)
		{
		    ads.HideGoogleBanner();
			
		}

		Time.timeScale = 1;
		gui.gameUI.SetActive(true);
		gui.pauseUI.SetActive(false);
	}
	
	public void Suicide()
	{
		Time.timeScale = 1;
		gui.gameUI.SetActive(false);
		gui.pauseUI.SetActive(false);
		
		GameObject.FindGameObjectWithTag("Player").GetComponent<SinglePlayerDamage>().DestroyOurPlayer();
	}
	
	public void Replay()
	{
		if(MyAdsManager.useAds==true)
		{
		    ads.HideGoogleBanner();
			
		}

		
		gui.loadingUI.SetActive(true);
		
		//Just reload it
		StartCoroutine(LoadScene(Application.loadedLevelName));
	}
	
	public void Menu()
	{
		gui.loadingUI.SetActive(true);
		
		StartCoroutine(LoadScene("ZombieMenu"));
	}
	
	IEnumerator LoadScene(string scene)
	{
		// WaitForSeconds counts scaled time, so the delay grows if the time scale is below 1.
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(scene);
	}
	
	//Timer between waves.. 30 seconds
	IEnumerator Timer()
	{
		gui.mainObj.SetActive(false);
		gui.shopButton.SetActive(true);
		if(MyAdsManager.useAds==true)
		{
		    ads.ShowGoogleBanner();
			
		}

		
		gui.timer.gameObject.SetActive(true);
		
		// Counts down from 30 to 1 once per second. Single digits get a leading zero, so 9 shows
		// as "00:09".
		int i = 30;
		
		while(i>0)
		{
			if(i>9)
				gui.timer.text = "00:"+i;
			else
				gui.timer.text = "00:0"+i;
			yield return new WaitForSeconds(1);
			i--;
		}
		
		// Checked after the countdown, so a player who died during the break does not get a new
		// wave. The shop panel is closed before spawning.
		if(isAlive)
		{
			gui.shopButton.SetActive(false);
			if(MyAdsManager.useAds==true)
			{
				ads.HideGoogleBanner();
				
			}

			shop.ui.shop.gameObject.SetActive(false);
			shop.ui.game.gameObject.SetActive(true);
			SpawnWave();
		}
	}
	
	
	
	IEnumerator Spawner()
	{
		while(true)
		{
			// One tick per second. A tick spawns at most one zombie of each kind, and the cap is
			// checked only once before all three. With legalNumber 10 and numberOnScene 9, the
			// scene can reach 12.
			yield return new WaitForSeconds(1);
			
			if(canSpawn)
			{
			if(numberOnScene < legalNumber)
			{
				if(walkerCount>0)
					{
						walkerCount--;
						SpawnEnemy(ZombieType.walker);
					}
			
					if(runnerCount>0)
					{
						runnerCount--;
						SpawnEnemy(ZombieType.runner);
					}
					//Be aware of heavies, because if the spawner has err at start it can 
					// mess up the game.
					if(heavyCount>0)
					{
						heavyCount--;
						SpawnEnemy(ZombieType.heavy);
					}
			}
			
			// Inside the canSpawn block and clears canSpawn, so Timer starts once per wave until
			// SpawnWave sets the flag again.
			if(remainingZombies <= 0)
			{
				//Spawn in new wave!
				canSpawn = false;
				StartCoroutine(Timer());
			}
			
			
			}
			// Updated on every tick, including between waves.
			gui.remaining.text = remainingZombies+"";
		}
	}
	
	/// <summary>
	/// Per-kind counts still to spawn this wave. CountNextWave sets them and Spawner decrements
	/// them.
	/// </summary>
	int walkerCount;
	int runnerCount;
	int heavyCount;
	
	/// <summary>
	/// Set to the wave total by CountNextWave. Spawner ends the wave when it is zero or below.
	/// </summary>
	public int remainingZombies;
	
	public int headshots;
	/// <summary>
	/// Incremented for each zombie created in SpawnEnemy.
	/// </summary>
	public int numberOnScene;
	bool canSpawn;
	public int totalKilled;
	
	void CountNextWave()
	{
		//WAVE DESIGN
 			
 			walkerCount = 5 + waveNumber*3;
 			if(waveNumber >2)
 			{
 				runnerCount = 3+(waveNumber-1)*2;
 			}
 			else runnerCount = 0;
 			
 			if(waveNumber > 5)
				heavyCount = 3+(waveNumber-2)*2;
			else
				heavyCount = 0;
		
		
		remainingZombies = walkerCount + runnerCount + heavyCount;
		
	}
	
	/// <summary>
	/// Picks a random enabled spawnpoint, since Random.Range with ints excludes the upper bound. It
	/// needs at least one enabled spawnpoint: with none, legal is empty and indexing it throws.
	/// </summary>
	Vector3 GetLegitSpawnpoint()
	{
		 System.Collections.Generic.List<Transform> legal = new System.Collections.Generic.List<Transform>();
		
		for(int i = 0;i<allSpawnpoints.Count;i++)
		{
			if(allSpawnpoints[i].isEnabled)
				legal.Add(allSpawnpoints[i].transform);
		}
		
		
		//NOW WE GOT IT.
		int position = Random.Range(0,legal.Count);
		Vector2 ss = Random.insideUnitCircle;
		
		
		return legal[position].position;
		
	}
	
	public enum ZombieType {walker, runner, heavy}
	
	void SpawnEnemy(ZombieType type)
	{
		// Every kind comes from the same prefab. Kind, body, speed, health, bounty and damage are
		// all set before SetupZombie.
		GameObject ob =  Instantiate(prefab,GetLegitSpawnpoint(),transform.rotation) as GameObject;
		ZombieAI z = ob.GetComponent<ZombieAI>();
		
		if(type==ZombieType.heavy)
		{
			z.bodyType = ZombieAI.BodyType.heavy;
			
			//40% chance to be runner... 60 walker..
			if(Random.value >= 0.6f)
			{
				z.type = ZombieAI.ZombieType.runner;
				z.zombieSpeed.runningSpeed = runner.speed;
			}
			else
			{
				z.type = ZombieAI.ZombieType.walker;
				z.zombieSpeed.walkingSpeed = heavy.speed;			
			}
			
		
			z.health.hp = heavy.health;
			z.health.bounty = heavy.bounty;
			z.attack.damage = heavy.damage;
		}
		else if(type != ZombieType.heavy)
		{
			// The int Range excludes 2, so the result is 0 or 1 and the body is simple or woman
			// with equal odds.
			int body = Random.Range(0,2);
			
			switch(body)
			{
			case 0:
				z.bodyType = ZombieAI.BodyType.simple; break;
			case 1:
				z.bodyType = ZombieAI.BodyType.woman; break;
			
			}
			
			
			if(type == ZombieType.runner)
			{
				z.type = ZombieAI.ZombieType.runner;
				z.zombieSpeed.runningSpeed = runner.speed;
				
				z.health.hp = runner.health;
				z.health.bounty = runner.bounty;
				z.attack.damage = runner.damage;
			}
			else if(type == ZombieType.walker)
			{
				z.type = ZombieAI.ZombieType.walker;
				z.zombieSpeed.walkingSpeed = walker.speed;
				
				z.health.hp = walker.health;
				z.health.bounty = walker.bounty;
				z.attack.damage = walker.damage;
			}
		}
		// The shop link is set before SetupZombie, after all stats are in place.
		z.health.shop = shop;
		z.SetupZombie();			
		numberOnScene++;
	}
}
