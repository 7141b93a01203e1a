/*
 * Drives the first player's fighter from on-screen buttons: public handlers such as Moving,
 * Jumping, Attacking and Shooting only record input, and FixedUpdate turns that state into
 * movement, jumps, melee hits and projectiles each physics step. Start picks stats and an animator
 * from the character number saved under characterNumberPlayer1 and finds the buttons, spawn point
 * and the Player2 component it damages. Flags such as attack, shoot and block lock actions out and
 * are cleared by timed coroutines, while stamina pays for each action. When either side's health
 * reaches zero the buttons are hidden and MapSelect loads three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerNotBot : MonoBehaviour
{
    /// <summary>
    /// Horizontal input set by Moving: 1 right, -1 left, 0 idle; Move multiplies it by speed.
    /// </summary>
    private int hInput = 0;
    private int horinzontalInput;
    /// <summary>
    /// Jump request from Jumping; only 2 triggers a jump, and Jump resets it to 0 once used.
    /// </summary>
    private int vInput = 0;
    private int verticalInput;
    /// <summary>
    /// Attack input from Attacking: 1 adds hold time (Devil only) and 2 fires an attack.
    /// </summary>
    private int aInput = 0;
    private int attackInput;
    /// <summary>
    /// Shoot input from Shooting: 1 adds hold time (Archer only) and 2 fires a projectile.
    /// </summary>
    private int sInput = 0;
    private int shootInput;

    public Rigidbody2D myBody;
    private Animator anim;
    private Animator animForUI;

    private float speed;
    private float jumpHeight;
    private float attackDamage;

    /// <summary>
    /// Seconds summed from Time.deltaTime while the input is 1; over 0.8 at release picks the
    /// charged variant, and the cooldown coroutines reset it.
    /// </summary>
    private float timeHoldingDownShoot;
    private float timeHoldingDownAttack;


    /// <summary>
    /// attack and shoot stay true through their cooldown coroutines, freezing horizontal movement
    /// and blocking the other actions.
    /// </summary>
    private bool attack;
    private bool shoot;
    /// <summary>
    /// True while a Player2-tagged collider overlaps this trigger; melee damage and the push both
    /// need it.
    /// </summary>
    private bool inRangewithPlayer;
    /// <summary>
    /// Cleared by each jump and restored by JumpCooldown 0.5 s later.
    /// </summary>
    private bool canJump = true;

    public bool isGrounded;

    public bool left;
    public bool right;
    public bool block;
    public bool pushPlayer2;
    /// <summary>
    /// Re-armed every step while grounded and spent by the Tank's air jump.
    /// </summary>
    public bool CandoubleJump;

    /// <summary>
    /// At most one is set in Start from the saved character number, and it gates the class
    /// abilities.
    /// </summary>
    private bool Tank;
    private bool Archer;
    private bool Devil;
    /// <summary>
    /// Keeps LoadMap from starting more than once, since the end condition stays true every step
    /// afterwards.
    /// </summary>
    private bool loadingMap;



    public float Health;
    public float Stamina;
    public float StaminaIncrease;

    private GameObject attackButton;
    private GameObject jumpButton;
    private GameObject leftButton;
    private GameObject rightButton;
    private GameObject blockButton;
    private GameObject shootButton;
    private GameObject player2Win;
    private GameObject Projectile;
    private GameObject teleportingProjectile;
    private GameObject potionPlayer1;
    
    
    private GameObject damageParticle;
    private GameObject healParticle;
    private GameObject damageParticleArrow;

    private Transform ProjectileSpawnPoint;
    private Transform teleportationPoint1;
    private Transform teleportationPoint2;

    /// <summary>
    /// The opponent whose Health and block flag melee hits read and change.
    /// </summary>
    private Player2 player2Bot;
    
    void Start()
    {
        right = true;
        anim = GetComponent<Animator>();
        animForUI = GameObject.Find("UIAnimator").GetComponent<Animator>();
        myBody = GetComponent<Rigidbody2D>();
        attackButton = GameObject.Find("AttackPlayer1");
        jumpButton = GameObject.Find("JumpPlayer1");
        leftButton = GameObject.Find("LeftPlayer1");
        rightButton = GameObject.Find("RightPlayer1");
        shootButton = GameObject.Find("ShootPlayer1");
        blockButton = GameObject.Find("BlockPlayer1");
        potionPlayer1 = GameObject.FindGameObjectWithTag("PotionPlayer1");
        ProjectileSpawnPoint = GameObject.Find("ProjectileSpawnPointPlayer1").GetComponent<Transform>();
        damageParticle = Resources.Load("Prefab/DamageParticle") as GameObject;
        damageParticleArrow = Resources.Load("Prefab/DamageParticleArrow") as GameObject;
        healParticle = Resources.Load("Prefab/HealParticle") as GameObject;
        Projectile = Resources.Load("Prefab/ProjectilePlayer1") as GameObject;
        teleportingProjectile = Resources.Load("Prefab/ProjectileTeleportingPlayer1") as GameObject;
        player2Bot = GameObject.Find("Player2").GetComponent<Player2>();

        // The portal transforms are looked up on every Map5 scene, the only maps whose teleport
        // triggers can be hit.
        if(Application.loadedLevelName.StartsWith("Map5"))
        {
            teleportationPoint1 = GameObject.Find("TpToGreenSide").GetComponent<Transform>();
            teleportationPoint2 = GameObject.Find("TpToRedSide").GetComponent<Transform>();
        }
        


        // Character 0, the Tank: slowest at 3.5 but full health and stamina, plus the air jump.
        if (PlayerPrefs.GetInt("characterNumberPlayer1") == 0)
        {
            speed = 3.5f;
            jumpHeight = 6.5f;
            Health = 100;
            Stamina = 100f;
            Tank = true;
            anim.runtimeAnimatorController = Resources.Load("Animation/Player1Tank") as RuntimeAnimatorController;
        }
        // Character 1, the Archer, trades health (60) for speed 6 and the charged shot.
        if (PlayerPrefs.GetInt("characterNumberPlayer1") == 1)
        {
            speed = 6f;
            jumpHeight = 6.5f;
            Health = 60;
            Stamina = 100f;
            Archer = true;
            anim.runtimeAnimatorController = Resources.Load("Animation/Player1Archer") as RuntimeAnimatorController;
            
        }
        // Character 2, the Devil, starts with 80 stamina and has the charged melee attack.
        if (PlayerPrefs.GetInt("characterNumberPlayer1") == 2)
        {
            speed = 4.5f;
            jumpHeight = 6.5f;
            Health = 100;
            Stamina = 80f;
            Devil = true;
            anim.runtimeAnimatorController = Resources.Load("Animation/Player1Devil") as RuntimeAnimatorController;
        }
    }

    void FixedUpdate()
    {
        anim.SetBool("isGrounded", isGrounded);

        //Movement

        Move();
        Jump();

        //Buttons

        RefreshingStaminaHealth();   
        // Shoot runs before Attack, so if both are released in the same step only the shot fires,
        // because shoot then makes Attack return.
        Shoot();
        Attack();
        print(hInput);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "Player2")
        {
            inRangewithPlayer = true;
        }
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "PotionPlayer1")
        {
            // Destroys the potion found by tag in Start; the +20 overshoot is capped at 100 by
            // RefreshingStaminaHealth, e.g. health 90 becomes 110, then 100.
            Destroy(potionPlayer1);
            Health = Health + 20;
            Stamina = Stamina + 20;
            InstantiateHealParticle();
        }
        if(collision.tag == "OutOfMap")
        {
            // Falling out of the map counts as a loss on the next RefreshingStaminaHealth.
            Health = 0;
        }
        if(collision.name == "TpToGreenSide")
        {
            // Lands 2 units left of the red-side portal at the same height; hInput is forced to -1
            // without Moving, so for 0.05 s the player moves away from the portal before Wait
            // restores the saved input.
            transform.position = new Vector3(teleportationPoint2.position.x - 2, transform.position.y,0);
            oldhInput = hInput;
            hInput = -1;
            StartCoroutine("Wait");
        }
        if(collision.name == "TpToRedSide")
        {
            // Mirror case: lands 2 units right of the green-side portal and is pushed right.
            transform.position = new Vector3(teleportationPoint1.position.x + 2, transform.position.y, 0);
            oldhInput = hInput;
            hInput = 1;
            StartCoroutine("Wait");
        }

    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.05f);
        // Goes through Moving, so facing and the animator value follow the restored input too.
        Moving(oldhInput);

    }
 
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player2")
        {
            inRangewithPlayer = false;
        }
    }
    
    
    void RemoveHealth()
    {
        // Checked once, when an attack starts; a blocking opponent takes no damage and gets no
        // particle.
        if (attack == true && inRangewithPlayer == true)
        {
            if (player2Bot.block == false)
            {
                player2Bot.Health = player2Bot.Health - attackDamage;
                InstantiateParticleOnPlayer2();
            }
        }
    }

    public void InstantiateParticleOnPlayer2()
    {
        // Spawned 0.5 above the opponent at z 10, parented so it follows them, and destroyed after
        // 1 s; localScale is set to 1 after parenting, so its size then follows the parent's
        // scale.
        GameObject temp = Instantiate(damageParticle, new Vector3(player2Bot.transform.position.x, player2Bot.transform.position.y + 0.5f, 10), damageParticle.transform.localRotation) as GameObject;
        Destroy(temp, 1f);
        temp.transform.parent = player2Bot.transform;
        temp.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    public void ArrowInstantiateParticleOnPlayer2()
    {
        GameObject temp = Instantiate(damageParticleArrow, new Vector3(player2Bot.transform.position.x, player2Bot.transform.position.y + 0.5f, 10), damageParticle.transform.localRotation) as GameObject;
        Destroy(temp, 1f);
        temp.transform.parent = player2Bot.transform;
        temp.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    public void InstantiateHealParticle()
    {
        GameObject temp = Instantiate(healParticle, new Vector3(transform.position.x, transform.position.y + 0.5f, 10), healParticle.transform.localRotation) as GameObject;
        Destroy(temp, 1f);
        temp.transform.parent = transform;
        temp.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    
    void RefreshingStaminaHealth()
    {
        

        // Regeneration then clamping keeps Stamina at most 100, e.g. 99.5 plus an increase of 1
        // gives 100.5, cut to 100.
        if(Stamina < 100)
        {
            Stamina = Stamina + StaminaIncrease;
        }
        if(Stamina > 100)
        {
            Stamina = 100;
        }
        if(Health > 100)
        {
            Health = 100;
        }


        
        // True on every step once either health is at or below zero; the hidden buttons can no
        // longer be pressed.
        if (Health <= 0 || player2Bot.Health <= 0)
        {
            attackButton.active = false;
            jumpButton.active = false;
            leftButton.active = false;
            rightButton.active = false;
            blockButton.active = false;
            shootButton.active = false;
            if (loadingMap == false)
            {
                loadingMap = true;
                StartCoroutine("LoadMap");
            }

            // Only this side's defeat sets the Player2Wins UI animation.
            if(Health <= 0)
            {      
                animForUI.SetBool("Player2Wins", true);
            }
        }
        // Blocking is forced off at stamina 1 or below; while it lasts it drains 0.03 per step on
        // top of the regeneration above.
        if(Stamina <= 1)
        {
            block = false;
            anim.SetBool("Block", block);
        }
        if (block == true)
        {
            Stamina = Stamina - 0.03f;
        }


    }
    IEnumerator LoadMap()
    {
        yield return new WaitForSeconds(3f);
        Application.LoadLevel("MapSelect");
    }

    void Move()
    {
        Vector2 velocity = myBody.velocity;
       
        // Only horizontal speed is zeroed while attacking, blocking or shooting; vertical velocity
        // is kept so jumps and falls go on.
        if (attack == true || block == true || shoot == true)
        {
            velocity.x = 0;
            myBody.velocity = velocity;
            return;
        }
        else
        {
            // E.g. the Archer with hInput -1 moves at -6.
            velocity.x = hInput * speed;
            myBody.velocity = velocity;
            return;
        }
    }
    //Buttons
    public void Moving(int horinzontalInput)
    {
        hInput = horinzontalInput;
        anim.SetInteger("hInput", Mathf.Abs(hInput));
       
        // Facing flips with the sign of the x scale at size 5; an input of 0 keeps the current
        // facing.
        if (hInput == 1)
        {
            gameObject.transform.localScale = new Vector2(5f, 5f);
            left = false;
            right = true;
        }
        if (hInput == -1)
        {
            gameObject.transform.localScale = new Vector2(-5f, 5f);
            left = true;
            right = false;
        }
    }
    public void Jumping(int verticalInput)
    {
        vInput = verticalInput;
    }
    void Jump()
    {
        if(isGrounded == true)
        {
            CandoubleJump = true;
        }
        // Ground jumps need contact, at least 2 stamina and an expired cooldown; otherwise only
        // the Tank's air jump can fire, and vInput stays 2 so an unusable press fires on the first
        // step it can.
        if (isGrounded == false || Stamina < 2 || canJump == false)
        {
            if(vInput == 2 && Tank == true &&isGrounded == false && CandoubleJump == true)
            {
                canJump = false;
                StartCoroutine("JumpCooldown");
                // Velocity is zeroed first so the air jump gives the same rise whatever the fall
                // speed.
                myBody.velocity = Vector3.zero;
                myBody.velocity += jumpHeight * Vector2.up;
                jumpHeight = 6.5f;
                vInput = 0;
                Stamina = Stamina - 2;
                CandoubleJump = false;
            }
            else
            {
                return;
            } 
        }
        else
        {
            if (vInput == 2)
            {           
                canJump = false;
                StartCoroutine("JumpCooldown");
                // Adds to the current velocity rather than replacing it.
                myBody.velocity += jumpHeight * Vector2.up;
                jumpHeight = 6.5f;
                vInput = 0;
                Stamina = Stamina - 2;              
            }
        }
    }
    IEnumerator JumpCooldown()
    {
        yield return new WaitForSeconds(0.5f);
        canJump = true;
    }
    public void Block(bool internalBlock)
    {
        // A block cannot start or end mid-attack or below 1 stamina; when stamina runs out,
        // RefreshingStaminaHealth ends the block itself.
        if (attack == true || Stamina < 1)
        {
            return;
        }
        else
        {
            block = internalBlock;
            anim.SetBool("Block", block);
        }

    }
    public void Attacking(int attackInput)
    {

        aInput = attackInput;
       
    }

    IEnumerator AttackCooldown()
    {
        // pushPlayer2 lasts 0.1 s and the attack lock 0.5 s in total; resetting the hold time
        // readies the next charge.
        yield return new WaitForSeconds(0.1f);
        pushPlayer2 = false;
        yield return new WaitForSeconds(0.4f);
        timeHoldingDownAttack = 0;
        attack = false;
        anim.SetBool("Attack", attack);
    }
    void Attack()
    {
        // While any action runs or stamina is below 4 the step returns before hold time is
        // counted, so holding during an attack does not charge.
        if(attack == true || block == true || shoot == true || Stamina < 4)
        {
            return;
        }
        else
        {


            // Only the Devil adds hold time, so other characters always take the uncharged branch
            // below.
            if (aInput == 1 && Devil == true)
            {
                timeHoldingDownAttack = timeHoldingDownAttack + Time.deltaTime;
                
            }

            // A release after more than 0.8 s held is a charged attack: same cost and damage, plus
            // the push when in range; aInput is cleared so the next check cannot fire too.
            if(aInput == 2 && timeHoldingDownAttack > 0.8f)
            {
                aInput = 0;
                Stamina = Stamina - 4;
                // The int overload of Random.Range excludes the upper bound, so damage is 5 or 6.
                attackDamage = Random.Range(5, 7);
                attack = true;
                if (inRangewithPlayer == true)
                {
                    pushPlayer2 = true;
                }
                anim.SetBool("Attack", attack);
                RemoveHealth();
                StartCoroutine("AttackCooldown");
            }
            
            if (aInput == 2 && timeHoldingDownAttack < 0.8f)
            {
                aInput = 0;
                attackDamage = Random.Range(5, 7);
                Stamina = Stamina - 4;
                attack = true;
                anim.SetBool("Attack", attack);
                RemoveHealth();
                StartCoroutine("AttackCooldown");
            }

          
            
            


        }
    }   
    
    /// <summary>
    /// Input saved when a portal overrides hInput, restored by Wait.
    /// </summary>
    private int oldhInput;

    /// <summary>
    /// The projectile appears 0.2 s after the shot starts, at the spawn point's position at that
    /// moment; shoot stays locked 0.7 s in total.
    /// </summary>
    IEnumerator ShootCooldown()
    {
        yield return new WaitForSeconds(0.2f);
        Instantiate(Projectile, ProjectileSpawnPoint.position, Projectile.transform.rotation);
            


        yield return new WaitForSeconds(0.5f);
        timeHoldingDownShoot = 0;
        shoot = false;
       
        anim.SetBool("Shoot", shoot);
    }
    IEnumerator ShootTeleportingCooldown()
    {
        yield return new WaitForSeconds(0.2f);
        Instantiate(teleportingProjectile, ProjectileSpawnPoint.position, Projectile.transform.rotation);
        yield return new WaitForSeconds(0.5f);
        timeHoldingDownShoot = 0;
        shoot = false;

        anim.SetBool("Shoot", shoot);
    }


    public void Shooting(int shootInput)
    {
        sInput = shootInput;
    }
    void Shoot()
    {
        if(attack == true || shoot == true || block == true || Stamina < 4)
        {
            return;
        }
        else
        {
            // Only the Archer adds hold time; over 0.8 s at release fires the teleporting
            // projectile, otherwise the normal one.
            if(sInput == 1 && Archer == true)
            {             
                timeHoldingDownShoot = timeHoldingDownShoot + Time.deltaTime;
            }

            if(sInput == 2 &&  timeHoldingDownShoot > 0.8f)
            {
                sInput = 0;
                shoot = true;
                Stamina = Stamina - 4;
                StartCoroutine("ShootTeleportingCooldown");
                anim.SetBool("Shoot", shoot);
            }
            
            if(sInput == 2 && timeHoldingDownShoot < 0.8f)
            {
                sInput = 0;
                Stamina = Stamina - 4;
                shoot = true;
                anim.SetBool("Shoot", shoot);         
                StartCoroutine("ShootCooldown");
            }
        }
    }     
}
