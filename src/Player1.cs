/*
 * Drives one fighter in a two-player Unity match from on-screen button callbacks and its own
 * physics loop. The public Moving, Jumping, Attacking, Shooting and Block methods only store
 * input, and FixedUpdate turns that input into movement, jumps, stamina and health upkeep, shots
 * and melee hits each physics step. Start reads the chosen character from PlayerPrefs to set stats
 * and animations. Coroutines time the jump, attack and shot cooldowns, a short return from
 * teleporting, and the switch to MapSelect once either fighter's health is gone. Damage goes
 * straight into the shared Player2 reference.
 */
using UnityEngine;
using System.Collections;

public class Player1 : MonoBehaviour {
    
    /// <summary>
    /// For jumps, attacks and shots, 1 means the button is held and 2 means it was released. A
    /// released value stays stored until FixedUpdate consumes it by resetting it to 0.
    /// </summary>
    int hInput;
    int horinzontalInput;
    int vInput;
    int verticalInput;
    int aInput;
    int attackInput;
    int sInput;
    int shootInput;
    
    /// <summary>
    /// Cleared when a grounded jump or double jump starts and set again 0.5 s later by
    /// JumpCooldown.
    /// </summary>
    public bool canJump = true;

    public Rigidbody2D myBody;
    
    private Animator anim;
    Animator animForUI;

    float speed;
    float jumpHeight;    
    float attackDamage;

    /// <summary>
    /// Only grows while the Archer holds shoot or the Devil holds attack. The release branches
    /// compare it with 0.8 s to pick a charged or a quick action.
    /// </summary>
    float timeHoldingDownShoot;
    float timeHoldingDownAttack;

    public bool attack;
    public bool shoot;

    public bool inRangewithPlayer;
    public bool isGrounded;
    public bool left;
    public bool right;
    public bool block;
    public bool pushPlayer2;
    public bool CandoubleJump;

    bool Tank;
    bool Archer;
    bool Devil;
    /// <summary>
    /// Keeps LoadMap from being started again on later physics steps once a fighter is down.
    /// </summary>
    bool loadingMap;

    public float Health;
    public float Stamina;
    public float StaminaIncrease;

    GameObject attackButton;
    GameObject jumpButton;
    GameObject leftButton;
    GameObject rightButton;
    GameObject blockButton;
    GameObject shootButton;
    GameObject player2Win;
    GameObject Projectile;
    GameObject teleportingProjectile;
    GameObject potionPlayer1;
    GameObject damageParticle;
    GameObject healParticle;
    GameObject damageParticleArrow;

    Transform ProjectileSpawnPoint;

    Transform teleportationPoint1;
    Transform teleportationPoint2;


    Player2 player2;

    private void Start()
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

        player2 = GameObject.Find("Player2").GetComponent<Player2>();

        // The teleport points are looked up on every Map5 scene, the only maps with teleport
        // triggers.
        if (Application.loadedLevelName.StartsWith("Map5"))
        {
            teleportationPoint1 = GameObject.Find("TpToGreenSide").GetComponent<Transform>();
            teleportationPoint2 = GameObject.Find("TpToRedSide").GetComponent<Transform>();
        }

        // A value of 0 picks Tank, 1 Archer and 2 Devil. Any other value leaves speed and
        // jumpHeight at zero, so the fighter can neither move nor jump.
        if (PlayerPrefs.GetInt("characterNumberPlayer1") == 0)
        {
            

            speed = 3.5f;
            jumpHeight = 6.5f;
            Health = 100;
            Stamina = 100;

            Tank = true;

            anim.runtimeAnimatorController = Resources.Load("Animation/Player1Tank") as RuntimeAnimatorController;
        }

        if (PlayerPrefs.GetInt("characterNumberPlayer1") == 1)
        {
            speed = 6f;
            jumpHeight = 6.5f;
            Health = 60;
            Stamina = 100;

            Archer = true;

            anim.runtimeAnimatorController = Resources.Load("Animation/Player1Archer") as RuntimeAnimatorController;
        }

