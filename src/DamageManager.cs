/*
 * Shows floating text on the world canvas. Damage texts for any target appear at once through
 * SendDamage. Player texts are queued by AddPlayerText, and Update releases them one at a time at
 * least half a second apart. Each kind has its own pool: an inactive object is reused, and a new
 * prefab copy parented to the canvas is made only when all pooled objects are active. Every shown
 * object gets its target, text, height offset and color through DamageFollow.SetValues before it
 * is activated.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    [System.Serializable]
    public class Number
    {
        public string text;
        public Color color;
    }
    public GameObject numberPrefab;
    private Transform canvas;
    private List<GameObject> numberPool = new List<GameObject>();
    
    public GameObject damagePrefab;
    private List<GameObject> damagePool = new List<GameObject>();
    
    private Transform player;
    private float playerOffset;
    /// <summary>
    /// Starting above betweenTexts lets the first queued player text go out on the first frame.
    /// </summary>
    private float numberTime = 1;
    private float betweenTexts = 0.5f;
    private List<Number> playerTexts = new List<Number>();

    void Start()
    {
        canvas = GameObject.Find("World Canvas").transform;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Player texts sit at 80% of the capsule height, so a height of 2 gives an offset of 1.6.
        playerOffset = player.GetComponent<CapsuleCollider>().height * 0.8f;
    }

    public void AddPlayerText(string s, Color c)
    {
        Number n = new Number();
        n.text = s;
        n.color = c;
        playerTexts.Add(n);
    }

    void SendPlayerNumber()
    {
        Number n = playerTexts[0];
        GameObject g = GetPooledNumber();
        g.GetComponent<DamageFollow>().SetValues(player, n.text, playerOffset, n.color);
        g.SetActive(true);
        playerTexts.Remove(n);
    }

    GameObject GetPooledNumber()
    {
        for (int i = 0; i < numberPool.Count; i++)
        {
            if (!numberPool[i].activeInHierarchy)
            {
                return numberPool[i];
            }
        }

        GameObject go = Instantiate(numberPrefab) as GameObject;
        go.transform.SetParent(canvas, false);
        numberPool.Add(go);
        return go;

    }

    void Update()
    {
        numberTime += Time.deltaTime;
        if (numberTime > betweenTexts)
        {


            if (playerTexts.Count > 0)
            {
                // The timer resets only when a text is sent, so after a quiet spell the next text
                // shows at once.
                numberTime = 0;
                SendPlayerNumber();
            }
        }
    }

    public void SendDamage(Transform t, string txt, float offset, Color color)
    {
        GameObject g = GetPooledDamage();
        g.GetComponent<DamageFollow>().SetValues(t, txt, offset, color);
        g.SetActive(true);
    }

    GameObject GetPooledDamage()
    {
        for (int i = 0; i < damagePool.Count; i++)
        {
            if (!damagePool[i].activeInHierarchy)
            {
                return damagePool[i];
            }
        }

        GameObject go = Instantiate(damagePrefab) as GameObject;
        go.transform.SetParent(canvas, false);
        damagePool.Add(go);
        return go;

    }
}
