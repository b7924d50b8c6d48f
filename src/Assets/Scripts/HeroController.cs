/*
 * Controls the player character. Button handlers for moving, jumping, climbing stairs, hiding and
 * attacking set Rigidbody2D velocity and Animator parameters. Trigger and collision callbacks
 * record nearby stairs, holes and shops, and react to coins, chests, portals and the ground. The
 * Animator booleans Ground, Climb, Hidden and Dead hold the shared state, and IsActionAvailable
 * reads the last three to block ordinary moves. Damage goes through HPManager, and death passes
 * control to GameManager.
 */
using System;
using UnityEngine;

public class HeroController : MonoBehaviour
{
    public const string keyWeapon = "weapon";

    public EffController eff;

    public GameObject boot;
    /// <summary>
    /// Index of the child transform used as the melee weapon. It is also saved under keyWeapon.
    /// </summary>
    private int weapon;

    private float maxSpeed = 3f;
    private float stairSpeed = 2f;

    private float jumpForce = 550f; 

    private bool isFacingRight = true;
    
    /// <summary>
    /// -10 marks "not inside this trigger" for these x caches. Trigger enter sets them, and trigger
    /// exit puts the marker back.
    /// </summary>
    private float stairTopX = -10f;
    private float stairBottomX = -10f;
    private float holeX = -10f;

    private float shopX = -10f;


    private Rigidbody2D rb2D;
    private Animator heroAnimator;

    private HPManager hpManager;
    private MPManager mpManager;
    private CoinManager coinManager;


    private LevelManager levelManager;

    private GameManager gameManager;

    /// <summary>
    /// Held-button flags let OnCollisionEnter2D resume walking after a landing, because the press
    /// handlers only start moving while grounded.
    /// </summary>
    private bool isRightTopPress = false;
    private bool isLeftTopPress = false;

    private bool isRightPress = false;
    private bool isLeftPress = false;

    private AudioSource audioSource;
    public AudioClip attackAudio;
    public AudioClip attackMPAudio;
    public AudioClip collectAudio;
    public AudioClip chargaMPHPAudio;
    public AudioClip underAttackAudio;

    // Use this for initialization
    void Awake()
    {
        rb2D = GetComponent<Rigidbody2D>();
        heroAnimator = GetComponent<Animator>();
        hpManager = GameObject.Find("Canvas/HUDPanel/HP").GetComponent<HPManager>();
        mpManager = GameObject.Find("Canvas/HUDPanel/MP").GetComponent<MPManager>();
        coinManager = GameObject.Find("Canvas/HUDPanel/Coin").GetComponent<CoinManager>();
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        gameManager = GameObject.Find("Canvas").GetComponent<GameManager>();
        weapon = PlayerPrefs.GetInt(keyWeapon, 0);
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        heroAnimator.SetFloat("vSpeed", rb2D.velocity.y);
    }

    public void Jump()
    {
        if (IsActionAvailable())
        {
            if (heroAnimator.GetBool("Ground"))
            {
                // Clearing Ground here blocks a second jump until OnCollisionEnter2D sets it again
                // on landing.
                heroAnimator.SetBool("Ground", false);
                rb2D.AddForce(new Vector2(0, jumpForce));
            }
        }
    }

    /// <summary>
    /// Handles an up-button press. It continues a climb already under way. Otherwise it enters the
    /// stair bottom, hole or shop the hero is standing in, checked in that order.
    /// </summary>
    public void TopDown()
    {
        if (heroAnimator.GetBool("Climb"))
        {
            rb2D.velocity = new Vector2(0, stairSpeed);
        }
        else if (stairBottomX > -10)
        {
            // Snaps to the stair's x and lifts the hero 0.3. Kinematic mode turns off gravity, so
            // the constant velocity alone carries the climb.
            transform.position = new Vector2(stairBottomX, transform.position.y + 0.3f);
            rb2D.isKinematic = true;
            heroAnimator.SetBool("Climb", true);
            rb2D.velocity = new Vector2(0, stairSpeed);
        }
        else if (holeX != -10)
        {
            transform.position = new Vector2(holeX, transform.position.y);
            rb2D.isKinematic = true;
            // With the collider off and Hidden set, IsActionAvailable blocks moves until
            // BottomDown turns both back.
            GetComponent<BoxCollider2D>().enabled = false;
            heroAnimator.SetBool("Hidden", true);
        }
        else if (shopX != -10) {
            transform.position = new Vector2(shopX, transform.position.y);
            rb2D.isKinematic = true;
            GetComponent<BoxCollider2D>().enabled = false;
            heroAnimator.SetBool("Hidden", true);
            GameManager.instance.PanelMngr.ShowShopPanel();
        }
    }