        if (PlayerPrefs.GetInt("characterNumberPlayer1") == 2)
        {
            speed = 4.5f;
            jumpHeight = 6.5f;
            Health = 100;
            Stamina = 80;

            Devil = true;

            anim.runtimeAnimatorController = Resources.Load("Animation/Player1Devil") as RuntimeAnimatorController;
        }
    }

    /// <summary>
    /// Shoot runs before Attack. If both buttons are released in the same step, the shot sets
    /// shoot, and Attack then returns, leaving the attack input pending. Nothing in this class sets
    /// isGrounded.
    /// </summary>
    private void FixedUpdate()
    {
        anim.SetBool("isGrounded", isGrounded);

        Move();
        Jump();
        
        RefreshingStaminaHealth();

        Shoot();
        Attack();

        print(hInput);
    }

    /// <summary>
    /// Stay and Exit together keep inRangewithPlayer true only while Player2 overlaps this trigger.
    /// RemoveHealth relies on that flag.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player2")
        {
            inRangewithPlayer = true;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "PotionPlayer1")
        {
            // Destroys the potion found by tag in Start. The +20 to health and stamina can go over
            // 100 until RefreshingStaminaHealth clamps it on the next physics step.
            Destroy(potionPlayer1);
            Health += 20;
            Stamina += 20;

            InstantiateHealParticle();
        }

        if(collision.tag == "OutOfMap")
        {
            // Zero health ends the match on the next physics step through RefreshingStaminaHealth.
            Health = 0;
        }

        if (collision.name == "TpToGreenSide")
        {
            // Puts the player 2 units to the far side of the other teleport point, keeping y.
            // Input is then forced toward the exit so Move carries the player away from that
            // trigger. Writing hInput directly leaves facing and the animator untouched.
            transform.position = new Vector3(teleportationPoint2.position.x - 2, transform.position.y, 0);
            oldhInput = hInput;
            hInput = -1;
            StartCoroutine("Wait");
        }

        if (collision.name == "TpToRedSide")
        {
            transform.position = new Vector3(teleportationPoint1.position.x + 2, transform.position.y, 0);
            oldhInput = hInput;
            hInput = 1;
            StartCoroutine("Wait");
        }
    }

    int oldhInput;

    /// <summary>
    /// After 0.05 s, restores the input held before teleporting through Moving, which also updates
    /// facing and the animator.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.05f);
        
        Moving(oldhInput);
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player2")
        {
           inRangewithPlayer = false;
        }
    }

    void RemoveHealth()
    {
        // Called right after attack is set, so the hit lands only when Player2 is in range and not
        // blocking.
        if (attack == true && inRangewithPlayer == true && player2.block == false)
        {
            player2.Health -= attackDamage;
            InstantiateParticleOnPlayer2();
        }
    }

    public void InstantiateParticleOnPlayer2()
    {
        // The particle sits 0.5 above the target at z 10 and is parented so it follows. Local
        // scale is then reset to 1, so it takes the target's scale. It is destroyed after 1 s.
        GameObject BloodParticle = Instantiate(damageParticle, new Vector3(player2.transform.position.x, player2.transform.position.y + 0.5f, 10), damageParticle.transform.localRotation) as GameObject;
        Destroy(BloodParticle, 1f);
        BloodParticle.transform.parent = player2.transform;
        BloodParticle.transform.localScale = new Vector3(1, 1, 1);
    }

    public void ArrowInstantiateParticleOnPlayer2()
    {
        GameObject BloodParticle = Instantiate(damageParticleArrow, new Vector3(player2.transform.position.x, player2.transform.position.y + 0.5f, 10), damageParticle.transform.localRotation) as GameObject;
        Destroy(BloodParticle, 1f);
        BloodParticle.transform.parent = player2.transform;
        BloodParticle.transform.localScale = new Vector3(1, 1, 1);
    }

    public void InstantiateHealParticle()
    {
        GameObject HealParticles = Instantiate(healParticle, new Vector3(transform.position.x, transform.position.y + 0.5f, 10), healParticle.transform.localRotation) as GameObject;
        Destroy(HealParticles, 1f);
        HealParticles.transform.parent = transform;
        HealParticles.transform.localScale = new Vector3(1, 1, 1);
    }

    void RefreshingStaminaHealth()
    {
        // While the "isStamina" preference is 0, stamina that drops under 50 is refilled to 100 at
        // once.
        if (PlayerPrefs.GetInt("isStamina") == 0 && (Stamina < 50))
        {
            Stamina = 100;
        }

        if (Stamina < 100)
        {
            // Regeneration is per physics step, not per second, and the result is clamped to 100
            // just below.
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

        // This check runs every physics step while a fighter is down, but LoadMap is started only
        // once. It waits 3 s and then loads MapSelect.
        if (Health <= 0 || player2.Health <= 0)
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

            if (Health <= 0)
            {
                animForUI.SetBool("Player2Wins", true);
            }   
        }

        // Blocking is dropped once stamina reaches 1 or less. At the default 50 physics steps per
        // second, the 0.03 drain below costs 1.5 stamina per second of blocking.
        if (Stamina <= 1)
        {
            block = false;
            anim.SetBool("Block", block);
        }

        if (block == true)
        {
            Stamina -= 0.03f;
        }
    }

    IEnumerator LoadMap()
    {
        yield return new WaitForSeconds(3f);
        Application.LoadLevel("MapSelect");
    }

    void Move()
    {
        // Only the horizontal velocity is replaced, so gravity and jump velocity carry over.
        // Attacking, blocking or shooting pins the fighter in place. Otherwise, for example, the
        // Archer at hInput -1 moves at -6.
        Vector2 vel = myBody.velocity;

        if (attack == true || block == true || shoot == true)
        {
            vel.x = 0;
            myBody.velocity = vel;
            return;
        }

        vel.x = hInput * speed;
        myBody.velocity = vel;
    }

    public void Moving(int horinzontalInput)
    {
        hInput = horinzontalInput;

        anim.SetInteger("hInput", Mathf.Abs(hInput));

        // Facing flips by the sign of the x scale. An input of 0 keeps the last facing.
        if (hInput == 1)
        {
            gameObject.transform.localScale = new Vector2(5, 5);

            left = false;
            right = true;
        }

        if (hInput == -1)
        {
            gameObject.transform.localScale = new Vector2(-5, 5);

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
        if (isGrounded)
        {
            CandoubleJump = true;
        }

        // A grounded jump needs ground contact, at least 2 stamina and canJump. A press that fails
        // these stays in vInput and fires once they all hold, for example on landing.
        if (isGrounded == false || Stamina < 2 || canJump == false)
        {
            // Only the Tank gets the mid-air jump, once per time on the ground. Zeroing the
            // velocity first gives the same lift whether rising or falling.
            if (vInput == 2 && Tank == true && isGrounded == false && CandoubleJump == true)
            {
                canJump = false;
                StartCoroutine("JumpCooldown");
                myBody.velocity = Vector3.zero;
                myBody.velocity += jumpHeight * Vector2.up;
                jumpHeight = 6.5f;
                vInput = 0;
                Stamina -= 2;
                CandoubleJump = false;
            }

            return;
        }

        if (vInput == 2)
        {
            canJump = false;
            StartCoroutine("JumpCooldown");
            // Adds to the current velocity rather than replacing it.
            myBody.velocity += jumpHeight * Vector2.up;
            jumpHeight = 6.5f;
            vInput = 0;
            Stamina -= 2;
        }
    }

    IEnumerator JumpCooldown()
    {
        yield return new WaitForSeconds(0.5f);
        canJump = true;
    }

    public void Block(bool internalBlock)
    {
        // Attacking or low stamina ignores both pressing and releasing block. Together with the
        // block check in Attack, this keeps block and attack from being true at once.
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

    void Attack()
    {
        // A release that arrives during a cooldown stays in aInput and fires when the cooldown
        // ends. Holding is not timed while the fighter is busy.
        if (attack == true || block == true || shoot == true || Stamina < 4)
        {
            return;
        }

        // Only the Devil times the hold, so other characters always get the quick attack.
        if (aInput == 1 && Devil == true)
        {
            timeHoldingDownAttack += Time.deltaTime;
        }
        
        if (aInput == 2 && timeHoldingDownAttack > 0.8f)
        {
            aInput = 0;
            Stamina -= 4;
            // The integer overload of Random.Range leaves out the maximum, so the damage is 5 or
            // 6.
            attackDamage = Random.Range(5, 7);
            attack = true;

            if (inRangewithPlayer == true)
            {
                // A charged attack in range sets pushPlayer2 for the 0.1 s before AttackCooldown
                // clears it.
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
            Stamina -= 4;
            attack = true;

            anim.SetBool("Attack", attack);
            RemoveHealth();
            StartCoroutine("AttackCooldown");
        }
    }

    /// <summary>
    /// Each attack lasts 0.5 s in total and clears the hold time for the next charge.
    /// </summary>
    IEnumerator AttackCooldown()
    {
        yield return new WaitForSeconds(0.1f);
        pushPlayer2 = false;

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
        if (attack == true || shoot == true || block == true || Stamina < 4)
        {
            return;
        }

        // Only the Archer times the hold. A release after more than 0.8 s fires the teleporting
        // projectile, and a shorter one fires the normal projectile.
        if (sInput == 1 && Archer == true)
        {
            timeHoldingDownShoot += Time.deltaTime;
        }

        if (sInput == 2 && timeHoldingDownShoot > 0.8f)
        {
            sInput = 0;
            shoot = true;
            Stamina -= 4;
            StartCoroutine("ShootTeleportingCooldown");
            anim.SetBool("Shoot", shoot);
        }

        if (sInput == 2 && timeHoldingDownShoot < 0.8f)
        {
            sInput = 0;
            Stamina -= 4;
            shoot = true;
            anim.SetBool("Shoot", shoot);
            StartCoroutine("ShootCooldown");
        }
    }

    /// <summary>
    /// The projectile spawns 0.2 s after the release, at wherever the spawn point is at that
    /// moment. The fighter can shoot again after 0.7 s in total.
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
}
