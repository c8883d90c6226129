/*
 * Spawns at most one enemy from m_enemyPrefab as a child placed at this spawner's origin. If the
 * enemy has a TriggerHandler, its onEnter event is wired to the enemy's DetectPlayer.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public GameObject m_enemyPrefab;
	private GameObject m_enemyGo;

	//--------------------------------
	// PUBLIC METHODS
	//--------------------------------

	public void EnemySpawn()
	{
		// Unity's null check is also true for a destroyed object, so a new enemy can spawn once
		// the last one is gone.
		if(m_enemyGo == null)
		{
			m_enemyGo = Instantiate(m_enemyPrefab);

			m_enemyGo.transform.parent = this.transform;
			m_enemyGo.transform.localPosition = Vector3.zero;
			Enemy enemy = m_enemyGo.GetComponent<Enemy>();

			if(m_enemyGo.GetComponent<TriggerHandler>() != null)
			{
				m_enemyGo.GetComponent<TriggerHandler>().onEnter.AddListener(enemy.DetectPlayer);
			}
		}
	}
}