    public void TopUp()
    {
        // Releasing the button during a climb sets velocity to zero. The body stays kinematic, so
        // the hero holds its place on the stair.
        if (heroAnimator.GetBool("Climb"))
        {
            Stop();
        }
    }

    public void BottomDown()
    {
        if (heroAnimator.GetBool("Climb"))
        {
            rb2D.velocity = new Vector2(0, -stairSpeed);
        }
        else if (stairTopX > -10)
        {
            // Going down works like TopDown: snap to the stair top's x and drop 0.3.
            transform.position = new Vector2(stairTopX, transform.position.y - 0.3f);
            rb2D.isKinematic = true;
            heroAnimator.SetBool("Climb", true);
            rb2D.velocity = new Vector2(0, -stairSpeed);
        }
        else if (heroAnimator.GetBool("Hidden"))
        {
            // Leaving a hole or shop turns the collider and gravity back on, so moves become
            // possible again.
            GetComponent<BoxCollider2D>().enabled = true;
            rb2D.isKinematic = false;
            heroAnimator.SetBool("Hidden", false);
        }
    }

    public void BottomUp()
    {
        if (heroAnimator.GetBool("Climb"))
        {
            Stop();
        }
    }

    public void LeftDown()
    {
        if (IsActionAvailable())
        {
            // The press is remembered even in mid-air, and the move starts on landing.
            isLeftPress = true;
            if (heroAnimator.GetBool("Ground"))
            {
                MoveLeft();
            }
        }
    }

    public void LeftUp()
    {
        if (IsActionAvailable())
        {
            isLeftPress = false;
            if (heroAnimator.GetBool("Ground"))
            {
                Stop();
            }
        }
    }

    public void RightDown()
    {
        if (IsActionAvailable())
        {
            isRightPress = true;
            if (heroAnimator.GetBool("Ground"))
            {
                MoveRight();
            }
        }
    }

    public void RightUp()
    {
        if (IsActionAvailable())
        {
            isRightPress = false;
            if (heroAnimator.GetBool("Ground"))
            {
                Stop();
            }
        }
    }

    public void LeftTopDown()
    {
        isLeftTopPress = true;
        // A directional jump only starts from the Walk state. From any other state the press just
        // sets the flag.
        if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
        {
            Jump();
            MoveLeft();
        }
    }

    public void LeftTopUp()
    {
        isLeftTopPress = false;
        if (heroAnimator.GetBool("Ground"))
        {
            Stop();
        }
    }

    public void RightTopDown()
    {
        isRightTopPress = true;
        if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
        {
            MoveRight();
            Jump();
        }
    }

    public void RightTopUp()
    {
        isRightTopPress = false;
        if (heroAnimator.GetBool("Ground"))
        {
            Stop();
        }
    }

    private void Stop()
    {
        rb2D.velocity = new Vector2(0, 0);
    }


    private void MoveRight()
    {

        // isFacingRight follows the sign of localScale.x. Flip runs only when the direction
        // changes, so the two stay matched.
        if (!isFacingRight)
        {
            Flip();
        }
        isFacingRight = true;

        rb2D.velocity = new Vector2(maxSpeed, 0);
    }


