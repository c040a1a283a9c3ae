/*
 * Holds tuning values for creep and tower strength and computes that strength with simple
 * formulas. Creep power is health times speed times slowdown, and tower power is damage times
 * attack interval times view radius. Experience and strengthening values divide these by a factor.
 * PowerOfTheWave scales each creep's health by the current wave, read from PlayerPrefs, before
 * summing creep power. GetMoney grants 1000 experience and 1000 nanometal by sending two
 * SetBalance messages to the object named Player.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Source.Scripts.HelpTools;

namespace Assets.Source.Scripts.Balance
{
   public class Balance  : MonoBehaviour
    {
		/// <summary>
		/// Divisor in ExperienceForCreep; under float division a zero yields infinity, or NaN for
		/// zero power, rather than an exception.
		/// </summary>
		public float CreepFactor;
		/// <summary>
		/// Divisor in ExperienceForTower.
		/// </summary>
		public float TowerFactor;
		/// <summary>
		/// Divisor in StrengtheningTower.
		/// </summary>
		public float StrengtheningFactor;
		public float PowerRange;
		public float ExperianceForWave;
		public float ExpForBoss;
		/// <summary>
		/// Percent added per wave in PowerUp, which PowerOfTheWave applies to creep health.
		/// </summary>
		public float UpHpCreepEveryWave;
		public int StartPower;

		public bool ShowBalanceTable;

		private static Dictionary<string, int> _spawnCreep;
		private static Dictionary<string, int> _buildTower;

		/// <summary>
		/// Example: hp 100, speed 2 and slowdown 1 give 200.
		/// </summary>
		public float PowerCreep(float hp, float speed, float slowdown)
		{
			return speed * slowdown * hp;
		}

		/// <summary>
		/// PowerOfTheWave passes BaseTower.attackInterval as speedAttack; damage 10, interval 0.5
		/// and radius 4 give 20.
		/// </summary>
		private float PowerTower(float damage, float speedAttack, float attackArea)
		{
			return damage * speedAttack * attackArea;
        }

		private float ExperienceForCreep(float powerCreep, float creepFactor)
		{
			return powerCreep / creepFactor;
			
		}

		private float ExperienceForTower(float powerTower, float towerFactor)
		{
			return powerTower / towerFactor;
		}

		private float StrengtheningTower(float powerTower, float strengtheningFactor)
		{
			return powerTower / strengtheningFactor;
		}

		private float PowerOfTheWave(List<GameObject> creeps)
		{
            float totalPowerOfTheWave = 0;
            float tempPowerOfTheWave = 0;

            int DemonCreepCount = 0;
            int FatmanCreepCount = 0;
            int BesCreepCount = 0;
			int HarpyCreepCount = 0;
			int BossCreepCount = 0;

			float DemonCreepPower = 0;
			float BesCreepPower = 0;
			float FatmanCreepPower = 0;
			float HarpyCreepPower = 0;
			float BossCreepPower = 0;

			int GunTowerCount = 0;
			int GrenadeTowerCount = 0;
			int OilTowerCount = 0;
			int PortalTowerCount = 0;
			int PVOTowerCount = 0;
			int RocketTowerCount = 0;
			int SeismicTowerCount = 0;
			int StructureCount = 0;

			float GunTowerPower = 0;
			float GrenadeTowerPower = 0;
			float OilTowerPower = 0;
			float PortalTowerPower = 0;
			float PVOTowerPower = 0;
			float RocketTowerPower = 0;
			float SeismicTowerPower = 0;
			float StructurePower = 0;

            foreach (GameObject item in creeps)
            {
                // The wave comes from the "WaveNumber" key, which reads 0 when absent. Example:
                // health 100, wave 12 and UpHpCreepEveryWave 5 give 110.25, and times moveSpeed 2
                // that is 220.5. An object without BaseMonster throws a NullReferenceException
                // here.
                float tempPowerCreep = PowerCreep(PowerUp(item.GetComponent<BaseMonster>().health,
                                                  PlayerPrefs.GetInt("WaveNumber"), UpHpCreepEveryWave),
                                                  item.GetComponent<BaseMonster>().moveSpeed, 1);
				totalPowerOfTheWave = totalPowerOfTheWave + tempPowerCreep;

				// Names must match exactly. Each known type is counted and keeps the power of its
				// first instance with nonzero power, while unmatched names still add to the total.
				switch(item.name)
				{

					case "Demon":
						{
							DemonCreepCount += 1;
							if (DemonCreepPower == 0)
							{
								DemonCreepPower = tempPowerCreep;
						    }
							break;

						}
					case "Bes":
						{
							BesCreepCount += 1;
							if (BesCreepPower == 0)
							{
								BesCreepPower = tempPowerCreep;
							}
							break;
						}
					case "Harpy":
						{
							HarpyCreepCount += 1;
							if (HarpyCreepPower == 0)
							{
								HarpyCreepPower = tempPowerCreep;
							}
							break;
						}
						
					case "Boss":
						{
							BossCreepCount += 1;
							if (BossCreepPower == 0)
							{
								BossCreepPower = tempPowerCreep;
							}
							break;
					}
						
					case "Fatman":
						{
							FatmanCreepCount += 1;
							if (FatmanCreepPower == 0)
							{
								FatmanCreepPower = tempPowerCreep;
							}
							break;
						}


				}

			}
			

			// Towers are read from TowersStore.Towers, and their power is summed into
			// tempPowerOfTheWave, separately from the creep total.
			foreach (GameObject item in TowersStore.Towers)
			{

				float tempTowerPower = PowerTower(item.GetComponent<BaseTower>().attackPower,
												   item.GetComponent<BaseTower>().attackInterval,
												   item.GetComponent<BaseTower>().viewRadius);
				tempPowerOfTheWave = tempPowerOfTheWave + tempTowerPower;

				switch(item.name) {

					// Instantiated objects carry the "(Clone)" suffix that Unity appends, so plain
					// prefab names would not match.
					case "GunTower(Clone)":
						{
							GunTowerCount += 1;
							if (GunTowerPower == 0)
							{
								GunTowerPower = tempTowerPower;
							}
							break;

						}
					case "GrenadeTower(Clone)":
						{
							GrenadeTowerCount += 1;
							if(GrenadeTowerPower == 0)
							{
								GrenadeTowerPower = tempTowerPower;
							}
							break;
						}
					case "OilTower(Clone)":
						{
							OilTowerCount += 1;
							if(OilTowerPower == 0)
							{
								OilTowerPower = tempTowerPower;
							}
							break;
						}
					case "PortalTower(Clone)":
						{
							PortalTowerCount += 1;
							if(PortalTowerPower == 0)
							{
								PortalTowerPower = tempTowerPower;
							}
							break;
						}
					case "PVOTower(Clone)":
						{
							PVOTowerCount += 1;
							if(PVOTowerPower == 0)
							{
								PVOTowerPower = tempTowerPower;
							}
							break;
						}
					case "RocketTower(Clone)":
						{
							RocketTowerCount += 1;
							if(RocketTowerPower == 0)
							{
								RocketTowerPower = tempTowerPower;
							}
							break;
						}
					case "SeismicTower(Clone)":
						{
							SeismicTowerCount += 1;
							if (SeismicTowerPower == 0)
							{
								SeismicTowerPower = tempTowerPower;
							}
							break;
						}
					case "Structure(Clone)":
						{
							StructureCount += 1;
							if (StructurePower == 0)
							{
								StructurePower = tempTowerPower;
							}
							break;
						}
				}
					
			}

            // The result is the summed creep power.
            return totalPowerOfTheWave;
		}


		private void SetTowerPrices()
		{

			// Logs the name of the GunTower prefab loaded from Resources.
			Debug.Log(Resources.Load("GunTower", typeof(GameObject)).name);
		}

		private float PowerOfTheTowers()
		{
			return 0;
		}

		public void GetMoney()
		{
			// GameObject.Find returns null when no object is named Player, which makes this line
			// throw; DontRequireReceiver only suppresses the error for a missing SetBalance
			// handler.
			GameObject.Find("Player").SendMessage("SetBalance",
												  new Message(gameObject, new Sum(1000, Currency.Experience)),
												  SendMessageOptions.DontRequireReceiver);

			GameObject.Find("Player").SendMessage("SetBalance",
												  new Message(gameObject, new Sum(1000, Currency.Nanometal)),
												  SendMessageOptions.DontRequireReceiver);
        }


		void Start()
		{
           
		}

		/// <summary>
		/// Compounds percentUp percent per wave, counted from wave 10. With startVal 100, wave
		/// 12 and 5 the result is 100 * 1.05^2 = 110.25. Waves below 10 shrink the value.
		/// </summary>
		public float PowerUp(float startVal, int wave, float percentUp)
		{
			return startVal * Mathf.Pow(1f + percentUp / 100f, wave - 10);
		}



		
	}
}
