/*
 * Tracks the scene's creatures and two companions, reacts to deaths, and pools sliders and blood
 * splats. Awake caches sibling managers and the player, reads two Companion-tagged objects, builds
 * each creature's minimap and starts Check once per second. Check keeps a creature active only
 * while it is alive and within 300 units of the player. CreatureDead tells every creature, both
 * companions and the slider enabler about the death. When the player made the kill, it also
 * reports the quest kill, hands out experience, health, hunger and gold scaled from h, and queues
 * texts through DamageManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathManager : MonoBehaviour 
{
	//scripts references
	public Creature[] creatures;
	private QuestManager quester;
	private DamageManager damager;
	private PanelManager paneler;
	
	//details
	private float range = 300;
	private Transform player;
	private Creature[] companions = new Creature[2];

	//pool enabling
	private CreatureHealther[] compHealthers = new CreatureHealther[2];
	private List<GameObject> pool = new List<GameObject>();

	//details
	public GameObject pooledSlider;
	private Transform canvas;
	private SliderEnabler sliderEnabler;
	private PlayerDetails details;

	//player details
 	private Color healthColor = Color.green;
	private Color goldColor = Color.yellow;
	
	//blood splats
	public GameObject splatPrefab;
	private List<GameObject> splats = new List<GameObject>();

	void Awake()
	{
		quester = GetComponent<QuestManager>();
		damager = GetComponent<DamageManager>();
		paneler = GetComponent<PanelManager>();

		canvas = GameObject.Find("World Canvas").transform;
		player = GameObject.FindGameObjectWithTag("Player").transform;
		details  = player.GetComponent<PlayerDetails>();
		sliderEnabler = player.GetComponentInChildren<SliderEnabler>();

		// Delay 0 and interval 1 make Check run right away and then every second.
		InvokeRepeating("Check", 0, 1);

		GameObject[] comps = GameObject.FindGameObjectsWithTag("Companion");
		// Needs at least two Companion-tagged objects, or comps[i] throws.
		for (int i = 0; i < 2; i++)
		{
			companions[i] = comps[i].GetComponent<Creature>();
			compHealthers[i] = comps[i].GetComponent<CreatureHealther>();
		}

		for (int i = 0; i < creatures.Length; i++)
		{
			creatures[i].CreateMinimap();
		}


	}

	void Check()
	{
		for (int i = 0; i < creatures.Length; i++)
		{
			// Creatures with sinkingEnabled keep their current active state.
			if (!creatures[i].sinkingEnabled)
			{
				creatures[i].gameObject.SetActive(Vector3.Distance(creatures[i].transform.position, player.position) < range && creatures[i].alive);
			}
		}

		
	}

	public void CreatureDead(Transform t, bool killedByPlayer, float h)
	{
		for (int i = 0; i < creatures.Length; i++)
		{
			creatures[i].TargetDead(t);
		}
		companions[0].TargetDead(t);
		companions[1].TargetDead(t);

		sliderEnabler.EnemyDead(t);

		if (killedByPlayer)
		{
			quester.KilledEnemy(t.name);
			int p = RandomizeNumber(h/10f);
			details.GetExperience(p);
			p = RandomizeNumber(h/10f);
			// The same roll heals the player and both companions, and the health text shows that
			// amount.
			details.AddRemoveHealth(p);
			compHealthers[0].AddHealth(p);
			compHealthers[1].AddHealth(p);
			damager.AddPlayerText("+" + p + " HEALTH", healthColor);

			p = RandomizeNumber(h/5f);
			details.AddHunger(p);

			p = RandomizeNumber(h/50f);
			paneler.AddGold(p);
			damager.AddPlayerText("+" + p + " GOLD", goldColor);
		}

	}

	/// <summary>
	/// Scales value by a random factor from 0.7 to 1.3, raises it to at least 1, then truncates.
	/// For example, h=100 gives 10 × 0.85 = 8.5, which becomes 8. Gold from h=20 is 0.4 × at most
	/// 1.3 = 0.52, so it is always 1.
	/// </summary>
	int RandomizeNumber(float value)
	{
		value *= Random.Range(0.7f, 1.3f);
		if (value < 1)
		{
			value = 1;
		}
		return (int)value;
	}

	public EnergyBarFollowObject AddSlider()
	{
		GameObject go = GetPooledSlider();
		go.transform.SetParent(canvas, false);
		go.SetActive(true);
		return go.GetComponent<EnergyBarFollowObject>();
	}

	public GameObject GetPooledSlider()
	{
		for (int i = 0; i < pool.Count; i++)
		{
			// Objects tagged Companion are never handed out again, even when inactive.
			if (!pool[i].activeInHierarchy && !pool[i].CompareTag("Companion"))
			{
				return pool[i];
			}
		}

		GameObject go = Instantiate(pooledSlider) as GameObject;
		go.transform.SetParent(canvas, false);
		pool.Add(go);
		return go;

	}

	public void SendBloodSplat(Vector3 pos)
	{
		GameObject go = GetPooledSplat();
		// The splat lands up to one unit away from pos on each axis.
		go.transform.position = pos + GetBloodPosition();
		go.SetActive(true);
	}

	Vector3 GetBloodPosition()
	{
		return new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
	}

	public GameObject GetPooledSplat()
	{
		for (int i = 0; i < splats.Count; i++)
		{
			if (!splats[i].activeInHierarchy)
			{
				return splats[i];
			}
		}

		// Unlike the other pools, splats are not parented to the canvas.
		GameObject go = Instantiate(splatPrefab) as GameObject;
		splats.Add(go);
		return go;

	}
}