    private void Flip()
    {
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    private void MoveLeft()
    {

        if (isFacingRight)
        {
            Flip();
        }
        isFacingRight = false;

        rb2D.velocity = new Vector2(-1 * maxSpeed, 0);
    }

    public void AttackDown()
    {
        // A new swing needs the previous weapon child to be inactive. Weapon objects such as
        // Weapon2Controller switch themselves off when their thrust ends.
        if (!transform.GetChild(weapon).gameObject.activeSelf)
        {
            if (!heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
            {
                // In the Jump state the attack is a kick using the boot object. In the Walk state
                // it turns on the weapon child. Any other state does nothing.
                if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
                {
                    audioSource.PlayOneShot(attackAudio);
                    heroAnimator.SetTrigger("Attack");
                    boot.SetActive(true);
                }
                else if (heroAnimator.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
                {
                    audioSource.PlayOneShot(attackAudio);
                    heroAnimator.SetTrigger("Attack");
                    transform.GetChild(weapon).gameObject.SetActive(true);
                }
            }
        }
    }


    public void SaveWeapon()
    {
        PlayerPrefs.SetInt(keyWeapon, weapon);
    }

    public int Weapon
    {
        get
        {
            return weapon;
        }
        set
        {
            // Only moves upward: setting weapon 2 to 1 leaves it at 2.
            if (weapon < value)
            {
                weapon = value;
            }

        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        // Each tag is checked on its own, so one trigger may match more than one branch.
        if (other.gameObject.tag.Equals("UnderGround"))
        {
            Dead();
        }

        if (other.gameObject.tag.Equals("Hole"))
        {
            holeX = other.gameObject.transform.position.x;
        }
        if (other.gameObject.tag.Equals("Shop"))
        {
            shopX = other.gameObject.transform.position.x;
        }

        // Touching the level portal marks the level complete and restarts through GameManager.
        if (other.gameObject.tag.Equals("LevelPortal"))
        {
            levelManager.Complete();
            gameManager.Replay();
        }
        if (other.gameObject.tag.Equals("StairTop"))
        {
            stairTopX = other.gameObject.transform.position.x;
            // The climb ends here only when moving up. stairTopX is set either way, so a hero
            // standing here can press down to go down.
            if (rb2D.velocity.y > 0)
            {
                rb2D.isKinematic = false;
                heroAnimator.SetBool("Climb", false);
                transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f);
            }
        }

        if (other.gameObject.tag.Equals("StairBottom"))
        {
            stairBottomX = other.gameObject.transform.position.x;
            // The climb ends here only when moving down, which brings gravity back.
            if (rb2D.velocity.y < 0)
            {
                rb2D.isKinematic = false;
                heroAnimator.SetBool("Climb", false);
            }
        }
        if (other.gameObject.tag.Equals("Coin"))
        {
            audioSource.PlayOneShot(collectAudio);
            Destroy(other.gameObject);
            // Each coin adds 5.
            coinManager.Coin += 5;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("StairTop"))
        {
            stairTopX = -10;
        }

        if (other.gameObject.tag.Equals("StairBottom"))
        {
            stairBottomX = -10;
        }

        if (other.gameObject.tag.Equals("Hole"))
        {
            holeX = -10;
        }
        if (other.gameObject.tag.Equals("Shop"))
        {
            shopX = -10;
        }
    }

    public void CollidePortal(GameObject portal)
    {
        // Moves the camera 5.4 units and the hero 0.8 units toward the side of the portal the hero
        // was moving to.
        if (transform.position.x < portal.transform.position.x)
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x + 5.4f, Camera.main.transform.position.y, Camera.main.transform.position.z);
            transform.position = new Vector2(transform.position.x + 0.8f, transform.position.y);
        }
        else
        {
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x - 5.4f, Camera.main.transform.position.y, Camera.main.transform.position.z);
            transform.position = new Vector2(transform.position.x - 0.8f, transform.position.y);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // On landing, any held direction button starts walking again; if none is held, the hero
        // stops.
        if (coll.gameObject.tag == "Ground")
        {
            heroAnimator.SetBool("Ground", true);
            if (isRightPress || isRightTopPress)
            {
                MoveRight();
            }
            else if (isLeftPress || isLeftTopPress)
            {
                MoveLeft();
            }
            else
            {
                Stop();
            }

        }


        if (coll.gameObject.tag == "Chest")
        {
            audioSource.PlayOneShot(collectAudio);
            // Chests open on contact; no button is needed.
            coll.gameObject.GetComponent<ChestController>().Open();
        }

    }

    public bool IsActionAvailable()
    {
        if (heroAnimator.GetBool("Dead") || heroAnimator.GetBool("Hidden") || heroAnimator.GetBool("Climb"))
        {
            return false;
        }
        return true;
    }

    public void AttackMp()
    {
        if (IsActionAvailable())
        {
            // Spends all MP on a spell chosen by how full MP is. With a maximum of 90: exactly 90
            // gives MagicOrange3, 61 to 89 gives MagicOrange2, 31 to 60 gives MagicBlue2, and 30
            // or less does nothing and keeps the MP.
            if (mpManager.MP == mpManager.GetMaxMP())
            {
                audioSource.PlayOneShot(attackMPAudio);
                heroAnimator.SetTrigger("MagicOrange3");
                mpManager.MP = 0;
            }
            else if (mpManager.MP > mpManager.GetMaxMP() / 3 * 2)
            {
                audioSource.PlayOneShot(attackMPAudio);
                heroAnimator.SetTrigger("MagicOrange2");
                // Invoke looks up the method by its name string, so renaming ActivePil2 or
                // ActivePil1 breaks this only when it runs.
                Invoke("ActivePil2", 0.5f);
                mpManager.MP = 0;
            }
            else if (mpManager.MP > mpManager.GetMaxMP() / 3)
            {
                audioSource.PlayOneShot(attackMPAudio);
                heroAnimator.SetTrigger("MagicBlue2");
                Invoke("ActivePil1", 0.5f);
                mpManager.MP = 0;
            }
        }
    }

    public void PowerMp()
    {
        audioSource.PlayOneShot(chargaMPHPAudio);
        heroAnimator.SetTrigger("MagicBlue1");
    }


    private void ActivePil2()
    {
        gameObject.transform.FindChild("Pil2").gameObject.SetActive(true);
    }

    private void ActivePil1()
    {
        gameObject.transform.FindChild("Pil1").gameObject.SetActive(true);
    }


    /// <summary>
    /// HPItemController calls this after it has added HP; this method only plays the sound and
    /// animation.
    /// </summary>
    public void PowerHp()
    {
        audioSource.PlayOneShot(chargaMPHPAudio);
        heroAnimator.SetTrigger("MagicOrange1");
    }

    public void UnderAttack(GameObject other, int attackRate)
    {
        // While any of these magic states plays on Animator layer 2, the hit is ignored
        // completely.
        if (heroAnimator.GetCurrentAnimatorStateInfo(2).IsName("MagicOrange1")
            || heroAnimator.GetCurrentAnimatorStateInfo(2).IsName("MagicOrange2")
            || heroAnimator.GetCurrentAnimatorStateInfo(2).IsName("MagicOrange3")
            || heroAnimator.GetCurrentAnimatorStateInfo(2).IsName("MagicBlue1")
            || heroAnimator.GetCurrentAnimatorStateInfo(2).IsName("MagicBlue2"))
        {

        }
        else
        {
            float attackerX;
            // A Fire object is the attacker itself. Other hitboxes are child objects, so their
            // parent gives the position and the effect target.
            if (other.gameObject.tag.Equals("Fire"))
            {
                attackerX = other.transform.position.x;
                eff.Enable(this.transform, other.transform);
            }
            else
            {
                attackerX = other.transform.parent.position.x;
                eff.Enable(this.transform, other.transform.parent);
            }

            // The 0.1 push away from the attacker happens only while the hero is within 2.3 of the
            // camera's x.
            if (Camera.main.transform.position.x - 2.3f < this.transform.position.x
                           && Camera.main.transform.position.x + 2.3f > this.transform.position.x)
            {
                if (attackerX > this.transform.position.x)
                {
                    this.transform.position = new Vector2(this.transform.position.x - 0.1f, this.transform.position.y);
                }
                else
                {
                    this.transform.position = new Vector2(this.transform.position.x + 0.1f, this.transform.position.y);
                }
            }
            hpManager.HP = hpManager.HP - attackRate;

            // The HP setter stops at 0, so this is true exactly when the hit emptied the HP.
            if (hpManager.HP <= 0)
            {
                Dead();
            }
            else
            {
                heroAnimator.SetTrigger("UnderAttack");
            }
            Stop();
            audioSource.PlayOneShot(underAttackAudio);
        }

    }

    private void Dead()
    {
        heroAnimator.SetBool("Dead", true);
        // A kinematic body and a disabled collider freeze the hero and stop further triggers.
        // Setting Dead makes IsActionAvailable return false.
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<BoxCollider2D>().enabled = false;
        Stop();
        gameManager.GameOver();
    }
}
