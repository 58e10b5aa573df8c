/*
 * Keeps pools of pre-made enemies, power-up scrolls, floating damage labels and lightning effects,
 * so gameplay reuses objects instead of creating and destroying them. Start loads each prefab from
 * Resources and fills parallel lists: an object list and a same-length in-use flag list for each
 * kind. Each borrow method hands out the first free slot, moves it to the requested position and
 * marks it used. returnObjectToPool later parks the object at poolPos and clears its flag after a
 * delay. Enemy pools grow ahead of demand, while the lightning pool marks a lent object by nulling
 * its slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PoolHandler : MonoBehaviour
{
    /// <summary>
    /// Cached in Start; borrowZombieGroup reads its spawn coordinate arrays.
    /// </summary>
    private GameController gameCtrlScript;

    // zombie normal prefab folder lication
    string filePath_zombie1 = "Prefabs/zombie1_enemy";
    string filePath_zombie2 = "Prefabs/zombie2_enemy";
    string filePath_zombie3 = "Prefabs/zombie3_enemy";
    /// <summary>
    /// Holds the three normal-zombie prefab variants; each pooled normal zombie is cloned from one
    /// of them picked at random.
    /// </summary>
    List<GameObject> prefabZombieNormalList = new List<GameObject>();

    // prefab for others enemy, jutsu scroll
    GameObject prefabZombieFat;
    string filePath_zombie_fat = "Prefabs/zombie_fat_enemy";
    GameObject prefabZombieBurrow;
    string filePath_zombie_burrow = "Prefabs/zombie_burrow_enemy";
    GameObject prefabZombieGroup;
    GameObject prefabJutsuScroll;
    string filePath_jutsuScroll = "Prefabs/jutsuScrollObj";
    GameObject prefabDamageObj;
    string filePath_damageObj = "Prefabs/DamageObj";
    string filePath_lightningStrike = "Prefabs/LightningStrike";

    // decide how many object for each type to create
    public int NUM_OF_ZOMBIE1 = 8;
    /// <summary>
    /// These public counts set the starting pool sizes. The normal, fat, burrow and damage counts
    /// grow when their pools expand and serve as loop bounds, so each must stay equal to its list's
    /// length.
    /// </summary>
    public int NUM_OF_ZOMBIE_FAT = 3;
    public int NUM_OF_ZOMBIE_BURROW = 3;
    public int NUM_OF_JUTSUSCROLL = 5;
    public int NUM_OF_DAMAGE_OBJ = 7;
    /// <summary>
    /// Group size; borrowZombieGroup fills this many slots, the last one with a fat zombie.
    /// </summary>
    public int NUM_OF_ZOMBIES_IN_GROUP = 6;
    public int NUM_OF_LIGHTNINGS = 5;

    // default object pool location
    public Vector3 poolPos = new Vector3(-10f, -15f, 0f);

    /// <summary>
    /// Each object list is paired with a bool list of the same length; flag i says whether object i
    /// is currently lent out.
    /// </summary>
    List<GameObject>    zombie1ObjList = new List<GameObject>();
    List<bool>          zombie1ObjInUse = new List<bool>();

    List<GameObject>    zombieFatObjList = new List<GameObject>();
    List<bool>          zombieFatObjInUse = new List<bool>();

    List<GameObject>    zombieBurrowObjList = new List<GameObject>();
    List<bool>          zombieBurrowObjInUse = new List<bool>();

    List<GameObject> zombieGroupObjList = new List<GameObject>();
    List<bool> zombieGroupObjInUse = new List<bool>();

    List<GameObject> jutsuScrollObjList = new List<GameObject>();
    List<bool> jutsuScrollObjInUse = new List<bool>();

    List<GameObject>  damageObjList = new List<GameObject>();
    List<bool>        damageObjInUse = new List<bool>();

    /// <summary>
    /// Lightning has no flag list: a null slot means that object is lent out, and a return refills
    /// the first null slot.
    /// </summary>
    List<GameObject>  lightningObjList = new List<GameObject>();
    List<bool> lightningObjInUse = new List<bool>();

    // Use this for initialization
    void Start()
    {
        // Start must run before any borrow or return call, since every pool list is empty until
        // then.
        gameCtrlScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

        // create damage effect obj
        prefabDamageObj = Resources.Load(filePath_damageObj, typeof(GameObject)) as GameObject;
        for (var i = 0; i < NUM_OF_DAMAGE_OBJ; i++)
        {
            GameObject newObj = Instantiate(prefabDamageObj) as GameObject;
            // Damage labels are UI elements, so they are parented to the Canvas, and their scale
            // is reset to 1 after reparenting.
            newObj.transform.SetParent(GameObject.Find("Canvas").transform);
            newObj.transform.localScale = new Vector3(1, 1, 1);
            newObj.transform.position = poolPos;
            damageObjList.Add(newObj);
            damageObjInUse.Add(false);
        }

        GameObject tmpPrefabZombieNormal1 = Resources.Load(filePath_zombie1, typeof(GameObject)) as GameObject;
        GameObject tmpPrefabZombieNormal2 = Resources.Load(filePath_zombie2, typeof(GameObject)) as GameObject;
        GameObject tmpPrefabZombieNormal3 = Resources.Load(filePath_zombie3, typeof(GameObject)) as GameObject;
        prefabZombieNormalList.Add(tmpPrefabZombieNormal1);
        prefabZombieNormalList.Add(tmpPrefabZombieNormal2);
        prefabZombieNormalList.Add(tmpPrefabZombieNormal3);

        // create ZombieNormal obj
        for (var i = 0; i < NUM_OF_ZOMBIE1; i++)
        {
            // Int Range excludes the upper bound, so with three prefabs rndIdx is 0, 1 or 2.
            int rndIdx = UnityEngine.Random.Range(0, prefabZombieNormalList.Count);
            GameObject newObj = Instantiate(prefabZombieNormalList[rndIdx]) as GameObject;
            zombie1ObjList.Add(newObj);
            zombie1ObjInUse.Add(false);
        }


        // create ZombieFat obj
        prefabZombieFat = Resources.Load(filePath_zombie_fat, typeof(GameObject)) as GameObject;
        for (var i = 0; i < NUM_OF_ZOMBIE_FAT; i++)
        {
            GameObject newObj = Instantiate(prefabZombieFat) as GameObject;
            zombieFatObjList.Add(newObj);
            zombieFatObjInUse.Add(false);
        }

        // create ZombieBurrowed obj
        prefabZombieBurrow = Resources.Load(filePath_zombie_burrow, typeof(GameObject)) as GameObject;
        for (var i = 0; i < NUM_OF_ZOMBIE_BURROW; i++)
        {
            GameObject newObj = Instantiate(prefabZombieBurrow) as GameObject;
            zombieBurrowObjList.Add(newObj);
            zombieBurrowObjInUse.Add(false);
        }

        // create JutsuScroll obj
        prefabJutsuScroll = Resources.Load(filePath_jutsuScroll, typeof(GameObject)) as GameObject;
        for (var i = 0; i < NUM_OF_JUTSUSCROLL; i++)
        {
            GameObject newObj = Instantiate(prefabJutsuScroll) as GameObject;
            jutsuScrollObjList.Add(newObj);
            jutsuScrollObjInUse.Add(false);
        }

        // create LightningStrike obj
        GameObject prefabLighting = Resources.Load(filePath_lightningStrike, typeof(GameObject)) as GameObject;
        // Lightning objects are added without flags, and a non-null slot means available, so all
        // of them start ready to lend.
        for (var i = 0; i < NUM_OF_LIGHTNINGS; i++)
        {
            GameObject newObj = Instantiate(prefabLighting) as GameObject;
            lightningObjList.Add(newObj);
        }
    }

    public GameObject borrowDamageObj(String charDisplay, Vector3 spawnPos)
    {
        // Scans the current slot count. If every label is in use, one more is instantiated, set up
        // like the copies made in Start, marked in use, and the count is raised.
        for (var i = 0; i < NUM_OF_DAMAGE_OBJ; i++)
        {
            if (!damageObjInUse[i])
            {
                damageObjInUse[i] = true;
                damageObjList[i].transform.position = spawnPos;
                damageObjList[i].GetComponentInChildren<Animator>().SetTrigger("damage_point_anim");
                damageObjList[i].GetComponentInChildren<Text>().text = charDisplay;

                return damageObjList[i];
            }
        }

        Debug.LogWarning("New damage obj " + prefabDamageObj + " was generated");
        damageObjList.Add(Instantiate(prefabDamageObj) as GameObject);
        damageObjInUse.Add(true);

        // NUM_OF_DAMAGE_OBJ still holds the old count here, which is the index of the element just
        // added. For example, with 7 labels the new one sits at index 7, and the count then
        // becomes 8.
        damageObjList[NUM_OF_DAMAGE_OBJ].transform.SetParent(GameObject.Find("Canvas").transform);
        damageObjList[NUM_OF_DAMAGE_OBJ].transform.localScale = new Vector3(1, 1, 1);
        damageObjList[NUM_OF_DAMAGE_OBJ].transform.position = spawnPos;
        damageObjList[NUM_OF_DAMAGE_OBJ].GetComponentInChildren<Text>().text = charDisplay;
        damageObjList[NUM_OF_DAMAGE_OBJ].GetComponentInChildren<Animator>().SetTrigger("damage_point_anim");
        NUM_OF_DAMAGE_OBJ++;

        return damageObjList[damageObjList.Count - 1];
    }

    // borrow number of powerup scroll
    public GameObject borrowJutsuScroll(Vector3 spawnPos)
    {
        // Unlike the enemy pools, the scroll pool never grows: once every slot is taken, the
        // caller gets null.
        for (var i = 0; i < NUM_OF_JUTSUSCROLL; i++)
        {
            if (!jutsuScrollObjInUse[i])
            {
                jutsuScrollObjList[i].GetComponentInChildren<JutsuScroll>().poolIndexLoc = i; // store its index position for returning to pool
                jutsuScrollObjList[i].transform.position = spawnPos;
                jutsuScrollObjInUse[i] = true;

                return jutsuScrollObjList[i];
            }
        }

        Debug.LogWarning("All prefab " + prefabJutsuScroll + " are used");
        return null;
    }

    public GameObject borrowLightningStrike(Vector3 spawnPos)
    {
        // Takes the first non-null entry and nulls its slot, so the same object cannot be lent
        // twice before it is returned.
        for (var i = 0; i < lightningObjList.Count; i++)
        {
            if (lightningObjList[i] != null)
            {
                GameObject retObj = lightningObjList[i];
                lightningObjList[i] = null;

                retObj.transform.position = spawnPos;

                // Setting the trigger replays the strike animation each time a pooled object is
                // reused.
                retObj.GetComponent<Animator>().SetTrigger("lightning_strike");

                return retObj;
            }
        }

        Debug.LogWarning("All prefab lightningStrike are used, generating new one");

        GameObject prefabLighting = Resources.Load(filePath_lightningStrike, typeof(GameObject)) as GameObject;
        // When no entry is free, a new object is appended and its slot is nulled at once. The pool
        // thus grows by one lent-out entry that a later return can fill.
        lightningObjList.Add(Instantiate(prefabLighting) as GameObject);
        GameObject ret = lightningObjList[lightningObjList.Count - 1];
        lightningObjList[lightningObjList.Count - 1] = null;

        ret.transform.position = spawnPos;
        ret.GetComponent<Animator>().SetTrigger("lightning_strike");

        return ret;
    }

    public GameObject borrowZombie1(Vector3 spawnPos)
    {
        for (var i = 0; i < NUM_OF_ZOMBIE1; i++)
        {
            if (!zombie1ObjInUse[i])
            {
                zombie1ObjList[i].GetComponent<ZombieNormal>().poolIndexLoc = i; // store its index position for returning to pool
                zombie1ObjList[i].transform.position = spawnPos;
                zombie1ObjInUse[i] = true;

                // Grows the pool when the slot handed out is within five of the end, keeping
                // spares ahead of demand. For example, with 8 slots, taking slot 3 gives 3 + 5 = 8
                // ≥ 8, so a ninth is created. New slots are appended, so the index just stored
                // stays valid.
                if (i + 5 >= NUM_OF_ZOMBIE1) { generateMoreZombie(); }

                return zombie1ObjList[i];
            }
        }

        // Reached only when every slot is in use; callers must handle null.
        Debug.LogWarning("Out of Zombie Normal in pool");

        return null;

    }

    public GameObject borrowZombieBurrow(Vector3 spawnPos)
    {
        for (var i = 0; i < NUM_OF_ZOMBIE_BURROW; i++)
        {
            if (!zombieBurrowObjInUse[i])
            {

                zombieBurrowObjList[i].GetComponent<ZombieBurrowed>().poolIndexLoc = i; // store its index position for returning to pool
                zombieBurrowObjList[i].transform.position = spawnPos;
                zombieBurrowObjInUse[i] = true;

                // Same look-ahead growth with a margin of two: with 3 slots, borrowing slot 1
                // gives 1 + 2 ≥ 3, which adds a fourth.
                if (i + 2 >= NUM_OF_ZOMBIE_BURROW) { generateMoreBurrowedZombie(); }

                return zombieBurrowObjList[i];
            }
        }

        Debug.LogWarning("Out of ZombieBurrow " + prefabZombieBurrow + " obj in pool");

        return null;
    }

    public GameObject borrowZombieFat(Vector3 spawnPos)
    {
        for (var i = 0; i < NUM_OF_ZOMBIE_FAT; i++)
        {
            if (!zombieFatObjInUse[i])
            {
                zombieFatObjList[i].GetComponent<ZombieFat>().poolIndexLoc = i; // store its index position for returning to pool
                zombieFatObjList[i].transform.position = spawnPos;
                zombieFatObjInUse[i] = true;

                if (i + 2 >= NUM_OF_ZOMBIE_FAT) { generateMoreFatZombie(); }

                return zombieFatObjList[i];
            }
        }

        Debug.LogWarning("Out of ZombieFat " + prefabZombieFat + " obj in pool");
  
        return null;
    }

    /// <summary>
    /// Returns NUM_OF_ZOMBIES_IN_GROUP entries; any entry is null if its pool had no free slot.
    /// </summary>
    public GameObject[] borrowZombieGroup(Boolean spawnTop=true)
    {
        GameObject[] borrowedZombies = new GameObject[NUM_OF_ZOMBIES_IN_GROUP];

        Vector3[] spawnPosList = new Vector3[NUM_OF_ZOMBIES_IN_GROUP];

        // From the top, zombie i uses spawn row i. Otherwise rows are offset by three, so with six
        // zombies rows 3 to 8 are read, and the GameController y and z arrays need at least nine
        // entries.
        if (spawnTop)
        {
            for (int i = 0; i < NUM_OF_ZOMBIES_IN_GROUP; i++)
            {
                // The x coordinate adds a random whole offset from 0 to 6, so group members are
                // staggered horizontally.
                spawnPosList[i] = new Vector3(
                gameCtrlScript.enemySpawnLoc_x + UnityEngine.Random.Range(0, 7),
                gameCtrlScript.enemySpawnLoc_y[i],
                gameCtrlScript.enemySpawnLoc_z[i]);
                
            }
        }
        else
        {
            int num = 3;
            for (int i = 0; i < NUM_OF_ZOMBIES_IN_GROUP; i++)
            {
                spawnPosList[i] = new Vector3(
                gameCtrlScript.enemySpawnLoc_x + UnityEngine.Random.Range(0, 7),
                gameCtrlScript.enemySpawnLoc_y[i+num],
                gameCtrlScript.enemySpawnLoc_z[i+num]);
            }
        }

        // 5 zombie normal
        for(int i = 0; i < borrowedZombies.Length - 1; i++)
        {
            // Each call can trigger pool growth, and a null result is stored as it is.
            borrowedZombies[i] = borrowZombie1(spawnPosList[i]);
        }

        // 1 zombie fat
        borrowedZombies[borrowedZombies.Length - 1] = borrowZombieFat(spawnPosList[borrowedZombies.Length - 1]);

        return borrowedZombies;
    }

    /// <summary>
    /// Appends one random-variant zombie, stores its index and parks it at poolPos. The new element
    /// is read at NUM_OF_ZOMBIE1, the old count, before the increment, so the count and list length
    /// stay equal.
    /// </summary>
    public void generateMoreZombie()
    {
        Debug.LogWarning("New ZombieNormal was generated");
        int rndIdx = UnityEngine.Random.Range(0, prefabZombieNormalList.Count);
        zombie1ObjList.Add(Instantiate(prefabZombieNormalList[rndIdx]) as GameObject);
        zombie1ObjInUse.Add(false);

        zombie1ObjList[NUM_OF_ZOMBIE1].GetComponent<ZombieNormal>().poolIndexLoc = NUM_OF_ZOMBIE1; // store its index position for returning to pool
        zombie1ObjList[NUM_OF_ZOMBIE1].transform.position = poolPos;
        NUM_OF_ZOMBIE1++;
    }

    /// <summary>
    /// Same append-then-increment pattern as generateMoreZombie, for fat zombies.
    /// </summary>
    public void generateMoreFatZombie()
    {
        Debug.LogWarning("New ZombieFat " + prefabZombieFat + " was generated");
        zombieFatObjList.Add(Instantiate(prefabZombieFat) as GameObject);
        zombieFatObjInUse.Add(false);

        zombieFatObjList[NUM_OF_ZOMBIE_FAT].GetComponent<ZombieFat>().poolIndexLoc = NUM_OF_ZOMBIE_FAT; // store its index position for returning to pool
        zombieFatObjList[NUM_OF_ZOMBIE_FAT].transform.position = poolPos;
        NUM_OF_ZOMBIE_FAT++;
    }

    public void generateMoreBurrowedZombie()
    {
        Debug.LogWarning("New ZombieBurrow " + prefabZombieBurrow + " was generated");
        zombieBurrowObjList.Add(Instantiate(prefabZombieBurrow) as GameObject);
        zombieBurrowObjInUse.Add(false);

        zombieBurrowObjList[NUM_OF_ZOMBIE_BURROW].GetComponent<ZombieBurrowed>().poolIndexLoc = NUM_OF_ZOMBIE_BURROW; // store its index position for returning to pool
        zombieBurrowObjList[NUM_OF_ZOMBIE_BURROW].transform.position = poolPos;
        NUM_OF_ZOMBIE_BURROW++;
    }

    /// <summary>
    /// After the delay, parks the object at poolPos and chooses its pool by a substring of its
    /// name, so the name checks must not overlap. Until then, the object keeps its position and its
    /// in-use flag.
    /// </summary>
    IEnumerator returnObjectToPoolHandler(GameObject returnedObj, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        returnedObj.transform.position = poolPos;

        // pool for damage obj
        if (returnedObj.name.Contains("DamageObj"))
        {
            for (var i = 0; i < NUM_OF_DAMAGE_OBJ; i++)
            {

                // Damage labels store no index, so the slot is found by reference among those in
                // use. An object that is not found leaves every flag unchanged.
                if (damageObjInUse[i] && damageObjList[i] == returnedObj)
                {
                    damageObjList[i] = returnedObj;
                    damageObjInUse[i] = false;
                    break;

                }
            }
        }

        // activate inherent disable state after drop/sliding and reset for position
        // pool for zombieNormal
        else if (returnedObj.name.Contains("zombie1") || returnedObj.name.Contains("zombie2") || returnedObj.name.Contains("zombie3"))
        {
            ZombieNormal zombieScript = returnedObj.GetComponent<ZombieNormal>();
            // Enemies and scrolls are disabled through their own setDisabledState, then freed at
            // the slot saved in poolIndexLoc when they were borrowed.
            zombieScript.setDisabledState();

            zombie1ObjList[zombieScript.poolIndexLoc] = returnedObj;
            zombie1ObjInUse[zombieScript.poolIndexLoc] = false;
        }

        // pool for zombieBurrowed
        else if (returnedObj.name.Contains("zombie_burrow"))
        {
            ZombieBurrowed zombieScript = returnedObj.GetComponent<ZombieBurrowed>();
            zombieScript.setDisabledState();

            zombieBurrowObjList[zombieScript.poolIndexLoc] = returnedObj;
            zombieBurrowObjInUse[zombieScript.poolIndexLoc] = false;
        }

        // pool for zombieFat
        else if (returnedObj.name.Contains("zombie_fat"))
        {
            ZombieFat zombieScript = returnedObj.GetComponent<ZombieFat>();
            zombieScript.setDisabledState();

            zombieFatObjList[zombieScript.poolIndexLoc] = returnedObj;
            zombieFatObjInUse[zombieScript.poolIndexLoc] = false;
        }

        // pool for zombieGroup
        else if (returnedObj.name.Contains("zombie_group"))
        {
            ZombieGroup zombieScript = returnedObj.GetComponent<ZombieGroup>();
            zombieScript.setDisabledState();

            zombieGroupObjList[zombieScript.poolIndexLoc] = returnedObj;
            zombieGroupObjInUse[zombieScript.poolIndexLoc] = false;
        }

        // pool for jutsuScroll
        else if (returnedObj.name.ToLower().Contains("jutsuscroll"))
        {
            // Lower-casing lets names built from the jutsuScrollObj prefab match regardless of
            // letter case.
            JutsuScroll jutsuScript = returnedObj.GetComponentInChildren<JutsuScroll>();
            jutsuScript.setDisabledState();

            jutsuScrollObjList[jutsuScript.poolIndexLoc] = returnedObj;
            jutsuScrollObjInUse[jutsuScript.poolIndexLoc] = false;
        }

        // pool for lightningStrike
        else if (returnedObj.name.Contains("LightningStrike"))
        {
            // Refills the first null slot, which need not be the slot the object came from;
            // lightning slots are interchangeable.
            for (var i = 0; i < lightningObjList.Count; i++)
            {

                if (lightningObjList[i] == null)
                {
                    lightningObjList[i] = returnedObj;
                    break;
                }
            }
        }


    }

    /// <summary>
    /// Starts the delayed return as a coroutine on this component, so the object is freed only
    /// after delaySeconds have passed.
    /// </summary>
    public void returnObjectToPool(GameObject returnedObj, float delaySeconds)
    {
        StartCoroutine(returnObjectToPoolHandler(returnedObj, delaySeconds));
    }

    /// <summary>
    /// Lists in-use normal, burrowed and fat zombies, in that order. Scrolls, labels, lightning and
    /// group entries are not included.
    /// </summary>
    public List<GameObject> getActiveEnemies()
    {
        // only return those active enemies
        List<GameObject> results = new List<GameObject>();

        // for zombie normal
        for(int i = 0; i < NUM_OF_ZOMBIE1; i++)
        {
            if (zombie1ObjInUse[i]) { results.Add(zombie1ObjList[i]); }
        }

        // for zombie burrow
        for (int i = 0; i < NUM_OF_ZOMBIE_BURROW; i++)
        {
            if (zombieBurrowObjInUse[i]) { results.Add(zombieBurrowObjList[i]); }
        }

        // for zombie fat
        for (int i = 0; i < NUM_OF_ZOMBIE_FAT; i++)
        {
            if (zombieFatObjInUse[i]) { results.Add(zombieFatObjList[i]); }
        }

        return results;
    }
}
