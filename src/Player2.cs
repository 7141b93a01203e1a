/*
 * Runs the second fighter. Callers set input codes through Moving, Jumping, Attacking, Shooting
 * and Block. Each FixedUpdate then turns the stored codes into velocity, jumps, regeneration, the
 * end-of-match check, shots and melee hits, in that order. The attack, shoot and block flags keep
 * one another out and freeze horizontal movement. Coroutines clear them after fixed delays. Melee
 * damage is written straight into Player1's Health. The pushPlayer1 flag, raised briefly by
 * charged hits, is read by PushPlayer. For attack and shoot input, code 1 adds hold time and code
 * 2 fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player2 : MonoBehaviour
{
    //Declaration Variable
    public int hInput;
    public int horinzontalInput;
    private int vInput;
    private int verticalInput;
    private int aInput;
    private int attackInput;
    private int sInput;
    private int shootInput;
    public Rigidbody2D myBody;
    public Animator anim;
    public Animator animForUI;
    /// <summary>
    /// These are defaults that Start overwrites for each known character. A saved index other than
    /// 0, 1 or 2 on a non-bot keeps speed 3.5 and jump 6.0, sets no class flag, and leaves Health
    /// and Stamina as they were.
    /// </summary>
    private float speed = 3.5f, jumpHeight = 6.0f;
    /// <summary>
    /// Set on every swing with the integer overload of Random.Range(5, 7), whose upper bound is
    /// exclusive, so a hit deals 5 or 6.
    /// </summary>
    private float attackDamage;
    /// <summary>
    /// Grows by Time.deltaTime only while shootInput is 1 and the character is an Archer. It is
    /// reset to 0 when the shot cooldown ends.
    /// </summary>
    private float timeHoldingDownShoot;
    /// <summary>
    /// Grows only while attackInput is 1 and the character is a Devil, so other characters never
    /// make a charged attack.
    /// </summary>
    private float timeHoldingDownAttack;
    public bool attack;
    public bool shoot;
    public bool inRangewithPlayer;
    public bool isGrounded;
    public bool left, right;
    public bool block;
    public bool pushPlayer1;
    public bool CandoubleJump;
    public bool isBot;
    public bool canJump = true;
    private bool Tank, Archer, Devil;
    /// <summary>
    /// Set once the match ends, so the scene-loading coroutine starts a single time even though the
    /// end check runs every physics step.
    /// </summary>
    private bool loadingMap;
    public float Health, Stamina, StaminaIncrease;
    private GameObject attackButton, jumpButton, leftButton, rightButton, blockButton,shootButton;
    private GameObject Projectile;
    private GameObject teleportingProjectile;
    private GameObject potionPlayer2;
    private GameObject damageParticle;
    private GameObject healParticle;
    private GameObject damageParticleArrow;
    private Transform ProjectileSpawnPoint;
    private Transform teleportationPoint1, teleportationPoint2;
    private Player1 player1;
    /// <summary>
    /// Holds the caller's movement input while a teleport briefly forces hInput, so that Wait can
    /// restore it.
    /// </summary>
    private int oldhInput;

    //Instantiate Components
    void Start()
    {
        left = true;
        anim = GetComponent<Animator>();
        // Start needs each named object below to be in the scene. If Find returns null, the
        // chained GetComponent call throws.
        animForUI = GameObject.Find("UIAnimator").GetComponent<Animator>();
        myBody = GetComponent<Rigidbody2D>();
        attackButton = GameObject.Find("AttackPlayer2");
        jumpButton = GameObject.Find("JumpPlayer2");
        leftButton = GameObject.Find("LeftPlayer2");
        rightButton = GameObject.Find("RightPlayer2");
        shootButton = GameObject.Find("ShootPlayer2");
        blockButton = GameObject.Find("BlockPlayer2");
        // The potion is cached once by tag, and this cached object is the one destroyed on pickup.
        potionPlayer2 = GameObject.FindGameObjectWithTag("PotionPlayer2");
        ProjectileSpawnPoint = GameObject.Find("ProjectileSpawnPointPlayer2").GetComponent<Transform>();
        healParticle = Resources.Load("Prefab/HealParticle") as GameObject;
        damageParticle = Resources.Load("Prefab/DamageParticle") as GameObject;
        damageParticleArrow = Resources.Load("Prefab/DamageParticleArrow") as GameObject;
        Projectile = Resources.Load("Prefab/ProjectilePlayer2") as GameObject;
        teleportingProjectile = Resources.Load("Prefab/ProjectileTeleportingPlayer2")  as GameObject;
        player1 = GameObject.Find("Player1").GetComponent<Player1>();

        // The teleport points exist only on the Map5 scenes, so elsewhere teleportationPoint1 and
        // teleportationPoint2 stay unset.
        if(Application.loadedLevelName.StartsWith("Map5"))
        {
            teleportationPoint1 = GameObject.Find("TpToGreenSide").GetComponent<Transform>();
            teleportationPoint2 = GameObject.Find("TpToRedSide").GetComponent<Transform>();
        }

        // Give Attribut for Character
        if (PlayerPrefs.GetInt("characterNumberPlayer2") == 0)
        {
            speed = 3.5f;
            jumpHeight = 6.5f;
            Health = 100;
            Stamina = 100;
            Tank = true;
            // Only one of the three index checks can match, so at most one class flag is set here.
            anim.runtimeAnimatorController = Resources.Load("Animation/Player2Tank") as RuntimeAnimatorController; ;
        }
        if (PlayerPrefs.GetInt("characterNumberPlayer2") == 1)
        {
            speed = 6f;
            jumpHeight = 6.5f;
            Health = 60;
            Stamina = 100;
            Archer = true;
            anim.runtimeAnimatorController = Resources.Load("Animation/Player2Archer") as RuntimeAnimatorController; ;
        }

        if (PlayerPrefs.GetInt("characterNumberPlayer2") == 2)
        {
            speed = 4.5f;
            jumpHeight = 6.5f;
            Health = 100;
            Stamina = 80;
            Devil = true;
            anim.runtimeAnimatorController = Resources.Load("Animation/Player2Devil") as RuntimeAnimatorController; ;
        }

        // This runs after the character checks, so a bot is always a Tank, and only a Tank,
        // whatever index was saved.
        if(isBot)
        {
            speed = 3.5f;
            jumpHeight = 6.5f;
            Health = 100;
            Stamina = 100;
            Tank = true;
            Archer = false;
            Devil = false;
            anim.runtimeAnimatorController = Resources.Load("Animation/Player2Tank") as RuntimeAnimatorController;
        }
    }

    
    /// <summary>
    /// Move sets horizontal velocity before Jump adds vertical velocity. Regeneration runs before
    /// Shoot and Attack so their stamina checks see the topped-up value. If a shot and an attack
    /// are both pending in one step, Shoot sets shoot and Attack then returns.
    /// </summary>
    void FixedUpdate()
    {
        anim.SetBool("isGrounded", isGrounded);
        Move();
        Jump();
        RefreshingStaminaHealth();
        Shoot();
        Attack();
    }

    /// <summary>
    /// Runs on every physics step while the trigger overlaps Player1. OnTriggerExit2D clears the
    /// flag again.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision){
        if(collision.tag == "Player1"){
            inRangewithPlayer = true;
        }
    }
    void OnTriggerEnter2D(Collider2D collision){
        if(collision.tag == "PotionPlayer2"){
            Destroy(potionPlayer2);
            // These values may go over 100 for one step, until RefreshingStaminaHealth clamps
            // them. An Archer at 60 Health rises to 80, because the clamp is 100 and not the
            // Archer's starting value.
            Health += 20;
            Stamina += 20;
            InstantiateHealParticle();
        }
        if(collision.tag == "OutOfMap"){
            // Zero Health makes the next RefreshingStaminaHealth end the match.
            Health = 0;
        }
        if(collision.name == "TpToGreenSide"){
            // The fighter lands 2 units on the far side of the opposite portal, at its current
            // height. For example, a TpToRedSide at x=10 puts it at x=8. hInput is forced to -1 to
            // carry it away from that portal. The transforms are only set on Map5 scenes.
            transform.position = new Vector3 (teleportationPoint2.position.x - 2, transform.position.y, 0);
            oldhInput = hInput;
            hInput = -1;
            StartCoroutine("Wait");
        }
        if(collision.name == "TpToRedSide"){
            transform.position = new Vector3 (teleportationPoint1.position.x + 2, transform.position.y, 0);
            oldhInput = hInput;
            hInput = 1;
            StartCoroutine("Wait");
        }
    }
    IEnumerator Wait(){
        yield return new WaitForSeconds(0.05f);
        // Restores the caller's input after 0.05 s through Moving, which also updates facing. The
        // forced value was written to hInput directly and did not flip the sprite.
        Moving(oldhInput);
    }
    void OnTriggerExit2D(Collider2D collision){
        if (collision.tag == "Player1"){
            inRangewithPlayer = false;
        }
    }

    void RemoveHealth()
    {
        // A hit counts only while Player1 is inside the trigger and not blocking. A blocked hit
        // deals nothing but still costs the stamina charged in Attack.
        if(attack == true &&  inRangewithPlayer == true)
        {
            if (player1.block == false)
            {
                player1.Health -= attackDamage;
                InstantiateParticleOnPlayer1();
            }
        }
    }

    public void InstantiateParticleOnPlayer1()
    {
        // The clone is placed at z=10 and parented to Player1 so it follows the target, and it is
        // destroyed after 1 s. Resetting localScale after parenting makes it take on the target's
        // scale.
        GameObject damageParticleClone = Instantiate(damageParticle, new Vector3 (player1.transform.position.x, player1.transform.position.y + 0.5f, 10), damageParticle.transform.localRotation);
        Destroy(damageParticleClone, 1);
        damageParticleClone.transform.parent = player1.transform;
        damageParticleClone.transform.localScale = new Vector3 (1f, 1f, 1f);
    }
    public void ArrowInstantiateParticleOnPlayer1()
    {
        GameObject damageParticleClone = Instantiate(damageParticleArrow, new Vector3 (player1.transform.position.x, player1.transform.position.y + 0.5f, 10), damageParticle.transform.localRotation);
        Destroy(damageParticleClone, 1);
        damageParticleClone.transform.parent = player1.transform;
        damageParticleClone.transform.localScale = new Vector3 (1f, 1f, 1f);
    }

    public void InstantiateHealParticle()
    {
        GameObject healParticleClone = Instantiate(healParticle, new Vector3 (transform.position.x, transform.position.y, 10), healParticle.transform.localRotation);
        Destroy(healParticleClone, 1);
        healParticleClone.transform.parent = transform;
        healParticleClone.transform.localScale = new Vector3 (1f, 1f, 1f);
    }

    void RefreshingStaminaHealth()
    {
        // When the "isStamina" preference is 0, stamina that falls below 50 refills to 100 at
        // once, so it never stays low.
        if(PlayerPrefs.GetInt("isStamina") == 0 && Stamina < 50)
        {
            Stamina = 100;
        }
        if(Stamina < 100)
        {
            // StaminaIncrease is added once per physics step, not per second.
            Stamina += StaminaIncrease;
        }
        if (Stamina > 100)
        {
            Stamina = 100;
        }

        if (Health > 100)
        {
            Health = 100;
        }

        // The match ends when either fighter has no Health left. This block keeps running every
        // step afterwards, and the input buttons are turned off only for a human player.
        if(Health <= 0 || player1.Health <= 0)
        {
            if (isBot == false)
            {
                attackButton.active = false;
                jumpButton.active = false;
                leftButton.active = false;
                rightButton.active = false;
                blockButton.active = false;
                shootButton.active = false;
            }

            if (loadingMap == false)
            {
                loadingMap = true;
                StartCoroutine("LoadMap");
            }

            if (Health <= 0)
            {
                // Only this fighter's own death sets the Player1Wins UI state.
                animForUI.SetBool("Player1Wins", true);
            }
        }

        if(Stamina <= 1)
        {
            // Running out of stamina drops the guard. Block also refuses to raise it again below 1
            // stamina.
            block = false;
            anim.SetBool("Block",block);
        }

        if(block == true)
        {
            // Holding a block costs 0.03 stamina per physics step.
            Stamina -= 0.03f;
        }
    }

    IEnumerator LoadMap()
    {
        yield return new WaitForSeconds(3);
        // Loads the MapSelect scene 3 s after the match ends.
        Application.LoadLevel("MapSelect");
    }
    
    void Move() //Moving the Character
    {
        Vector2 vel = myBody.velocity;

        // Any action in progress stops horizontal motion and keeps vertical velocity, so the
        // fighter can still fall while attacking.
        if(attack == true || block == true || shoot == true)
        {
            vel.x = 0;
            myBody.velocity = vel;
        }
        else
        {
            // hInput is -1, 0 or 1 times the character speed. For example, an Archer moving right
            // gets 6 units/s.
            vel.x = hInput * speed;
            myBody.velocity = vel;
        }
    }

    public void Moving(int horinzontalInput)
    {
        hInput = horinzontalInput;
        // The animator gets the absolute value, so it only sees moving or idle. An input of 0
        // leaves facing and the left/right flags unchanged.
        anim.SetInteger("hInput", Mathf.Abs(hInput));

        if(hInput == 1)
        {
            // The x scale sign mirrors the sprite, and the magnitude of 5 is kept in both
            // directions.
            gameObject.transform.localScale = new Vector2(5, 5);
            left = false;
            right = true;
        }
        if(hInput == -1)
        {
            gameObject.transform.localScale = new Vector2(-5, 5);
            left = true;
            right = false;
        }
    }

    public void Jumping(int verticalInput)
    {
        // Jump acts on code 2. A code that cannot be used yet stays stored, so a press during the
        // cooldown jumps as soon as canJump returns.
        vInput = verticalInput;
    }
    void Jump()
    {
        if(isGrounded == true)
        {
            // Touching the ground restores the single air jump.
            CandoubleJump = true;
        }
        
        // The air jump only needs Tank, code 2, being airborne and an unused air jump. It does not
        // check canJump or the 2-stamina minimum.
        if(isGrounded == false || Stamina < 2 || canJump == false)
        {
            if(vInput == 2 && Tank == true && isGrounded == false && CandoubleJump == true)
            {
                    canJump = false;
                    StartCoroutine("JumpCooldown");
                    // Zeroing velocity first gives the air jump the same lift whatever the fall
                    // speed was.
                    myBody.velocity = Vector3.zero;
                    myBody.velocity += jumpHeight * Vector2.up;
                    jumpHeight = 6.5f;
                    vInput = 0;
                    if(isBot == false)
                    {
                        Stamina -= 2;
                    }
                    if(isBot == true)
                    {
                        Stamina -= 0.5f;
                    }
                    CandoubleJump = false;
            }
            return;
        }

        else if(isGrounded == true)
        {
            // The ground jump adds to the current velocity and costs 2 stamina for bots too,
            // unlike the air jump.
            if(vInput == 2)
            {
                canJump = false;
                StartCoroutine("JumpCooldown");
                myBody.velocity += jumpHeight * Vector2.up;
                jumpHeight = 6.5f;
                vInput = 0;
                Stamina -= 2;
            }
        }

        
    }

    IEnumerator JumpCooldown()
    {
        yield return new WaitForSeconds(0.5f);
        // After 0.5 s the ground jump is allowed again.
        canJump = true;
    } 

    public void Block(bool internalBlock)
    {
        // While attacking, release calls are dropped as well, so a block held when an attack
        // starts stays up.
        if(attack == true || Stamina < 1)
        {
            return;
        }
        block = internalBlock;
        anim.SetBool("Block", block);
    }

    public void Attacking(int attackInput)
    {
        aInput = attackInput;
    }

    void Attack()
    {
        if(attack == true || block == true || shoot == true || Stamina < 4)
        {
            return;
        }

        // The timer keeps counting only while the early return is not taken, so holding during a
        // cooldown adds no time.
        if (aInput == 1 && Devil == true)
        {
            timeHoldingDownAttack += Time.deltaTime;
        }
        
        
        // A release after more than 0.8 s of charge costs the same 4 stamina and deals the same
        // 5–6 damage. It also raises pushPlayer1 when Player1 is in range.
        if (aInput == 2 && timeHoldingDownAttack > 0.8f)
        {
            aInput = 0;
            Stamina -= 4;
            attackDamage = Random.Range(5, 7);
            attack = true;

            if (inRangewithPlayer == true)
            {
                pushPlayer1 = true;
            }

            anim.SetBool("Attack", attack);
            RemoveHealth();

            StartCoroutine("AttackCooldown");
        }
        
        // A release with no charge, which is every release for non-Devil characters, makes a plain
        // hit.
        if (aInput == 2 && timeHoldingDownAttack < 0.8f)
        {
            aInput = 0;
            attackDamage = Random.Range(5, 7);
            Stamina -= 4;
            attack = true;
            anim.SetBool("Attack", attack);
            RemoveHealth();

            StartCoroutine("AttackCooldown");
        }
    }

    IEnumerator AttackCooldown()
    {
        yield return new WaitForSeconds(0.1f);
        // pushPlayer1 stays raised for 0.1 s. The next attack becomes possible 0.5 s after the
        // hit, once attack is cleared.
        pushPlayer1 = false; 
        yield return new WaitForSeconds(0.4f);
        timeHoldingDownAttack = 0;
        attack = false;
        anim.SetBool("Attack", attack);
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

        // Only Archers build charge, so other characters always fire the plain projectile.
        if (sInput == 1 && Archer == true)
        {
            timeHoldingDownShoot += Time.deltaTime;
        }
        
        // A shot held for more than 1 s fires the teleporting projectile instead of the plain one.
        if (sInput == 2 && timeHoldingDownShoot > 1)
        {
            sInput = 0;
            shoot = true;
            Stamina -= 4;

            StartCoroutine("ShootTeleportingCooldown");

            anim.SetBool("Shoot", shoot);
        }

        if(sInput == 2 && timeHoldingDownShoot < 1)
        {
            sInput = 0;
            Stamina -= 4;
            shoot = true;
            anim.SetBool("Shoot", shoot);

            StartCoroutine("ShootCooldown");
        }     
    }
    
    IEnumerator ShootCooldown()
    {
        yield return new WaitForSeconds(0.2f);

        // The projectile spawns 0.2 s into the animation. shoot stays true for 0.7 s in all, which
        // freezes movement and blocks attacks.
        GameObject projectileClone = Instantiate(Projectile, ProjectileSpawnPoint.position, Projectile.transform.rotation);


        yield return new WaitForSeconds(0.5f);
        timeHoldingDownShoot = 0;
        shoot = false;
        anim.SetBool("Shoot", shoot);
    }

    IEnumerator ShootTeleportingCooldown()
    {
        // Same timing as ShootCooldown, only with the teleporting prefab.
        yield return new WaitForSeconds(0.2f);

        GameObject projectileClone = Instantiate(teleportingProjectile, ProjectileSpawnPoint.position, Projectile.transform.rotation);


        yield return new WaitForSeconds(0.5f);
        timeHoldingDownShoot = 0;
        shoot = false;
        anim.SetBool("Shoot", shoot);
    }
}
