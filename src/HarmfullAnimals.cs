/*
 * Controls one hostile animal through a NavMeshAgent and legacy Animation clips. Each frame Update
 * measures the distance to the player. Between 15 and 50 units the animal chases and plays its cry
 * once; within 15 it stops and attacks; otherwise it idles. Get_Hit lowers hit points and starts
 * Die, which spawns a heart prop, hides the animal, sends it home, grants the one-time task 4
 * reward and then starts reGeneration to restore it 10 seconds later. Other code can call
 * afterEaten and GetBackToPosition to reset the animal early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
public class HarmfullAnimals : MonoBehaviour {

    
    PlayerScript p_Script;
    public Transform player;
    NavMeshAgent nav;
    Animation anim;

    public float hitPoints;
    /// <summary>
    /// Copy of hitPoints taken in Awake, used to refill health on respawn.
    /// </summary>
    public float storedPoints;
    public float damage;
    public float MovementSpeed;
    public float HealthForHero;
    //Take damage from hero
    public float takeDamage;
    //For distance and ranges
    public float distance;
    public bool isAttack;
    public Slider enemyHealht;
    /// <summary>
    /// Recorded in Awake; death, being eaten, the B key and GetBackToPosition all move the animal
    /// back here.
    /// </summary>
    public Vector3 starthingPoint;
    public bool inRange;
    public bool isDead;
    /// <summary>
    /// Set when the cry plays, so it sounds once per approach; cleared whenever the animal drops
    /// back to idle.
    /// </summary>
    public  bool soundPlayed;

    public GameObject ObjectOfCollide;

    public GameObject heartProp;

    void Awake()
    {
        inRange=isDead =soundPlayed= false;
         storedPoints = hitPoints;

         //Find NavMesh
        nav = GetComponentInParent<NavMeshAgent>();

         //Find Animation
        anim = GetComponent<Animation>();
        // Both lookups need an object tagged Player; the agent may sit on this object or on a
        // parent.
        p_Script = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();

        //Find Player position
        player = GameObject.FindGameObjectWithTag("Player").transform;
        starthingPoint =transform.position;
        nav.enabled = true;
    }

    // Use this for initialization
    void Start() {
       enemyHealht.gameObject.SetActive(false);

        //Find distance for further actions
       distance = Vector3.Distance(this.transform.position, player.position);
        // Beyond 20 units the agent's speed is zeroed at start; idle plays either way, and Update
        // sets the speed again on its first frame.
        if (distance > 20)
        {
         anim.CrossFade("idle");
		
         nav.speed = 0;
        }
        else
        {
            anim.CrossFade("idle");

        }
        
    }

    // Update is called once per frame
    void Update() {
       // Pressing B teleports the animal to its start point without touching its health or state.
       if(Input.GetKeyDown(KeyCode.B))
       {
           Debug.Log("B");
           this.transform.position = starthingPoint;
       } 

        distance = Vector3.Distance(this.transform.position, player.position);
        // A dead animal skips every band, so it neither moves nor attacks until reGeneration
        // clears isDead.
        if (!isDead)
        {
       // Both ends are exclusive: at exactly 15 the attack band applies, and at 50 the idle branch
       // does.
       if(distance>15 && distance<50 )
        {
           if(!soundPlayed)
            {
               soundPlayed =true;
               
               // The cry is chosen by exact object name; an unlisted name plays nothing but still
               // sets soundPlayed.
               if(this.gameObject.name=="STANDARD_WOLF")
               {
                  AudioScript.instanceOfAudioScript.playMusic(5);
               }
               if(this.gameObject.name=="FOX")
               {
                  AudioScript.instanceOfAudioScript.playMusic(6);
               }
               if(this.gameObject.name=="BEAR")
               {
                  AudioScript.instanceOfAudioScript.playMusic(7);
               }
               if(this.gameObject.name=="RHINOCEROS")
               {
                  AudioScript.instanceOfAudioScript.playMusic(4);
               }
               if(this.gameObject.name=="ELEPHANT")
               {
                  AudioScript.instanceOfAudioScript.playMusic(2);
               }
               if(this.gameObject.name=="GOAT")
               {
                  AudioScript.instanceOfAudioScript.playMusic(8);
               }
               if(this.gameObject.name=="COW" )
               {
                  AudioScript.instanceOfAudioScript.playMusic(10);
               }
               if(this.gameObject.name=="PIG" )
               {
                  AudioScript.instanceOfAudioScript.playMusic(11);
               }
               if(this.gameObject.name=="STAG" )
               {
                  AudioScript.instanceOfAudioScript.playMusic(12);
               }
               if(this.gameObject.name=="ZEBRA" )
               {
                  AudioScript.instanceOfAudioScript.playMusic(13);
               }
               
            }
           // The health bar appears only while the mesh is visible, so an animal waiting to
           // respawn shows none.
           if(gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled)
                         {
                           enemyHealht.gameObject.SetActive(true);
                         }
           
            inRange = false;

			nav.speed = 3.5f;;
			anim.CrossFade("RunOrWalk");
			nav.SetDestination(player.position);
			transform.LookAt(player);

        }
       else
        if(distance<=15&&distance>=0&&StaticVariables.isAlive&&gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled)
        {
            // This band also needs the player alive and the mesh visible; otherwise control falls
            // to the idle branch below.
            enemyHealht.gameObject.SetActive(true);
            inRange=true;
           
			anim.CrossFade("attack");
			nav.speed = 0;
			nav.SetDestination(player.position);
			transform.LookAt(player);
            // isAttack keeps one Attack coroutine at a time; it clears after the clip length, so
            // there is one hit per attack clip.
            if(!isAttack)
            {
                isAttack = true;
                StartCoroutine(Attack());
            }
        }
        else
        {

             
            // Both branches do the same reset; the inner one covers a player within 15 units who
            // is dead, or an animal whose mesh is hidden.
            if(distance>=50)
            {
               
               enemyHealht.gameObject.SetActive( false);
               inRange=false;
            anim.CrossFade("idle");
			nav.speed = 0;
			nav.SetDestination(player.position);
			transform.LookAt(player);
            soundPlayed=false;
            }
            else
            {

            enemyHealht.gameObject.SetActive( false);
            inRange=false;
            anim.CrossFade("idle");
			nav.speed = 0;
			nav.SetDestination(player.position);
			transform.LookAt(player);
            soundPlayed=false;
            }
        }
      }



    }

    //导致死亡
    public void Get_Hit(float val)
    {
        // Damage comes straight off hitPoints, and the slider shows the result even when it drops
        // below zero.
        hitPoints -= val;
        enemyHealht.value = hitPoints;
        if (hitPoints <= 0)
        {
            if(gameObject.activeSelf)
            {

            nav.speed = 0;
            isDead = true;
            inRange = false;
            anim.CrossFade("Death");

            // Started by name so that afterEaten can stop it with StopCoroutine("Die").
            StartCoroutine("Die");
            }
            
        }
    }
    IEnumerator Attack()
    {
        // Damage lands only if the player is still within 15 units when the clip ends; e.g. a 1.5
        // s clip gives the player 1.5 s to step away.
        yield return new WaitForSeconds(anim["attack"].length);
        if(inRange)
			p_Script.HealthHandler(damage);

        isAttack = false;
    }

    IEnumerator Die()
    {
        enemyHealht.gameObject.SetActive(false);
        // Waits the death clip's length plus one second; the prop then appears 2 units above the
        // body.
        yield return new WaitForSeconds(anim["Death"].length+1f);
        Instantiate(heartProp,this.gameObject.transform.position+new Vector3(0,2,0),Quaternion.identity);
        gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled=false;
        gameObject.GetComponentInChildren<BoxCollider>().enabled=false;
        gameObject.transform.position = starthingPoint;
        // The flag is saved in PlayerPrefs under one shared key, so this reward runs only for the
        // first kill of any animal using this script. It refills energy, water and food to 10,
        // sets health to 30 and raises HitNum.
        if (PlayerPrefs.GetInt("Task4") != 1)
        {
            PlayerPrefs.SetInt("Task4", 1);
            PlayerScript.instanceOfPlayerScript.MeText.text = "你已完成任务4，回复全部状态,攻击力提升1倍";
            PlayerScript.instanceOfPlayerScript.MessageBox.SetActive(true);
            PlayerScript.instanceOfPlayerScript.energySlider.value =10;
            PlayerScript.instanceOfPlayerScript.waterSlider.value = 10;
            PlayerScript.instanceOfPlayerScript.eatSlider.value = 10;
            PlayerScript.instanceOfPlayerScript.energySlider.value = 10;
            PlayerScript.instanceOfPlayerScript.healthBar.value = 30;
            PlayerScript.instanceOfPlayerScript.currentHealth = 30;
            PlayerScript.instanceOfPlayerScript.HitNum++;
            ADManager._instance.ShowInsertOfPause(1.2f, true);
        }
        StartCoroutine(reGeneration());
    }
    IEnumerator reGeneration()
    {
        // Respawn follows 10 seconds after Die ends, so a killed animal returns after the death
        // clip's length plus 11 seconds.
        yield return new WaitForSeconds(10);
        gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled=true;
        // Re-enables ObjectOfCollide's collider as well as the child collider that Die turned off.
        ObjectOfCollide.GetComponent<BoxCollider>().enabled  = true;
           gameObject.GetComponentInChildren<BoxCollider>().enabled=true;
           print(gameObject.GetComponentInChildren<BoxCollider>().name);
        hitPoints = storedPoints;
        
        enemyHealht.value = hitPoints;
        anim.CrossFade("idle");
        isDead =false;
    }

    public void afterEaten()
    {
        // A Die that is still waiting is stopped, so its heart prop and reward never come; the
        // body is hidden and a respawn is scheduled.
        StopCoroutine("Die");
        gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled=false;
        enemyHealht.gameObject.SetActive( false);
        gameObject.transform.position = starthingPoint;
        StartCoroutine(reGeneration());
        
    }
    //Back to starting position
    public void GetBackToPosition()
    {
       
        // Restores the animal at once: start position, visible mesh, ObjectOfCollide's collider,
        // full health and alive state. OkBreedButton calls this for every listed animal.
        gameObject.transform.position = starthingPoint;
        gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled=true;
        ObjectOfCollide.GetComponent<BoxCollider>().enabled=true;
        print(gameObject.GetComponentInChildren<BoxCollider>().name);
        hitPoints = storedPoints;
        
        enemyHealht.value = hitPoints;
        anim.CrossFade("idle");
        isDead =false;
    } 
}
